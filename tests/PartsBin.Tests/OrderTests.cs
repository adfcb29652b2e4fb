/*
 * Exercises order handling end to end against the test database: creating orders, editing their
 * lines, recalculating totals, receiving stock, refreshing supplier prices and deleting orders.
 * Private helpers build the state the order windows would leave, and each test then drives view
 * models or OrderManager and checks the stored rows with raw SQL. OrderManager keeps a current
 * order that NewOrder and SetOrder replace, so helpers must run in the order shown. Several tests
 * switch between two orders to check that work on one order does not leak into the other.
 */
using System;
using System.Data;
using System.Globalization;
using PartsBin.Configuration;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.UserControls.ViewModel;
using PartsBin.ViewModel;
using Xunit;

namespace PartsBin.Tests
{
    public class OrderTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the database is opened before every test.
        /// </summary>
        public OrderTests()
        {
            TestDatabase.Open();
        }

        /// <summary>
        /// Returns the first column of the first row as text, or null when the query yields no
        /// value; callers compare it with strings such as "0" or "True".
        /// </summary>
        private static string Scalar(string sql)
        {
            return MasterRepository.ExecuteScalar(new DataTable(), sql)?.ToString();
        }

        /// <summary>
        /// Eight hex characters of a new GUID are appended, so each call yields a distinct name,
        /// such as "Order 1a2b3c4d".
        /// </summary>
        private static string Unique(string prefix)
        {
            return prefix + " " + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>
        /// A new order of a new supplier, set as the current order, as NewOrderWindow and
        /// OrderManagementWindow leave it.
        /// </summary>
        private static string NewOrder()
        {
            // The supplier row is created through the supplier view and stored before the order
            // refers to it.
            DataRowView supplier = App.GetView(MasterRepository._Supplier.EntityDataTable).AddNew();
            supplier["Name"] = Unique("Supplier");
            MasterRepository._Supplier.Add(supplier);
            string name = Unique("Order");
            // The order is added to both the order repository and the order view, so the table and
            // the in-memory list agree before SetOrder makes it current.
            long id = MasterRepository._OrderRepository.AddNew(name, supplier);
            MasterRepository._OrderView.AddNew(id.ToString(), name, supplier);
            OrderManager.SetOrder(id.ToString());
            return id.ToString();
        }

        private static string NewPart(int stock)
        {
            // Package "0805", empty description, the given stock, an alert level of 0 and false.
            return MasterRepository._Part.AddNew(Unique("Part"), "0805", "", stock, 0, false).ToString();
        }

        /// <summary>
        /// Sets a line's count and cost as OrderPartInputWindow does.
        /// </summary>
        private static DataRowView SetLine(string partId, int count, decimal cost)
        {
            // The line must already be on the current order. Total is set here as count times
            // cost, for example 4 × 50 = 200, before UpdateOrderPart stores the line.
            DataRowView line = MasterRepository._OrderPartView.GetByOrderAndPartId(OrderManager.CurrentOrderId.ToString(), partId);
            line["Count"] = count;
            line["Cost"] = cost;
            line["Total"] = count * cost;
            OrderManager.UpdateOrderPart(line);
            return line;
        }

        /// <summary>
        /// A new order with one line, then a second order whose totals were worked out last.
        /// </summary>
        private static string OrderLeftForAnother()
        {
            // The first order gets one line with no count or cost. A second order then becomes
            // current, and its totals are recalculated by SetLine; the id of the first order is
            // returned.
            string id = NewOrder();
            new OrderItemsTabControlViewModel().AddOrderPart(NewPart(0));
            NewOrder();
            string partId = NewPart(0);
            new OrderItemsTabControlViewModel().AddOrderPart(partId);
            SetLine(partId, 1, 1m);
            return id;
        }

        private static decimal OrderTotal(string orderId)
        {
            // Both the stored total and the current order's in-memory total are checked, so the
            // helper fails if the two disagree.
            decimal total = decimal.Parse(Scalar("select OrderTotal from PartOrder where OrderId=" + orderId));
            Assert.Equal(total, (decimal)OrderManager.CurrentOrder["OrderTotal"]);
            return total;
        }

        [Fact]
        public void NewOrderHasTheDefaultStatus()
        {
            string id = NewOrder();

            // The expected id and name come from the DefaultOrderStatus setting, not from fixed
            // values.
            string status = ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultOrderStatus", "id");
            Assert.Equal(status, Scalar("select OrderStatusId from PartOrder where OrderId=" + id));
            Assert.Equal(ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultOrderStatus", "name"), OrderManager.CurrentOrder["OrderStatusName"].ToString());
            Assert.Equal("1", Scalar("select count(*) from OrderHistory where Reason='Added' and OrderId=" + id));
        }

        /// <summary>
        /// Shipping is 10 and taxes are 8. A flat tax gives 10 + 8 = 18 with no line and 18 + 200 =
        /// 218 with a 4 × 50 line. A tax rate of 8 percent gives 10 + 0 = 10 with no line and 200 +
        /// 10 + 16 = 226 with the line.
        /// </summary>
        [Theory]
        [InlineData(false, 218, 18)]
        [InlineData(true, 226, 10)]
        public void OrderTotalsFollowTheLines(bool useTaxRate, decimal withLine, decimal withoutLine)
        {
            string id = NewOrder();
            string partId = NewPart(0);
            var items = new OrderItemsTabControlViewModel();
            items.AddOrderPart(partId);

            // Shipping 10 and taxes 8, a flat amount or a rate of the part total.
            var info = new OrderInfoTabControlViewModel();
            info.CurrentOrder["ShippingAndHandling"] = 10;
            info.CurrentOrder["Taxes"] = 8;
            info.CurrentOrder["UseTaxRate"] = useTaxRate;
            info.OrderInfoTabToolbarClickCommand.Execute("save");
            // With no priced line the part total is 0, so a rate adds no tax and only the shipping
            // of 10 remains.
            Assert.Equal(useTaxRate ? 10 : 18, OrderTotal(id));

            SetLine(partId, 4, 50m);
            Assert.Equal("4", Scalar("select Count from OrderPart where OrderId=" + id));
            Assert.Equal(200m, decimal.Parse(Scalar("select PartTotal from PartOrder where OrderId=" + id)));
            Assert.Equal(withLine, OrderTotal(id));

            string lineId = MasterRepository._OrderPartView.GetByOrderAndPartId(id, partId)["OrderPartId"].ToString();
            // The second argument is passed as true, and the expected totals fall back to the
            // values without a line.
            OrderManager.DeleteOrderPart(lineId, true);
            Assert.Equal("0", Scalar("select count(*) from OrderPart where OrderId=" + id));
            Assert.Equal(withoutLine, OrderTotal(id));

            // The part's own history tells of the line being added and removed.
            Assert.Equal("2", Scalar("select count(*) from PartHistory where Reason in ('OrderAdd','OrderRemove') and PartId=" + partId));
        }

        [Fact]
        public void PartAlreadyOnTheOrderIsRefused()
        {
            string id = NewOrder();
            string partId = NewPart(0);
            var items = new OrderItemsTabControlViewModel();

            items.AddOrderPart(partId);
            Assert.NotNull(MasterRepository._OrderPartView.GetByOrderAndPartId(id, partId));
            items.AddOrderPart(partId);

            // Adding the same part again raises exactly one message, and both the table and the
            // tab's view still hold a single line.
            Assert.Single(TestDatabase.Messages);
            Assert.Equal("1", Scalar("select count(*) from OrderPart where OrderId=" + id));
            Assert.Single(items.OrderPartView);
        }

        [Fact]
        public void ReceivingAddsStockOnceAndWritesHistory()
        {
            string id = NewOrder();
            string partId = NewPart(2);
            new OrderItemsTabControlViewModel().AddOrderPart(partId);
            SetLine(partId, 3, 1m);

            // Only the ticked line is received: the stock goes from 2 to 2 + 3 = 5.
            DataView unprocessed = MasterRepository._OrderPartView.GetAllUnprocessedByOrderId(id);
            unprocessed[0]["IsChecked"] = true;
            OrderManager.ProcessOrderParts(unprocessed);
            // A second pass over a fresh unprocessed view finds nothing, so the stock is not added
            // twice.
            OrderManager.ProcessOrderParts(MasterRepository._OrderPartView.GetAllUnprocessedByOrderId(id));

            Assert.Equal("5", Scalar("select CurrentStock from Part where PartId=" + partId));
            Assert.Equal("True", Scalar("select IsProcessed from OrderPart where OrderId=" + id));
            Assert.Empty(MasterRepository._OrderPartView.GetAllUnprocessedByOrderId(id));
            // Receiving writes exactly one InventoryAdd entry to the order history.
            Assert.Equal("1", Scalar("select count(*) from OrderHistory where Reason='InventoryAdd' and OrderId=" + id));
        }

        [Fact]
        public void RefreshSetsThePartPricesAtTheSupplierToTheLineCosts()
        {
            string id = NewOrder();
            string priced = NewPart(0);
            string unpriced = NewPart(0);
            string supplierId = OrderManager.CurrentOrder["SupplierId"].ToString();
            // Only the first part gets a price at the order's supplier, at cost 1.
            MasterRepository.ExecuteNonQuery(new DataTable(), "INSERT INTO PartPricing (PartId, SupplierId, Cost) VALUES (" + priced + ", " + supplierId + ", 1)");
            var items = new OrderItemsTabControlViewModel();
            items.AddOrderPart(priced);
            items.AddOrderPart(unpriced);
            SetLine(priced, 2, 2.5m);
            SetLine(unpriced, 1, 4m);

            // After the refresh, the existing price takes the line cost of 2.5. The part with no
            // price at that supplier gets no new PartPricing row.
            new OrderRefreshWindowViewModel(null).RefreshPrices();

            // The stored cost is parsed with the invariant culture, so a "." decimal separator
            // reads the same on any machine.
            Assert.Equal(2.5m, decimal.Parse(Scalar("select Cost from PartPricing where PartId=" + priced), CultureInfo.InvariantCulture));
            Assert.Equal("0", Scalar("select count(*) from PartPricing where PartId=" + unpriced));
        }

        [Fact]
        public void DeletingAnOrderRemovesItAndItsLines()
        {
            string id = NewOrder();
            new OrderItemsTabControlViewModel().AddOrderPart(NewPart(0));
            // The delete command acts on SelectedOrder. It removes the order row, its lines and
            // its entry in the order view.
            var vm = new OrderManagementWindowViewModel(null);
            vm.SelectedOrder = MasterRepository._OrderView.GetByIdAsDataRowView(id);

            vm.OrderToolbarClickCommand.Execute("delete");

            Assert.Equal("0", Scalar("select count(*) from PartOrder where OrderId=" + id));
            Assert.Equal("0", Scalar("select count(*) from OrderPart where OrderId=" + id));
            Assert.Null(MasterRepository._OrderView.GetByOrderId(id));
        }

        [Fact]
        public void RemovingALineOfAnOrderOpenedAfreshReachesTheDatabase()
        {
            string id = OrderLeftForAnother();
            // Reopening the first order through SetOrder must let the tab's view delete its line
            // from the table, even though another order's totals were worked out last.
            OrderManager.SetOrder(id);
            var items = new OrderItemsTabControlViewModel();

            OrderManager.DeleteOrderPart(items.OrderPartView[0]["OrderPartId"].ToString(), true);

            Assert.Equal("0", Scalar("select count(*) from OrderPart where OrderId=" + id));
        }

        [Fact]
        public void DeletingAnOrderAfterWorkingOnAnotherRemovesItsLines()
        {
            // The first order is deleted while the second is still current, and its lines must
            // still be removed.
            string id = OrderLeftForAnother();
            var vm = new OrderManagementWindowViewModel(null);
            vm.SelectedOrder = MasterRepository._OrderView.GetByIdAsDataRowView(id);

            vm.OrderToolbarClickCommand.Execute("delete");

            Assert.Equal("0", Scalar("select count(*) from OrderPart where OrderId=" + id));
        }

        [Fact]
        public void TicksOfAClosedReceiveWindowAreNotReceivedWithAnotherOrder()
        {
            NewOrder();
            string ticked = NewPart(0);
            new OrderItemsTabControlViewModel().AddOrderPart(ticked);
            // A tick is made in the receive window for the first order, then cleared as the window
            // clears it on close.
            var receive = new ProcessOrderPartsWindowViewModel(null);
            receive.OrderPartView[0]["IsChecked"] = true;
            // As the window does when closed with its title bar.
            receive.ClearChecks();

            string id = NewOrder();
            new OrderItemsTabControlViewModel().AddOrderPart(NewPart(0));
            // Only the second order's line is ticked and received; the first order's part must
            // keep its stock of 0.
            DataView unprocessed = MasterRepository._OrderPartView.GetAllUnprocessedByOrderId(id);
            unprocessed[0]["IsChecked"] = true;
            OrderManager.ProcessOrderParts(unprocessed);

            Assert.Equal("0", Scalar("select CurrentStock from Part where PartId=" + ticked));
        }
    }
}
