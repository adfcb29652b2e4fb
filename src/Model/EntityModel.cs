/*
 * Defines the entity classes that the program fills from ADO.NET query results, one class per
 * table or joined view of parts, orders, projects, pricing, attachments and preferences. Each
 * class has a constructor that takes a DataRow or DataRowView and copies named columns into its
 * properties, and most classes also have a parameterless constructor. Numbers, dates and booleans
 * are read by calling ToString on the cell and then TryParse, so an unreadable cell becomes 0,
 * DateTime.MinValue or false instead of throwing. Text columns go through EntityBase.Convert.
 * Every entity derives from EntityBase, which also carries a dirty flag and INotifyPropertyChanged
 * plumbing. Any query feeding a constructor must select every column that constructor reads,
 * because the DataRow indexer throws ArgumentException for an unknown column name.
 */
using PartsBin.Configuration;
using PartsBin.Helpers;
using SQLite;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.CompilerServices;

namespace PartsBin.Model
{
    /// <summary>
    /// Lookup row with a manufacturer key and a name; the sqlite-net attributes map it to a table
    /// with an auto-assigned key and a 60-character name column.
    /// </summary>
    public class Manufacturer : EntityBase
    {  // for new members, add mfr name.
        /// <summary>
        /// sqlite-net lets the database assign ManufacturerId, so an instance built with the
        /// parameterless constructor carries 0 here.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long ManufacturerId { get; set; }

        [MaxLength(60)]
        public String Name { get; set; }


        public Manufacturer() { }

        /// <summary>
        /// Accepts a DataRow directly or a DataRowView, taking the view's underlying Row. Any other
        /// object type fails the cast with InvalidCastException. A null obj fails the DataRow test,
        /// casts to a null DataRowView and throws NullReferenceException at .Row.
        /// </summary>
        public Manufacturer(Object obj)
        {
            //  converts DataRow to Manufacturer

            long newId = 0;
            DataRow drv = null;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            // TryParse writes 0 to newId when the text is not an integer. A NULL cell has empty
            // text, so it gives Id 0 rather than an exception.
            Int64.TryParse(drv["ManufacturerId"].ToString(), out newId);
            this.ManufacturerId = newId;

            Name = Convert(drv, "Name");
        }
    }

    /// <summary>
    /// Full order record with its supplier, status, money totals, shipping details and dates. It
    /// carries no sqlite-net attributes, unlike Manufacturer.
    /// </summary>
    public class Order : EntityBase
    {
        public long OrderId { get; set; }
        public long OrderStatusId { get; set; }
        public long SupplierId { get; set; }
        public string OrderName { get; set; }
        public string OrderNumber { get; set; }
        public string PurchaseOrder { get; set; }
        public string InvoiceNumber { get; set; }
        public string Carrier { get; set; }
        public string TrackingNumber { get; set; }
        public decimal CostTotal { get; set; }
        public decimal PartTotal { get; set; }
        public decimal ShippingAndHandling { get; set; }
        public float Taxes { get; set; }
        public decimal OrderTotal { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// DateOrdered is nullable, but the row constructor always assigns it a parsed value, so
        /// null appears only on instances made with the parameterless constructor.
        /// </summary>
        public DateTime? DateOrdered { get; set; }
        public DateTime ShipDate { get; set; }
        public DateTime DateCompleted { get; set; }
        public bool IsProcessed { get; set; }
        public bool UseTaxRate { get; set; }

        public Order() { }

        public Order(Object obj)
        {
            //  converts DataRow to Order

            DataRow drv = null;
            long newId = 0, statusid = 0, suppId = 0;
            decimal costTotal = 0, partTotal = 0, s_h = 0, orderTotal = 0;
            // These DateTime.Now starting values are replaced even when parsing fails.
            // DateTime.TryParse writes DateTime.MinValue to its out argument on failure, so an
            // empty date cell gives MinValue.
            DateTime ordered = DateTime.Now, shipDate = DateTime.Now, completed = DateTime.Now;
            bool isProcessed = false, useTaxRate = false;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            Int64.TryParse(drv["OrderId"].ToString(), out newId);
            Int64.TryParse(drv["OrderStatusId"].ToString(), out statusid);
            Int64.TryParse(drv["SupplierId"].ToString(), out suppId);
            // decimal.TryParse uses the current culture and allows group separators. The text
            // "12,50" therefore reads as 12.50 under a comma-decimal culture but as 1250 under
            // en-US.
            decimal.TryParse(drv["CostTotal"].ToString(), out costTotal);
            decimal.TryParse(drv["PartTotal"].ToString(), out partTotal);
            decimal.TryParse(drv["ShippingAndHandling"].ToString(), out s_h);
            decimal.TryParse(drv["OrderTotal"].ToString(), out orderTotal);
            DateTime.TryParse(drv["DateOrdered"].ToString(), out ordered);
            // ShipDate is read from the column named ShipCompleted, so the query must expose that
            // exact column name, or the indexer throws ArgumentException.
            DateTime.TryParse(drv["ShipCompleted"].ToString(), out shipDate);
            DateTime.TryParse(drv["DateCompleted"].ToString(), out completed);
            // bool.TryParse accepts only the text True or False (any case, surrounding whitespace
            // allowed). A cell holding the number 1 has the text "1" and reads as false.
            bool.TryParse(drv["IsProcessed"].ToString(), out isProcessed);
            bool.TryParse(drv["UseTaxRate"].ToString(), out useTaxRate);
        
            OrderId = newId;
            OrderStatusId = statusid;
            SupplierId = suppId;
            CostTotal = costTotal;
            PartTotal = partTotal;
            ShippingAndHandling = s_h;
            // Taxes is a float, so it goes through GlobalizationHelper.FloatTryParse instead of
            // decimal.TryParse like the other money fields.
            Taxes = GlobalizationHelper.FloatTryParse(drv["Taxes"].ToString());
            OrderTotal = orderTotal;
            DateOrdered = ordered;
            ShipDate = shipDate;
            DateCompleted = completed;
            IsProcessed = isProcessed;
            UseTaxRate = useTaxRate;
            // Text fields are filled after all the parsed fields, each through Convert. A NULL
            // cell yields an empty string rather than null.
            OrderName = Convert(drv, "OrderName");
            OrderNumber = Convert(drv, "OrderNumber");
            PurchaseOrder = Convert(drv, "PurchaseOrder");
            InvoiceNumber = Convert(drv, "InvoiceNumber");
            // Carrier comes from the column spelled Carier here, and the source row must carry a
            // column with that exact spelling.
            Carrier = Convert(drv, "Carier");
            TrackingNumber = Convert(drv, "TrackingNumber");
            Comment = Convert(drv, "Comment");
        }
    }

