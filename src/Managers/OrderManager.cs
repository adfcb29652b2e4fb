/*
 * Keeps the order being edited in shared static state: the order row, its supplier, the chosen
 * part and the current order line. SetOrder must run first, because adding, updating, processing
 * and deleting lines read CurrentOrder and CurrentOrderId. Each change is written to the order
 * repositories and also to the local order-part or order view, so screens stay in step without
 * reloading. Most changes then log order or part history and call UpdateTotals, which re-sums the
 * lines into the order's totals. Most failures are caught, logged and shown through MessageHelper
 * rather than passed on to the caller.
 */
using PartsBin.Helpers;
using PartsBin.Model;
using PartsBin.Repository;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace PartsBin.Managers
{
    public static class OrderManager
    {
        /// <summary>
        /// Numeric copy of the loaded order's id. History entries use it, while repository lookups
        /// use the string id or the OrderId column of CurrentOrder.
        /// </summary>
        public static long CurrentOrderId { get; set; }
        public static DataRowView CurrentOrder { get; set; }
        public static DataRowView CurrentPart { get; set; }
        public static DataRowView CurrentOrderPart { get; set; }
        public static DataRowView CurrentPrice { get; set; }
        public static DataRowView CurrentSupplier { get; set; }

        // Views
        public static DataView CurrentOrderHistoryView { get; set; }

        /// <summary>
        /// Starts with no order selected. CurrentPrice is not set here and, like the other unset
        /// properties, starts as null.
        /// </summary>
        static OrderManager()
        {
            CurrentOrderId = 0;
            CurrentOrder = null;
            CurrentPart = null;
            CurrentOrderPart = null;
            CurrentSupplier = null;
        }

        /// <summary>
        /// A null or empty id does nothing and keeps the previous selection. A non-numeric id makes
        /// long.Parse throw before anything is assigned, so the old state stays and the LoadFailed
        /// message is shown.
        /// </summary>
        public static void SetOrder(string id)
        {
            if (id != null && id != string.Empty)
            {
                try
                {
                    // This is set before the lookup. If no order row matches, CurrentOrderId holds
                    // the new id while CurrentOrder becomes null, and the other properties keep
                    // their old values.
                    CurrentOrderId = long.Parse(id);  // Keep this one for other dependencies
                    CurrentOrder = MasterRepository._OrderView.GetByIdAsDataRowView(id);
                    if (CurrentOrder != null)
                    {
                        // Clears the part and line chosen under the previous order so they are not
                        // applied to this one.
                        CurrentPart = null;
                        CurrentOrderPart = null;
                        CurrentSupplier = MasterRepository._Supplier.GetByIdAsDataRowView(CurrentOrder["SupplierId"].ToString());
                        // Loads the order table once, so Update and UpdateTotal find the order row.
                        MasterRepository._OrderRepository.GetByIdAsDataRowView(id);
                        // Loads the order's lines, so removing a line or the order finds them.
                        MasterRepository._OrderPartRepository.GetAllByOrderId(id);
                    }
                }
                catch (Exception e)
                {
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, "Problem loading Order <id=" + id + ">  " + e.Message);
                    MessageHelper.Error("LoadFailed", "Order", id);
                }
            }
        }

        /// <summary>
        /// Picks the part that CreateNewOrderPartView will add. A null result leaves CurrentPart
        /// null, and the add then does nothing.
        /// </summary>
        public static void SetCurrentPart(string id)
        {
            CurrentPart = MasterRepository._Part.GetByIdAsDataRowView(id);
        }

        /// <summary>
        /// Returns the new line's id. It returns 0 when no order or part is selected or when any
        /// step fails.
        /// </summary>
        public static long CreateNewOrderPartView()
        {
            DataRow dr;
            long orderPartId = 0;
            try
            {
                if (CurrentOrder != null && CurrentPart != null)
                {
                    // Take care of the database first
                    orderPartId = MasterRepository._OrderPartRepository.Add(CurrentOrder["OrderId"].ToString(), CurrentPart["PartId"].ToString());

                    // Setup a local order part view here
                    dr = MasterRepository._OrderPartView.CreateNewRow();
                    // Fills the local row from the new record's defaults: one item, zero cost and
                    // total, not processed, not checked. Name and package come from the part;
                    // supplier name and completion date come from the order.
                    dr["OrderPartId"] = orderPartId;
                    dr["OrderId"] = CurrentOrder["OrderId"];
                    dr["PartId"] = CurrentPart["PartId"];
                    dr["Cost"] = 0;
                    dr["Count"] = 1;
                    dr["Total"] = 0;
                    dr["IsProcessed"] = false;
                    dr["IsChecked"] = false;
                    dr["Name"] = CurrentPart["Name"];
                    dr["Package"] = CurrentPart["Package"];
                    dr["SupplierName"] = CurrentOrder["SupplierName"];
                    dr["DateCompleted"] = CurrentOrder["DateCompleted"];

                    MasterRepository._OrderPartView.EntityDataTable.Rows.Add(dr);
                    // The record already exists in the database. AcceptChanges marks the local row
                    // Unchanged so it is not treated as a pending insert.
                    MasterRepository._OrderPartView.EntityDataTable.AcceptChanges();

                    // Add the history
                    MasterRepository._OrderHistory.Add(CurrentOrderId.ToString(), ReasonCode.Added, "Part < " + CurrentPart["Name"].ToString() + " > has been added to Order < " + CurrentOrder["OrderName"].ToString() + " >");
                }
            }
            catch (Exception e)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Error creating OrderPart " + e.Message);
                MessageHelper.Error("AddFailed", "Order Part");
            }
            return orderPartId;
        }

        /// <summary>
        /// Asks for confirmation first, then receives every checked line in one pass. Answering No
        /// returns before anything changes.
        /// </summary>
        public static void ProcessOrderParts(DataView dv)
        {
            List<DataRow> _updateList = new List<DataRow>();
            // Warning before proceeding
            if (MessageHelper.GetFeedback("CannotUndo", false) == DialogResult.No) return;

            // Walks dv.Table.Rows, so every row of the underlying table counts, including rows
            // hidden by the view's filter.
            if (dv != null)
            {
                // Get our list of checked parts
                foreach (DataRow dr in dv.Table.Rows)
                {
                    if (dr != null)
                    {
                        // A boolean true prints as "True". False and DBNull values do not match,
                        // so those rows are skipped.
                        if (dr["IsChecked"].ToString() == "True")
                        {
                            _updateList.Add(dr);
                        }
                    }
                }

                // Process every one of them
                try
                {
                    // For each checked line: mark it processed and unchecked, save it, add its
                    // Count to the part's stock, then log order history. If one line throws, the
                    // loop stops. Lines saved earlier stay processed and their stock stays added.
                    foreach (DataRow dr in _updateList)
                    {
                        // Need to Set the state to modified to overcome the select issue with repeated processsing
                        if (dr.RowState == DataRowState.Unchanged)
                        {
                            // SetModified is only valid on an Unchanged row, hence the state
                            // check. Rows that are already Modified or Added keep their state.
                            dr.SetModified();
                        }

                        dr["IsProcessed"] = true;
                        dr["IsChecked"] = false;
                        
                        // Update the order part record
                        MasterRepository._OrderPartRepository.Update(dr);

                        // Update the part record
                        MasterRepository._Part.UpdateCurrentStock(dr["PartId"].ToString(), dr["Count"].ToString(), PartRepository.UpdateCountDirection.Increase);

                        // Update the history
                        MasterRepository._OrderHistory.Add(dr["OrderId"].ToString(), ReasonCode.InventoryAdd, "Order <" + CurrentOrder["OrderName"].ToString() + "> has added <" + dr["Count"].ToString() +"> items <" + dr["Name"].ToString() +">");

                    }
                }
                catch (Exception e)
                {
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, "Error processing" + e.Message);
                    MessageHelper.Error("ErrorMsg", e.Message);
                }
            }
            else
            {
                // With no view there is nothing to process, so the error is only logged and shown.
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "dv, null reference");
                MessageHelper.Error("NullReference", "Order Part");
            }
        }

        /// <summary>
        /// A null status keeps the current status. The order is still saved to both the repository
        /// and the view, and its totals are recomputed.
        /// </summary>
        public static void UpdateOrder(DataRowView status)
        {
            try
            {
                if (CurrentOrder != null)
                {
                    if (status != null)
                    {
                        CurrentOrder["OrderStatusId"] = status["OrderStatusId"];
                    }
                    MasterRepository._OrderRepository.Update(CurrentOrder);
                    MasterRepository._OrderView.Update(CurrentOrder);
                    UpdateTotals();
                }
            }
            catch (Exception e)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, e.Message);
                MessageHelper.Error("UpdateFailed", "Order");
            }
        }

        /// <summary>
        /// Saves the edited line to the repository and the local view, then refreshes the order
        /// totals. An OrderAdd part-history entry is written only if the line can still be found in
        /// the order-part view by its OrderPartId.
        /// </summary>
        public static void UpdateOrderPart(DataRowView drv)
        {
            try
            {
                if (drv != null && CurrentOrder != null)
                {
                    MasterRepository._OrderPartRepository.Update(drv.Row);
                    MasterRepository._OrderPartView.Update(drv.Row);
                    UpdateTotals();
                    if (MasterRepository._OrderPartView.GetByIdAsDataRowView(drv.Row["OrderPartId"].ToString()) != null)
                    {
                        MasterRepository._PartHistory.Add(drv.Row["PartId"].ToString(), ReasonCode.OrderAdd, "Part <" + drv.Row["Name"].ToString() + "> has been added to Order <" + CurrentOrder["OrderName"].ToString() + ">");
                    }
                }
            }
            catch (Exception e)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, e.Message);
                MessageHelper.Error("UpdateFailed", "Order Part");
            }
        }

        /// <summary>
        /// Pass update as true to recompute the order totals after the delete. A caller can leave
        /// it false to skip that step.
        /// </summary>
        public static void DeleteOrderPart(string id, bool update = false)
        {
            if (id != string.Empty)
            {
                try
                {
                    DataRowView orderPart = MasterRepository._OrderPartView.GetByIdAsDataRowView(id);

                    // Only the history writes depend on orderPart not being null.
                    if (orderPart != null)
                    {
                        // Both history messages use CurrentOrder's name. If no order is loaded,
                        // the exception skips both deletes and shows the NullReference message.
                        MasterRepository._OrderHistory.Add(CurrentOrderId.ToString(), ReasonCode.Deleted, "Part < " + orderPart["Name"].ToString() + " > has been Removed from Order < " + CurrentOrder["OrderName"].ToString() + " >");
                        MasterRepository._PartHistory.Add(orderPart["PartId"].ToString(), ReasonCode.OrderRemove, "Part <" + orderPart["Name"].ToString() + "> has been removed from Order <" + CurrentOrder["OrderName"].ToString() + ">");
                    }

                    // Down date repo
                    MasterRepository._OrderPartRepository.Delete(id);

                    // Down date local copy
                    MasterRepository._OrderPartView.Delete(id);
                    // When false, the order's stored totals still include the removed line until
                    // UpdateTotals runs again.
                    if (update)
                    {
                        UpdateTotals();
                    }
                }
                catch (Exception e)
                {
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, e.Message);
                    MessageHelper.Error("NullReference", "Order Part");
                }
            }
            else
            {
                // Only the empty string reaches this branch. A null id goes through the try block
                // above.
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Order Part delete failed for id: " + id);
                MessageHelper.Error("DeleteFailed", "Order Part", id);
            }
        }

        // Helpers

        private static void UpdateTotals()
        {
            try
            {
                string _orderId = string.Empty;
                decimal _total = 0;
                decimal _lineTotal = 0;
                decimal _orderTotal = 0;
                decimal _orderShippingAndHandling = 0;
                decimal _orderTaxes = 0;

                if (CurrentOrder == null)
                {
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, "CurrentOrder is null");
                    MessageHelper.Error("NullReference", "Order Totals");
                    return;
                }

                // Get our orderpart data Id
                _orderId = CurrentOrder["OrderId"].ToString();

                DataView dv = MasterRepository._OrderPartRepository.GetAllByOrderId(_orderId);
                if (dv != null)
                {
                    // Sum the totals
                    foreach (DataRowView dr in dv)
                    {
                        if (decimal.TryParse(dr["Total"].ToString(), out _lineTotal))
                        {
                            _total += _lineTotal;
                        }
                    }
                    // A failed TryParse sets the value to 0, so a blank shipping or tax cell adds
                    // nothing.
                    decimal.TryParse(CurrentOrder["ShippingAndHandling"].ToString(), out _orderShippingAndHandling);
                    decimal.TryParse(CurrentOrder["Taxes"].ToString(), out _orderTaxes);
                    if (CurrentOrder["UseTaxRate"].ToString().ToLower() == "true")
                    { 
                        // Turns the stored rate into an amount from the line subtotal only;
                        // shipping is not taxed.
                        _orderTaxes = _total * (_orderTaxes/100);
                    }

                    _orderTotal = _total + _orderShippingAndHandling + _orderTaxes;

                    // Update the total the order 
                    MasterRepository._OrderRepository.UpdateTotal(_orderId, _total, _orderTotal);
                    // The same totals are written to the order view so the on-screen row matches
                    // the stored order.
                    MasterRepository._OrderView.UpdateTotal(_orderId, _total, _orderTotal);
                }
            }
            catch (Exception e)
            {
                // Unlike the other handlers, this one shows the message before logging.
                MessageHelper.Error("UpdateFailed", "Order Totals");
                MessageHelper.LogError(MessageHelper.LogLevel.Error, e.Message);
            }
        }

    }
}
