/*
 * Checks cancelling from the order book. The chosen orders are posted in hdTransNoType as
 * '|seq$type' entries. Each test then reads norderstatus and smodifiedby back from the database to
 * see which orders were cancelled, by whom, and what the page alerted.
 */
using System;
using Xunit;

namespace OrderBook.Tests
{
    public class CancelTests
    {
        static string Status(int intSeqNo)
        {
            // Answers 'status|modifier', e.g. '5|ADMIN' for an order the admin cancelled, or '1|'
            // for one still pending with no modifier.
            return Db.Scalar("SELECT norderstatus || '|' || coalesce(smodifiedby, '') FROM mforders WHERE ntransactionseqno = " + intSeqNo).ToString();
        }

        [Fact]
        public void CancelsTheChosenPendingOrders()
        {
            string client = Db.Client();
            int first = Db.Order(client, "nexchangecode = 2, nschemecode = 201"), second = Db.Order(client, "nexchangecode = 1, nschemecode = 101");
            int kept = Db.Order(client, "nexchangecode = 2, nschemecode = 201");
            Browser browser = new Browser("ADMIN");
            browser.Click("btnSubmit", "ClientIdSearchUC$txtClientId", client);

            // Two orders on different exchanges are cancelled in one post. kept has the same
            // exchange and scheme as first but is not listed, so it must stay pending.
            browser.Click("btnCancelOrders", "hdTransNoType", "|" + first + "$P|" + second + "$P");

            Assert.Equal("5|ADMIN", Status(first));
            Assert.Equal("5|ADMIN", Status(second));
            Assert.Equal("1|", Status(kept));
            Assert.Contains(">Cancelled<", browser.Row(first));
            Assert.Contains("disabled=\"disabled\"", browser.Row(first));
            // Cancelling several orders raises no alert; the single cancel below does.
            Assert.DoesNotContain("alert(", browser.Html);

            browser.Click("btnCancelOrders", "hdTransNoType", "|" + kept + "$P");
            Assert.Equal("5|ADMIN", Status(kept));
            Assert.Contains("alert('Order " + kept + " cancelled.');", browser.Html);
        }

        [Fact]
        public void OrderNoLongerPendingIsRefused()
        {
            string client = Db.Client();
            // Status 2 is no longer pending, so the client's cancel must leave it untouched.
            int inProcess = Db.Order(client, "nexchangecode = 2, nschemecode = 201, norderstatus = 2");
            Browser browser = new Browser(client);

            browser.Click("btnCancelOrders", "hdTransNoType", "|" + inProcess + "$P");

            Assert.Equal("2|", Status(inProcess));
            Assert.Contains("alert('Order " + inProcess + " can no longer be cancelled.');", browser.Html);
        }

        [Fact]
        public void BseOrderIsCancelledAtBseFirstAndItsRefusalShown()
        {
            string client = Db.Client();
            int accepted = Db.Order(client), unnumbered = Db.Order(client), twin = Db.Order(client);
            // The CASE has no ELSE, so unnumbered gets a NULL exchange order number and twin gets
            // accepted's number, 900000 + accepted.
            Db.Scalar("UPDATE mforders SET nexchorderno = CASE ntransactionseqno WHEN " + twin + " THEN 900000 + " + accepted + " END"
                + " WHERE ntransactionseqno IN (" + unnumbered + ", " + twin + ")");
            Browser browser = new Browser(client);

            browser.Click("btnCancelOrders", "hdTransNoType", "|" + accepted + "$P");
            // The client cancelled its own order, so smodifiedby holds the client id.
            Assert.Equal("5|" + client, Status(accepted));
            Assert.Contains("alert('Order " + accepted + " cancelled.');", browser.Html);

            browser.Click("btnCancelOrders", "hdTransNoType", "|" + unnumbered + "$P");
            Assert.Equal("1|", Status(unnumbered));
            Assert.Contains("alert('BSE: order number and client code are required.');", browser.Html);

            // twin shares the exchange order number whose cancel already went through for
            // accepted, so it is refused and stays pending.
            browser.Click("btnCancelOrders", "hdTransNoType", "|" + twin + "$P");
            Assert.Equal("1|", Status(twin));
            Assert.Contains("alert('BSE: order " + (900000 + accepted) + " is already cancelled.');", browser.Html);
        }
    }
}