    /// <summary>
    /// One logged action on an order: a timestamp, a ReasonCode, a comment and an IsSelected flag.
    /// </summary>
    public class OrderHistory : EntityBase
    {
        // for new members, add to update command in database.

        public long OrderHistoryId { get; set; }

        public long OrderId { get; set; }

        public DateTime ActionDate { get; set; }
        
        public ReasonCode Reason { get; set; }
        
        public string Comment { get; set; }

        public bool IsSelected { get; set; }

        public OrderHistory() { }

        public OrderHistory(Object obj)
        {
            DataRow drv = null;
            long newId = 0, orderId = 0;
            DateTime dt = DateTime.Now;
            string temp = string.Empty;
            // The Unknown starting value does not survive a failed parse, because Enum.TryParse
            // overwrites its out argument.
            ReasonCode reason = ReasonCode.Unknown;
            bool isSelected = false;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            temp = NormalizeText.Normalize(drv["Comment"].ToString());
            Int64.TryParse(drv["OrderHistoryId"].ToString(), out newId);
            Int64.TryParse(drv["OrderId"].ToString(), out orderId);
            DateTime.TryParse(drv["ActionDate"].ToString(), out dt);
            // Enum.TryParse here is case-sensitive. It accepts a member name, or any integer text
            // even if no member has that value. On failure reason becomes default(ReasonCode), the
            // enum's zero value.
            Enum.TryParse(drv["Reason"].ToString(), out reason);
            // IsSelected is read from the row, so a query without an IsSelected column makes this
            // line throw ArgumentException.
            bool.TryParse(drv["IsSelected"].ToString(), out isSelected);

            OrderHistoryId = newId;
            OrderId = orderId;
            ActionDate = dt;
            Reason = reason;
            IsSelected = isSelected;
            Comment = temp;
            Comment = Convert(drv, "Comment");
        }
    }

    /// <summary>
    /// One line of an order: which part, its unit cost, the quantity and a stored total, plus
    /// processing and checked flags.
    /// </summary>
    public class OrderPart : EntityBase
    {
        public long OrderPartId { get; set; }
        public long OrderId { get; set; }
        public long PartId { get; set; }
        public decimal Cost { get; set; }
        public int Count { get; set; }
        public decimal Total { get; set; }
        public bool IsProcessed { get; set; }
        /// <summary>
        /// IsChecked is not a column the constructor reads; every row-built instance starts with it
        /// false.
        /// </summary>
        public bool IsChecked { get; set; }

        public OrderPart() { }

