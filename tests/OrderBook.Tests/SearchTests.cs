/*
 * Checks the order book search: each filter, the back-office client, time and sub-broker filters,
 * the messages for bad input, and the lists an exchange or transaction type refills. It also
 * covers Clear, paging, the folding of the further filters and the SEBI colour code. Rows come
 * back as 'seq$type' names, the latest-made order first. The tests run one at a time, as Site.cs
 * sets, which the web.config test needs because it changes the running site.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace OrderBook.Tests
{
    public class SearchTests
    {
        /// <summary>
        /// The same dd-MM-yyyy form the page's From Date takes; Clear sets the field back to it.
        /// </summary>
        static readonly string Today = DateTime.Today.ToString("dd-MM-yyyy");

        [Fact]
        public void EachFilterNarrowsTheBook()
        {
            string client = Db.Client();
            int bse = Db.Order(client);
            int xip = Db.Order(client, "stransactiontype = 'R', nexchangecode = 1, nschemecode = 101, stransactionmode = 'P', norderstatus = 4");
            int nfo = Db.Order(client, "stransactiontype = 'SIP', ssubtransactiontype = 'XSIP', nschemecode = 202, stransactionmode = 'E'");
            // older is dated two days back but made last. Because rows come latest-made first, it
            // heads the list below even though its date is the oldest.
            int older = Db.Order(client, "stransactiontype = 'SIP', ssubtransactiontype = 'ISIP', nschemecode = 301, norderstatus = 5, dtorderdate = current_date - 2");
            Browser browser = new Browser(client);
            Func<int, string> P = seq => seq + "$P";

            // Changing ddlTransaction posts back so that ddlSubTransaction offers XSIP before the
            // search.
            browser.PostBack("ddlTransaction", "", "ddlTransaction", "SIP");
            browser.Click("btnSubmit", "ddlSubTransaction", "XSIP", "txtFromDate", DateTime.Today.AddDays(-2).ToString("dd-MM-yyyy"));
            Assert.Equal(new[] { nfo + "$SIP" }, browser.Rows());
            // Back to all types. The From Date of two days back stays in the form, so all four
            // orders show.
            browser.PostBack("ddlTransaction", "", "ddlTransaction", "A");
            browser.Click("btnSubmit");
            Assert.Equal(new[] { older + "$SIP", nfo + "$SIP", xip + "$R", P(bse) }, browser.Rows());

            // From today leaves older out.
            browser.Click("btnSubmit", "txtFromDate", Today);
            Assert.Equal(new[] { nfo + "$SIP", xip + "$R", P(bse) }, browser.Rows());
            string[][] filters =
            {
                new[] { "ddlAMCName", "SBI" }, new[] { "ddlTransMode", "E" }, new[] { "ddlOrderStatus", "4" },
                new[] { "txtSchemeName", "magnum's" }, new[] { "rdlstNFO", "1" }, new[] { "txtTransactionNo", "TN" + xip }, new[] { "ddlColorCodeAll", "1" }, new[] { "ddlExchange", "1" },
            };
            // expected[i] is the one row filters[i] leaves. SBI, mode E, the lower-case 'magnum's'
            // and NFO 1 match the scheme 202 SIP; status 4, its transaction number and exchange 1
            // match xip; colour code 1 matches the default order.
            string[] expected = { nfo + "$SIP", nfo + "$SIP", xip + "$R", nfo + "$SIP", nfo + "$SIP", xip + "$R", P(bse), xip + "$R" };
            for (int i = 0; i < filters.Length; i++)
            {
                // Clear before each search, so that only one filter applies; Clear also resets the
                // From Date to today.
                browser.Click("btnClear");
                browser.Click("btnSubmit", filters[i]);
                Assert.Equal(new[] { expected[i] }, browser.Rows());
            }
        }

        [Fact]
        public void BackOfficeFiltersByClientTimeAndSubBroker()
        {
            // subBrokered's sub-broker id is its own user id, and its code is that id after a 'C'.
            string client = Db.Client(), subBrokered = Db.Client("ssubbrokerid = suserid, ssubbrokercode = 'C' || suserid");
            int morning = Db.Order(client, "dtorderdate = current_date + time '09:00'"), noon = Db.Order(client);
            int viaSubBroker = Db.Order(subBrokered);
            Browser browser = new Browser("ADMIN");

            browser.Click("btnSubmit", "ClientIdSearchUC$txtClientId", client, "ClientIdSearchUC$ddlGroupId", "TG");
            Assert.Equal(new[] { noon + "$P", morning + "$P" }, browser.Rows());
            // From 10:00 today keeps the noon order and drops the 09:00 one.
            browser.Click("btnSubmit", "txtFromDate", Today, "tpStartTime", "10:00:00");
            Assert.Equal(new[] { noon + "$P" }, browser.Rows());

            browser.Click("btnClear");
            // The id is sent in lower case, so the sub-broker id match ignores case; choosing 2
            // also shows the id text box.
            browser.Click("btnSubmit", "ddlSubBroker", "2", "txtSubBrokerId", subBrokered.ToLower());
            Assert.Equal(new[] { viaSubBroker + "$P" }, browser.Rows());
            Assert.Contains("id=\"divSBTextbox\" style=\"display:block;\"", browser.Html);
            // With the id left empty, the code alone finds the same order.
            browser.Click("btnSubmit", "txtSubBrokerId", "", "txtSubBrokerCode", "C" + subBrokered);
            Assert.Equal(new[] { viaSubBroker + "$P" }, browser.Rows());
        }

        [Fact]
        public void MistakesAreAnsweredWithAMessage()
        {
            Browser browser = new Browser("ADMIN");

            browser.Click("btnSubmit", "txtFromDate", Today, "tpStartTime", "18:00:00", "tpEndTime", "09:00:00");
            Assert.Contains(">From Time should not be less than To Time.</span>", browser.Html);

            // The start time goes back to midnight so that the 09:00 end time, still in the form,
            // passes the time check and the unknown client is what gets reported.
            browser.Click("btnSubmit", "ClientIdSearchUC$txtClientId", "NOSUCHCLIENT", "tpStartTime", "00:00:00");
            Assert.Contains(">Client Id does not exist.</span>", browser.Html);
            Assert.Empty(browser.Rows());
        }

        [Fact]
        public void ExchangeRefillsAmcAndModeListsAndSipOffersSubTypes()
        {
            Browser browser = new Browser(Db.Client());
            // With no exchange chosen, every mode is listed.
            Assert.Equal(new[] { "All", "Demat", "Web", "Physical" }, browser.Options("ddlTransMode"));

            browser.PostBack("ddlExchange", "", "ddlExchange", "1");
            Assert.Equal(new[] { "All", "HDFC Mutual Fund" }, browser.Options("ddlAMCName"));
            Assert.Equal(new[] { "All", "Web" }, browser.Options("ddlTransMode"));

            browser.PostBack("ddlExchange", "", "ddlExchange", "3");
            Assert.Equal(new[] { "All", "HDFC Mutual Fund", "ICICI Prudential Mutual Fund", "SBI Mutual Fund" }, browser.Options("ddlAMCName"));
            Assert.Equal(new[] { "All", "Demat", "Physical" }, browser.Options("ddlTransMode"));

            browser.PostBack("ddlTransaction", "", "ddlTransaction", "SIP");
            Assert.Equal(new[] { "ALL", "ISIP", "XSIP" }, browser.Options("ddlSubTransaction"));
        }

        [Fact]
        public void ClearPutsFiltersBackAndHidesTheGrid()
        {
            string client = Db.Client();
            Db.Order(client);
            Browser browser = new Browser(client);
            browser.Click("btnSubmit", "txtFromDate", "01-12-2026", "ddlExchange", "3", "ddlOrderStatus", "1", "txtSchemeName", "HDFC", "rdlstNFO", "1", "txtTransactionNo", "X");

            browser.Click("btnClear");

            Assert.Equal(Today, browser.Value("txtFromDate"));
            Assert.Equal("0", browser.Value("ddlExchange"));
            Assert.Equal("0", browser.Value("ddlOrderStatus"));
            Assert.Equal("0", browser.Value("rdlstNFO"));
            Assert.Equal("", browser.Value("txtSchemeName"));
            Assert.Equal("", browser.Value("txtTransactionNo"));
            Assert.DoesNotContain("id=\"grdOrderBook\"", browser.Html);
        }

        [Fact]
        public void PagingShowsTheNextOrdersOfTheSameSearch()
        {
            string client = Db.Client();
            // Reversed into latest-made first, the order the grid shows.
            int[] orders = Enumerable.Range(0, 12).Select(i => Db.Order(client)).Reverse().ToArray();
            // This exchange 1 order is made last, so it would head the book. Its absence from both
            // pages shows that the page-2 postback keeps the exchange filter.
            Db.Order(client, "nexchangecode = 1");
            Browser browser = new Browser(client);

            browser.Click("btnSubmit", "ddlExchange", "3");
            Assert.Equal(orders.Take(10).Select(o => o + "$P"), browser.Rows());
            browser.PostBack("grdOrderBook", "Page$2");
            Assert.Equal(orders.Skip(10).Select(o => o + "$P"), browser.Rows());
        }

        [Fact]
        public void MoreFiltersStayOpenOrFoldedAcrossPostback()
        {
            Browser browser = new Browser(Db.Client());

            browser.Click("btnSubmit", "hdFilter", "0");
            // hdFilter 0 renders divFilter2 with an empty display, so it shows; hdFilter 1 renders
            // display:none.
            Assert.Contains("id=\"divFilter2\" class=\"filter\" style=\"display:;\"", browser.Html);
            browser.Click("btnSubmit", "hdFilter", "1");
            Assert.Contains("id=\"divFilter2\" class=\"filter\" style=\"display:none;\"", browser.Html);
        }

        [Fact]
        public void SebiColourCodeColoursTheRiskCellOrIsHidden()
        {
            string client = Db.Client();
            int low = Db.Order(client);
            Assert.Contains("style=\"background-color:#00B050;color:Black;\">LOW</td>", new Browser(client).Row(low));

            string config = Repo.File("src/web.config"), original = File.ReadAllText(config);
            try
            {
                // Turns the SEBI colour code off; the pause gives the running site time to take up
                // the changed web.config.
                File.WriteAllText(config, original.Replace("\"MF_SEBI_COLOR_CODE\" value=\"Yes\"", "\"MF_SEBI_COLOR_CODE\" value=\"No\""));
                Thread.Sleep(3000);
                Browser browser = new Browser(client);
                // The order is still listed, but the colour filter and the risk cell are gone.
                Assert.Contains(low + "$P", browser.Rows());
                Assert.DoesNotContain("ddlColorCodeAll", browser.Html);
                Assert.DoesNotContain("LOW", browser.Row(low));
            }
            finally
            {
                // Restored in finally, with the same pause, so later tests see the colour code on
                // even when an assertion above failed.
                File.WriteAllText(config, original);
                Thread.Sleep(3000);
            }
        }
    }
}
