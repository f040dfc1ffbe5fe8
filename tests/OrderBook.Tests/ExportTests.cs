/*
 * Checks the Excel export. It holds every order of the search, not just one page, and leaves out
 * the action and hidden columns, while the grid itself still pages by ten.
 */
using System;
using System.Linq;
using Xunit;

namespace OrderBook.Tests
{
    public class ExportTests
    {
        [Fact]
        public void ExcelHoldsEveryRowOfTheSearchWithoutActionOrHiddenColumns()
        {
            string client = Db.Client();
            int[] orders = Enumerable.Range(0, 12).Select(i => Db.Order(client)).ToArray();
            Browser browser = new Browser(client);
            string page = browser.Html;

            // An image button counts as clicked when its .x and .y coordinates are posted, not its
            // name.
            string excel = browser.PostBack("", "", "imgExcel.x", "4", "imgExcel.y", "4");

            Assert.Equal("attachment; filename=OrderBook_" + DateTime.Now.ToString("ddMMMyyyy") + ".xls", browser.Response.Content.Headers.GetValues("content-disposition").Single());
            Assert.StartsWith("<style> .txtLf { mso-number-format:\\@; }", excel);
            Assert.Equal(orders.Reverse().Select(o => o + "$P"), browser.Rows());
            Assert.Contains(">Order No.</th>", excel);
            foreach (string hidden in new[] { ">View<", ">Modify<", "type=\"checkbox\"", ">Client Id<", ">Created By<", ">ClientStatus<", "display:none" })
                Assert.DoesNotContain(hidden, excel);

            // Html now holds the Excel file, so the saved page is put back for Click to read its
            // form from.
            browser.Html = page;
            browser.Click("btnSubmit");
            Assert.Equal(10, browser.Rows().Count);
        }
    }
}