        public OrderPart(Object obj)
        {
            DataRow drv = null;
            long newId = 0, oid = 0, pid = 0;
            int cnt = 0;
            bool isProcessed = false;
            decimal cost = 0, total = 0;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            Int64.TryParse(drv["OrderPartId"].ToString(), out newId);
            Int64.TryParse(drv["OrderId"].ToString(), out oid);
            Int64.TryParse(drv["PartId"].ToString(), out pid);
            decimal.TryParse(drv["Cost"].ToString(), out cost);
            // Total is taken as stored in the row, not recomputed from Cost and Count. Compare
            // ProjectBom, which derives its total.
            decimal.TryParse(drv["Total"].ToString(), out total);
            // Count is an int, so a cell whose value exceeds the int range fails TryParse and
            // gives 0.
            int.TryParse(drv["Count"].ToString(), out cnt);
            bool.TryParse(drv["IsProcessed"].ToString(), out isProcessed);


            this.OrderPartId = newId;
            this.OrderId = oid;
            this.PartId = pid;
            this.Cost = cost;
            this.Count = cnt;
            this.Total = total;
            this.IsProcessed = isProcessed;
            this.IsChecked = false;
        }
    }

    /// <summary>
    /// Lookup row naming an order status, with a CanDelete flag.
    /// </summary>
    public class OrderStatus : EntityBase
    {
        public long OrderStatusId { get; set; }

        public string Name { get; set; }
        public bool CanDelete { get; set; }

        public OrderStatus() { }
        
        public OrderStatus(Object obj)
        {
            DataRow drv = null;
            long newId = 0;
            bool canDel = false;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            Int64.TryParse(drv["OrderStatusId"].ToString(), out newId);
            // An unreadable or numeric CanDelete cell reads as false, so such a status is treated
            // as not deletable.
            bool.TryParse(drv["CanDelete"].ToString(), out canDel);

            this.OrderStatusId = newId;
            CanDelete = canDel;
            Name = Convert(drv, "Name");
        }
    }

    /// <summary>
    /// Read-only projection of an order that adds SupplierName and OrderStatusName text columns.
    /// Here Taxes is a decimal and DateOrdered is not nullable, unlike Order.
    /// </summary>
    public class OrderView : EntityBase
    {
        // for new members, add mapping in Order Repository in GetData().  Chceck to see
        // order is correct by paramater
        public long OrderId { get; set; }

        public long OrderStatusId { get; set; }

        public long SupplierId { get; set; }

        public string OrderName { get; set; }

        public string OrderNumber { get; set; }

        public string PurchaseOrder { get; set; }

        public string TrackingNumber { get; set; }

        public decimal PartTotal { get; set; }

        public decimal ShippingAndHandling { get; set; }

        public decimal Taxes { get; set; }

        public decimal OrderTotal { get; set; }

        public DateTime DateOrdered { get; set; }

        public DateTime ShipDate { get; set; }

        public DateTime DateCompleted { get; set; }

        public bool IsProcessed { get; set; }

        public string SupplierName { get; set; }

        public string OrderStatusName { get; set; }

        public OrderView() { }

        public OrderView(Object obj)
        {
            DataRow drv = null;
            long newId = 0, statusId = 0, suppId = 0;
            decimal partT = 0, s_h = 0, tax = 0, total = 0;
            // As in Order, these DateTime.Now values become DateTime.MinValue whenever the
            // matching date cell fails to parse.
            DateTime ordered = DateTime.Now, shipDate = DateTime.Now, completed = DateTime.Now;
            bool isProcessed = false;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            Int64.TryParse(drv["OrderId"].ToString(), out newId);
            Int64.TryParse(drv["OrderStatusId"].ToString(), out statusId);
            Int64.TryParse(drv["SupplierId"].ToString(), out suppId);
            decimal.TryParse(drv["PartTotal"].ToString(), out partT);
            decimal.TryParse(drv["ShippingAndHandling"].ToString(), out s_h); ;
            // Taxes is parsed with decimal.TryParse here, while Order reads a column of the same
            // name through GlobalizationHelper.FloatTryParse into a float.
            decimal.TryParse(drv["Taxes"].ToString(), out tax);
            decimal.TryParse(drv["OrderTotal"].ToString(), out total);
            DateTime.TryParse(drv["DateOrdered"].ToString(), out ordered);
            // ShipDate again comes from the ShipCompleted column, so both Order and OrderView need
            // that column in their source rows.
            DateTime.TryParse(drv["ShipCompleted"].ToString(), out shipDate);
            DateTime.TryParse(drv["DateCompleted"].ToString(), out completed);
            bool.TryParse(drv["IsProcessed"].ToString(), out isProcessed);

            this.OrderId = newId;
            OrderStatusId = statusId;
            SupplierId = suppId;
            PartTotal = partT;
            ShippingAndHandling = s_h;
            Taxes = tax;
            OrderTotal = total;
            DateOrdered = ordered;
            ShipDate = shipDate;
            DateCompleted = completed;
            IsProcessed = isProcessed;
            OrderName = Convert(drv, "OrderName");
            OrderNumber = Convert(drv, "OrderNumber");
            PurchaseOrder = Convert(drv, "PurchaseOrder");
            TrackingNumber = Convert(drv, "TrackingNumber");
            SupplierName = Convert(drv, "SupplierName");
            OrderStatusName = Convert(drv, "OrderStatusName");
        }
    }

