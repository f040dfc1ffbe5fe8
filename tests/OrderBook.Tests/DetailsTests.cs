/*
 * Checks the details panel a row's View opens, the Back button that returns to the grid, and the
 * scheme pop-up. View posts the grid's View command for the order's row index and flattens the
 * panel to text, so each test can match labels and values as one spaced string.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace OrderBook.Tests
{
    public class DetailsTests
    {
        ///<summary>
        ///Opens the View of the order, and answers the details panel as text.
        ///</summary>
        static string View(Browser browser, int intSeqNo)
        {
            // The index is the order's place among the grid's current rows, so the grid must be
            // showing. After a View the rows are gone until btnBackOB is clicked, which is why the
            // tests click it before the next View.
            browser.PostBack("grdOrderBook", "View$" + browser.Rows().FindIndex(r => r.StartsWith(intSeqNo + "$")));
            string panel = Regex.Match(browser.Html, "id=\"pnlOrderDetails\".*?id=\"btnBackOB\"", RegexOptions.Singleline).Value;
            // Each tag becomes a space and runs of white space collapse to one, so
            // '<td>Amount:</td><td>5000.00</td>' reads ' Amount: 5000.00 '. That is why the
            // expected strings start and end with a space.
            return Regex.Replace(Regex.Replace(panel, "<[^>]*>", " "), "\\s+", " ");
        }

        [Fact]
        public void PurchaseAndRedemptionShowTheirDetails()
        {
            string client = Db.Client();
            // A pending purchase of the default scheme 102; Db.Order gives it the exchange order
            // number 900000 plus its seq.
            int purchase = Db.Order(client, "stransactionmode = 'P', nappamount = 5000, sremarks = 'first buy'");
            int redeem = Db.Order(client, "stransactiontype = 'R', nexchangecode = 1, nschemecode = 101, nappamount = 0, nappunits = 12.5, scloseaccount = 'Y',"
                + " norderstatus = 4, nconfprice = 1050.25, nconfunits = 12.5, nconfamount = 13128.13, dtvaluedate = '2026-11-30'");
            Browser browser = new Browser(client);

            string details = View(browser, purchase);
            Assert.Contains(" Scheme Code: 102 Scheme Name: HDFC Liquid Fund - Growth Transaction Type: Purchase Amount: 5000.00 Transaction Mode: Physical Exchange Order No: "
                + (purchase + 900000) + " Purchase Type: Fresh Account Closed: Remarks: first buy ", details);
            // A pending purchase by amount shows neither Units nor the confirmed figures.
            Assert.DoesNotContain("Units:", details);
            Assert.DoesNotContain("Confirmed NAV", details);

            browser.Click("btnBackOB");
            details = View(browser, redeem);
            // The zero amount shows empty, the units take four decimals and 'Y' reads Yes.
            Assert.Contains(" Transaction Type: Redemption Amount: Units: 12.5000 Account Closed: Yes ", details);
            Assert.DoesNotContain("Transaction Mode:", details);
            Assert.DoesNotContain("Purchase Type:", details);
            // The confirmed NAV and units take four decimals, the amount two, and the value date
            // reads dd-MMM-yyyy.
            Assert.Contains(" Confirmed NAV: 1050.2500 Confirmed Units: 12.5000 Confirmed Amount: 13128.13 Value Date: 30-Nov-2026 ", details);
        }

        [Fact]
        public void SipAndStpShowTheirRegistration()
        {
            string client = Db.Client();
            int sip = Db.Order(client, "stransactiontype = 'SIP', ssubtransactiontype = 'XSIP', smandateid = 'MD77'");
            // The columns go by position, and the expected text below shows how they read: total
            // 12000, installment 1000, 'M' as Monthly, start date, 12 total and 11 remaining dues,
            // next date, registration number, 'G' as Growth, and no target scheme.
            Db.Scalar("INSERT INTO mfsipregistration VALUES (" + sip + ", 12000, 1000, 'M', '2026-12-05', 12, 11, '2027-01-05', 'SIPREG9', 'G', NULL)");
            int stp = Db.Order(client, "stransactiontype = 'STP', nschemecode = 201, nexchangecode = 2");
            // The same columns for the STP: a quarterly 6000 plan with no dues left, no
            // registration number, option 'R' and target scheme 101.
            Db.Scalar("INSERT INTO mfsipregistration VALUES (" + stp + ", 6000, 500, 'Q', '2026-01-05', 12, 0, '2026-12-05', NULL, 'R', 101)");
            Browser browser = new Browser(client);

            Assert.Contains(" Transaction Type: SIP Scheme Code: 102 Scheme Name: HDFC Liquid Fund - Growth Dividend Option: Growth Total Amount: 12000.00"
                + " Installment Amount: 1000.00 Frequency: Monthly Start Date: 05-Dec-2026 Total Dues: 12 Remaining Dues: 11 Next Transaction Date: 05-Jan-2027"
                + " SIP Registration No: SIPREG9 Transaction Mode: Demat Mandate Id: MD77 Sub Transaction Type: XSIP ", View(browser, sip));

            browser.Click("btnBackOB");
            string details = View(browser, stp);
            Assert.Contains(" Transaction Type: STP Transfer-Out Scheme Code: 201 Source Scheme Name: SBI Bluechip Fund - IDCW Source Scheme Dividend Option: Dividend Payout"
                + " Transfer-In Scheme Code: 101 Target Scheme Name: HDFC Top 100 Fund - Growth Target Scheme Dividend Option: Growth Total Amount: 6000.00", details);
            // With no dues left, the Next Transaction Date shows empty although a date is stored;
            // the NULL registration number shows empty too.
            Assert.Contains(" Remaining Dues: 0 Next Transaction Date: SIP Registration No: Option: Dividend Reinvestment ", details);
        }

        [Fact]
        public void BackShowsTheBookWithItsFilters()
        {
            string client = Db.Client();
            int bse = Db.Order(client);
            Db.Order(client, "nexchangecode = 1");
            Browser browser = new Browser(client);
            // hdFilter 0 keeps the further filters open, so Back must bring them back open.
            browser.Click("btnSubmit", "ddlExchange", "3", "hdFilter", "0");
            View(browser, bse);
            Assert.Empty(browser.Rows());

            browser.Click("btnBackOB");

            // Only the exchange 3 order comes back, so the exchange filter still applies after
            // Back.
            Assert.Equal(new[] { bse + "$P" }, browser.Rows());
            Assert.Equal("3", browser.Value("ddlExchange"));
            Assert.Contains("id=\"divFilter2\" class=\"filter\" style=\"display:;\"", browser.Html);
        }

        [Fact]
        public void SchemeNameOpensTheSchemePopup()
        {
            string client = Db.Client();
            int order = Db.Order(client, "nschemecode = 202");
            Browser browser = new Browser(client);
            // The link's quotes and ampersand come HTML-encoded inside the row.
            Assert.Contains("PopUpVS(&#39;../MF/frmViewScheme.aspx?SC=202&amp;EC=3&#39;", browser.Row(order));

            browser.Get("MF/frmViewScheme.aspx?SC=202&EC=3");
            Assert.Contains("<td>SBI Magnum&#39;s Children Benefit Fund</td>", browser.Html);
            Assert.Contains("<td>Moderate</td>", browser.Html);

            browser.Get("MF/frmViewScheme.aspx?SC=20x&EC=3");
            // An unknown scheme code such as '20x' gets the not-found message.
            Assert.Contains(">Scheme not found.</span>", browser.Html);
        }
    }
}