    /// <summary>
    /// One order line seen from the part's side: the order's name and status name alongside the
    /// line's cost and count.
    /// </summary>
    public class PartOrderHistoryView : EntityBase
    {
        /// <summary>
        /// Marked as the auto-increment sqlite-net key, so in a mapped table the database assigns
        /// OrderPartId.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public long OrderPartId { get; set; }

        public long OrderId { get; set; }

        public long PartId { get; set; }

        /// <summary>
        /// sqlite-net uses MaxLength to size the text column it creates, here 80 characters for
        /// OrderName and 20 for OrderStatusName.
        /// </summary>
        [MaxLength(80)]
        public String OrderName { get; set; }

        [MaxLength(20)]
        public string OrderStatusName { get; set; }

        public Decimal Cost { get; set; }
        
        public int Count { get; set; }

        public PartOrderHistoryView() { }

        public PartOrderHistoryView(Object obj)
        {
            long rid = 0, oid = 0, pid = 0;
            decimal cost = 0;
            int count = 0;

            DataRow drv = null;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            Int64.TryParse(drv["OrderPartId"].ToString(), out rid);
            Int64.TryParse(drv["OrderId"].ToString(), out oid);
            Int64.TryParse(drv["PartId"].ToString(), out pid);
            Decimal.TryParse(drv["Cost"].ToString(), out cost);
            // A count that is not an integer in int range yields 0.
            int.TryParse(drv["Count"].ToString(), out count);

            this.OrderPartId = rid;
            this.OrderId = oid;
            this.PartId = pid;
            this.Cost = cost;
            this.Count = count;

            OrderName = Convert(drv, "OrderName");
            OrderStatusName = Convert(drv, "OrderStatusName");
        }
    }

    /// <summary>
    /// Order line joined with the part's Name and Package text, with unit Cost, Count and the
    /// stored Total.
    /// </summary>
    public class PartOrderView : EntityBase
    {
        public long OrderPartId { get; set; }

        public long OrderId { get; set; }

        public long PartId { get; set; }

        public string Name { get; set; }
        public string Package { get; set; }
        public decimal Cost { get; set; }
        public int Count { get; set; }
        public decimal Total { get; set; } 

        public PartOrderView() { }

        public PartOrderView(Object obj)
        {
            DataRow drv = null;
            long newId = 0, oid = 0, pid = 0;
            int cnt = 0;
            decimal cost = 0, total = 0;
           

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            Int64.TryParse(drv["OrderPartId"].ToString(), out newId);
            Int64.TryParse(drv["OrderId"].ToString(), out oid);
            Int64.TryParse(drv["PartId"].ToString(), out pid);
            // Total is read as stored, not computed from Cost × Count.
            decimal.TryParse(drv["Total"].ToString(), out total);
            decimal.TryParse(drv["Cost"].ToString(), out cost);
            int.TryParse(drv["Count"].ToString(), out cnt);

            this.OrderId = oid;
            this.OrderPartId = newId;
            this.PartId = pid;
            this.Total = total; 
            this.Cost = cost;
            this.Count = cnt;

            Name = Convert(drv, "Name");
            Package = Convert(drv, "Package");
        }
    }

    /// <summary>
    /// A part's cost at one supplier, keyed by PriceId, with the time the price was last accessed.
    /// </summary>
    public class PartPricing : EntityBase
    {
        public long PriceId { get; set; }

        public long PartId { get; set; }

        public long SupplierId { get; set; }

        public decimal Cost { get; set; }

        public string SupplierName { get; set; }

        /// <summary>
        /// The DateTime.Now initializer only holds for the parameterless constructor. The row
        /// constructor overwrites it with the parsed value, or with DateTime.MinValue when parsing
        /// fails.
        /// </summary>
        public DateTime LastAccessedDate { get; set; } = DateTime.Now;

        public PartPricing(){}

        public PartPricing(Object obj)
        {
            long priceId = 0, partId = 0, supId = 0;
            DateTime dt = DateTime.Now;
            decimal cost = 0;
            DataRow drv = null;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            // Fields are parsed in a different order than they are declared. That makes no
            // difference, since each TryParse reads its own column.
            decimal.TryParse(drv["Cost"].ToString(), out cost);
            DateTime.TryParse(drv["LastAccessedDate"].ToString(), out dt);
            Int64.TryParse(drv["PriceId"].ToString(), out priceId);
            Int64.TryParse(drv["PartId"].ToString(), out partId);
            Int64.TryParse(drv["SupplierId"].ToString(), out supId);

            this.Cost = cost;
            this.LastAccessedDate = dt;
            this.PriceId = priceId;
            this.PartId = partId;
            this.SupplierId = supId;
        }
    }
    /// <summary>
    /// One setting stored as Context, Key and Value text. With no parameterless constructor
    /// declared, an instance can only be built from a row.
    /// </summary>
    public class Preferences : EntityBase
    {
        public long PreferencesId { get; set; }

        public string Context { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }

        public Preferences(Object obj)
        {
            Int64 id = 0;
            DataRow r = null;

            if (obj is DataRow)
            {
                r = obj as System.Data.DataRow;
            }
            else
            {
                // This uses 'as' instead of a cast. An object that is neither a DataRow nor a
                // DataRowView becomes null here and throws NullReferenceException at .Row, not
                // InvalidCastException.
                r = (obj as DataRowView).Row;
            }
            Int64.TryParse(r["PreferencesId"].ToString(), out id);
            PreferencesId = id;
            // Context, Key and Value all come through Convert, so NULL cells become empty strings
            // and a setting never carries a null Value.
            Context = Convert(r, "Context");
            Key = Convert(r, "Key");
            Value = Convert(r, "Value");
        }
    }
    /// <summary>
    /// A cost and count pair keyed by PriceId, with a stored cost per unit.
    /// </summary>
    public class PriceParameter : EntityBase
    { 
        //id, priceid, cost, count
        public long PriceParameterId { get; set; }

        public long PriceId { get; set; }

        public decimal Cost { get; set; }

        public int Count { get; set; }
        
        public decimal CostPerUnit { get; set; }

        public PriceParameter() { }

        public PriceParameter(Object obj)
        {
            long rowId = 0, priceid = 0;
            decimal cost = 0, costperunit = 0;
            int cnt = 0;
            DataRow drv = null;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            Int64.TryParse(drv["PriceParameterId"].ToString(), out rowId);
            Int64.TryParse(drv["PriceId"].ToString(), out priceid);
            decimal.TryParse(drv["Cost"].ToString(), out cost);
            // CostPerUnit is read from its own column, not derived. Cost 10 with Count 4 shows
            // 2.50 only if the row itself held 2.50.
            decimal.TryParse(drv["CostPerUnit"].ToString(), out costperunit);
            int.TryParse(drv["Count"].ToString(), out cnt);

            PriceParameterId = rowId;
            PriceId = priceid;
            Cost = cost;
            Count = cnt;
            CostPerUnit = costperunit;
        }
    }
    /// <summary>
    /// Project record with a status key, title, description, creation and completion dates, and a
    /// processed flag.
    /// </summary>
    public class Project : EntityBase
    {
        public long ProjectId { get; set; }
        public   long ProjectStatusId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime CreateDate { get; set; }
        public  DateTime CompleteDate { get; set; }
        public bool IsProcessed { get; set; }

        public Project() { }

        public Project(Object obj)
        {
            DataRow drv = null;
            long rowid = 0, statusid = 0;
            DateTime create = DateTime.Now, complete = DateTime.Now;
            bool isProcessed = false;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            Int64.TryParse(drv["ProjectId"].ToString(), out rowid);
            Int64.TryParse(drv["ProjectStatusId"].ToString(), out statusid);
            // Unreadable CreateDate or CompleteDate cells give DateTime.MinValue, not the
            // DateTime.Now starting values.
            DateTime.TryParse(drv["CreateDate"].ToString(), out create);
            DateTime.TryParse(drv["CompleteDate"].ToString(), out complete);
            bool.TryParse(drv["IsProcessed"].ToString(), out isProcessed);
            
            ProjectId = rowid;
            ProjectStatusId = statusid;
            CreateDate = create;
            CompleteDate = complete;
            IsProcessed = isProcessed;
            Title = Convert(drv, "Title");
            Description = Convert(drv, "Description");
        }
    }

    /// <summary>
    /// Link row joining a project to an attachment. Both foreign keys carry sqlite-net Indexed so
    /// that lookups by either side use an index.
    /// </summary>
    public class ProjectAttachment : EntityBase
    {
        [PrimaryKey, AutoIncrement]
        public long ProjectAttachmentId { get; set; }

        [Indexed]
        public long ProjectId { get; set; }

        [Indexed]
        public long AttachmentId { get; set; }

        /// <summary>
        /// There is no parameterless constructor, so instances come only from a DataRow or
        /// DataRowView.
        /// </summary>
        public ProjectAttachment(Object obj)
        {
            long projAttachId = 0, pId = 0, attId = 0;
            DataRow drv = null;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            Int64.TryParse(drv["ProjectAttachmentId"].ToString(), out projAttachId);
            Int64.TryParse(drv["ProjectId"].ToString(), out pId);
            Int64.TryParse(drv["AttachmentId"].ToString(), out attId);

            ProjectAttachmentId = projAttachId;
            ProjectId = pId;
            AttachmentId = attId;
        }
    }

    /// <summary>
    /// Project-to-attachment link joined with the attachment's file name and description.
    /// </summary>
    public class ProjectAttachmentView : EntityBase
    {
        public long ProjectAttachmentId { get; set; }

        public long ProjectId { get; set; }

        public long AttachmentId { get; set; }

        public string Filename { get; set; }

        public string Description { get; set; }

        public ProjectAttachmentView()
        {
        }

        /// <summary>
        /// Builds a view for a project before it is saved: ProjectAttachmentId and AttachmentId
        /// stay 0.
        /// </summary>
        public ProjectAttachmentView(long pid, string fn, string desc)
        {
            ProjectId = pid;
            Filename = fn;
            Description = desc;
        }

        /// <summary>
        /// Only a DataRow works here. A DataRowView passed in becomes null through 'as', and the
        /// first indexer then throws NullReferenceException.
        /// </summary>
        public ProjectAttachmentView(Object obj)
        {
            long pid = 0, atid = 0, paid = 0;
            DataRow drv = obj as DataRow;

            Int64.TryParse(drv["ProjectAttachmentId"].ToString(), out paid);
            Int64.TryParse(drv["ProjectId"].ToString(), out pid);
            Int64.TryParse(drv["AttachmentId"].ToString(), out atid);
            ProjectAttachmentId = paid;
            ProjectId = pid;
            AttachmentId = atid;
            Filename = Convert(drv, "Filename");
            Description = Convert(drv, "Description");
        }

    }

    /// <summary>
    /// One bill-of-materials line of a project: part, name, count, unit cost, a derived total, a
    /// comment and flags.
    /// </summary>
    public class ProjectBom : EntityBase
    {
        public long ProjectBomId { get; set; }
        public long ProjectId { get; set; }
        public long PartId { get; set; }

        public string Name { get; set; }
        public int Count { get; set; }
        public decimal Cost { get; set; }
        public decimal Total { get; set; }        
        public string Comment { get; set; }
        public bool IsProcessed { get; set; }               
        public bool IsChecked { get; set; }

    
        public ProjectBom() { }

        public ProjectBom(Object obj)
        {
            DataRow drv = null;
            long newId = 0, projectId = 0, partId = 0;
            int cnt = 0;
            bool isProcessed = false;
            decimal cost = 0;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            Int64.TryParse(drv["ProjectBomId"].ToString(), out newId);
            Int64.TryParse(drv["ProjectId"].ToString(), out projectId);
            Int64.TryParse(drv["PartId"].ToString(), out partId);
            decimal.TryParse(drv["Cost"].ToString(), out cost);
            int.TryParse(drv["Count"].ToString(), out cnt);
            bool.TryParse(drv["IsProcessed"].ToString(), out isProcessed);

            this.ProjectBomId = newId;
            this.ProjectId = projectId;
            this.PartId = partId;
            this.Count = cnt;
            this.Cost = cost;
            // Total is computed, not read. Cost 0.25 with Count 4 gives 1.00, and an unreadable
            // Count (0) gives a Total of 0.
            this.Total = cost * cnt;
            this.Name = Convert(drv, "Name");
            this.Comment = Convert(drv, "Comment");
            this.IsProcessed = isProcessed;
            // IsChecked always starts false for row-built lines; no column feeds it.
            this.IsChecked = false;
        }
    }

    /// <summary>
    /// Note attached to a project, with a title, file name and creation date; both text columns are
    /// limited to 128 characters by sqlite-net.
    /// </summary>
    public class ProjectNote : EntityBase
    {
        [PrimaryKey, AutoIncrement]
        public long ProjectNoteId { get; set; }

        public long ProjectId { get; set; }

        [MaxLength(128)]
        public string Title { get; set; }

        [MaxLength(128)]
        public string Filename { get; set; }

        public DateTime CreateDate { get; set; }

        public ProjectNote()
        { }

        public ProjectNote(Object obj)
        {
            DataRow drv = null;
            long noteId = 0, projectId = 0;
            DateTime created = DateTime.Now;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            Int64.TryParse(drv["ProjectNoteId"].ToString(), out noteId);
            Int64.TryParse(drv["ProjectId"].ToString(), out projectId);
            // A CreateDate cell that fails to parse gives DateTime.MinValue.
            DateTime.TryParse(drv["CreateDate"].ToString(), out created);

            ProjectNoteId = noteId;
            ProjectId = projectId;
            CreateDate = created;
            Title = Convert(drv, "Title");
            Filename = Convert(drv, "Filename");
        }
    }

    /// <summary>
    /// Lookup row naming a project status.
    /// </summary>
    public class ProjectStatus : EntityBase
    {
        public long ProjectStatusId { get; set; }

        public string Name { get; set; }

        public ProjectStatus() { }

        public ProjectStatus(Object obj)
        {
            DataRow drv = null;
            long newId = 0;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            Int64.TryParse(drv["ProjectStatusId"].ToString(), out newId);

            ProjectStatusId = newId;
            Name = Convert(drv, "Name");
        }
    }

    /// <summary>
    /// Base of every entity here. It supplies the IsDirty flag, the Convert text reader and
    /// property-change notification for data binding.
    /// </summary>
    public abstract class EntityBase: INotifyPropertyChanged
    {
        protected EntityBase() { }

        private bool _isDirty;
        /// <summary>
        /// IsDirty is a plain stored flag. Setting it raises no PropertyChanged event.
        /// </summary>
        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        /// <summary>
        /// Returns the cell's text for column str. A NULL cell comes back from the indexer as
        /// DBNull.Value, whose ToString is string.Empty, so NULL also yields an empty string. An
        /// unknown column name throws ArgumentException from the indexer.
        /// </summary>
        public string Convert(DataRow drv, string str)
        {
            //  returns column value, string.Empty if null
            if(drv[str] != null)
            {
                return drv[str].ToString();
            }

            return string.Empty;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills propertyName with the calling property's name. The
        /// null-conditional call does nothing when no handler is attached.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Compares with EqualityComparer&lt;T&gt;.Default. Setting "abc" over "abc" returns false
        /// and raises nothing. Otherwise it stores the value, raises PropertyChanged for the
        /// property and returns true.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] String propertyName = "")
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;

            // The value is stored before the event is raised, so handlers that read the property
            // see the new value.
            storage = value;

            RaisePropertyChanged(propertyName);
            return true;
        }
    }

    /// <summary>
    /// Inventory part with storage location, descriptive text, stock count, low-stock alert
    /// settings and a checked flag.
    /// </summary>
    public class Part : EntityBase
    {
        // for new members, add mapping in Part Repository in GetData().  Part Id is avoided.
        [PrimaryKey, AutoIncrement]
        public long PartId { get; set; }

        [Indexed]
        public long StorageLocationId { get; set; }

        [MaxLength(80)]
        public string Name { get; set; }

        public string Manufacturer { get; set; }

        public string ManufacturerPartNumber { get; set; }

        public string Package { get; set; }

        [MaxLength(128)]
        public string Description { get; set; }

        public string Filename { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime LastAccessed { get; set; }

        public int CurrentStock { get; set; }

        [MaxLength(256)]
        public string Comment { get; set; }

        [MaxLength(20)]
        public string Footprint { get; set; }

        /// <summary>
        /// AlertCount is a long but is filled from an int parse, so row values above int range fall
        /// back to the configured default.
        /// </summary>
        public long AlertCount { get; set; }
        
        public bool AlertWhenLow { get; set; }

        public bool IsChecked { get; set; }

        public string Location { get; set; }

        public Part() { }

        /// <summary>
        /// Reads the DefaultAlertCount setting through ConfigMgr.Instance on every construction,
        /// one GetSingleValue call per Part built.
        /// </summary>
        public Part(Object obj)
        {          
            //  converts DataRow to Part
            string defaultAlertCount = ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultAlertCount", "value");
            long newId = 0, slId = 0;
            // int.Parse throws FormatException or ArgumentNullException when the DefaultAlertCount
            // setting is not an integer, so building any Part then fails. That default is kept when
            // the row's AlertCount cannot be read.
            int count = 0, countAlert = int.Parse(defaultAlertCount);
            bool doAlert= false, isChecked = false;
            DateTime created = DateTime.Now, lastAccessed = DateTime.Now;
            DataRow drv = null;


            if (obj is DataRow)
            {
                drv = obj as DataRow;                
            } 
            else
            {
                drv = ((DataRowView)obj).Row;              
            }

            Int64.TryParse(drv["PartId"].ToString(), out newId);
            Int64.TryParse(drv["StorageLocationId"].ToString(), out slId);
            DateTime.TryParse(drv["CreateDate"].ToString(), out created);
            DateTime.TryParse(drv["LastAccessed"].ToString(), out lastAccessed);
            Int32.TryParse(drv["CurrentStock"].ToString(), out count);
            // Falls back to the configured default only when the row's AlertCount does not parse.
            // With a default of 10, a cell "5" gives 5 and an empty cell gives 10.
            countAlert = Int32.TryParse(drv["AlertCount"].ToString(), out int rowAlert) ? rowAlert : countAlert;
            bool.TryParse(drv["AlertWhenLow"].ToString(), out doAlert);
            // Unlike OrderPart and ProjectBom, IsChecked here is read from the row, so the query
            // must supply an IsChecked column.
            bool.TryParse(drv["IsChecked"].ToString(), out isChecked);

            PartId = newId;
            StorageLocationId = slId;
            CreateDate = created;
            LastAccessed = lastAccessed;
            CurrentStock = count;
            AlertCount = countAlert;
            AlertWhenLow = doAlert;
            IsChecked = isChecked;
            // Text fields are filled last through Convert, each becoming an empty string when its
            // cell is NULL.
            Name = Convert(drv, "Name");
            Package = Convert(drv, "Package");
            Description = Convert(drv, "Description");
            Comment = Convert(drv, "Comment");
            Footprint = Convert(drv, "Footprint");
            Filename = Convert(drv, "Filename");
        }
    }
    /// <summary>
    /// Stored attachment with name, description, creation date and a type string. Name and
    /// Description are limited to 128 characters by sqlite-net.
    /// </summary>
    public class Attachment : EntityBase
    {
        [PrimaryKey, AutoIncrement]
        public long AttachmentId { get; set; }

        [MaxLength(128)]
        public string Name { get; set; }

        [MaxLength(128)]
        public string Description { get; set; }

        public DateTime CreateDate { get; set; }

        public string AttachmentType { get; set; }

        public Attachment()
        { }

        public Attachment(Object obj)
        {
            DataRow drv = null;
            long attachmentId = 0;
            DateTime created = DateTime.Now;

            if (obj is DataRow)
            {
                drv = obj as DataRow;
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            Int64.TryParse(drv["AttachmentId"].ToString(), out attachmentId);
            // A CreateDate cell that fails to parse gives DateTime.MinValue.
            DateTime.TryParse(drv["CreateDate"].ToString(), out created);

            AttachmentId = attachmentId;
            CreateDate = created;
            Name = Convert(drv, "Name");
            Description = Convert(drv, "Description");
            AttachmentType = Convert(drv, "AttachmentType");
        }
    }

    /// <summary>
    /// Link row joining a part to an attachment, with indexed foreign keys. It has no parameterless
    /// constructor.
    /// </summary>
    public class PartAttachment : EntityBase
    {
        [PrimaryKey, AutoIncrement]
        public long PartAttachmentId { get; set; }

        [Indexed]
        public long PartId { get; set; }

        [Indexed]
        public long AttachmentId { get; set; }

        public PartAttachment(Object obj)
        {
            long partAttachId = 0, pId = 0, attId = 0;
            DataRow drv = null;

            if (obj is DataRow)
            {
                drv = obj as DataRow;               
            }
            else
            {
                drv = ((DataRowView)obj).Row;
            }

            Int64.TryParse(drv["PartAttachmentId"].ToString(), out partAttachId);
            Int64.TryParse(drv["PartId"].ToString(), out pId);
            Int64.TryParse(drv["AttachmentId"].ToString(), out attId);

            PartAttachmentId = partAttachId;
            PartId = pId;
            AttachmentId = attId;
        }
    }

    /// <summary>
    /// Part-to-attachment link joined with file name and description. It is also used for project
    /// links when built with isProject.
    /// </summary>
    public class PartAttachmentView : EntityBase
    {
        public long PartAttachmentId { get; set; }

        public long PartId { get; set; }

        public long AttachmentId { get; set; }

        public string Filename { get; set; }

        public string Description { get; set; }

        public PartAttachmentView()
        {
        }

        /// <summary>
        /// Builds a view for a part before it is saved: PartAttachmentId and AttachmentId stay 0.
        /// </summary>
        public PartAttachmentView(long pid, string fn, string desc)
        {
            PartId = pid;
            Filename = fn;
            Description = desc;
        }

        /// <summary>
        /// Only a DataRow works, as in ProjectAttachmentView. With isProject true it reads
        /// ProjectAttachmentId and ProjectId instead of the part columns, so the same class serves
        /// both queries.
        /// </summary>
        public PartAttachmentView(Object obj, bool isProject = false)
        {
            long pid = 0, atid = 0, paid = 0;
            DataRow drv = obj as DataRow;

            // must do this way because select for parts vs. project.
            if (isProject)
            {
                // Project ids land in the Part-named properties. A project row with ProjectId 7
                // produces PartId 7.
                Int64.TryParse(drv["ProjectAttachmentId"].ToString(), out paid);
                Int64.TryParse(drv["ProjectId"].ToString(), out pid);
            }
            else
            {
                Int64.TryParse(drv["PartAttachmentId"].ToString(), out paid);
                Int64.TryParse(drv["PartId"].ToString(), out pid);
            }

            // AttachmentId, Filename and Description use the same column names in both the part
            // and the project queries.
            Int64.TryParse(drv["AttachmentId"].ToString(), out atid);
            PartAttachmentId = paid;
            PartId = pid;
            AttachmentId = atid;
            Filename = Convert(drv, "Filename");
            Description = Convert(drv, "Description");
        }
    }
}
