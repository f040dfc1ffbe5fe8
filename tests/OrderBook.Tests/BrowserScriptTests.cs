/*
 * Runs the order book page's own scripts in headless Chromium. RunInChromium writes the page the
 * server sent to a temp file, with the test's script added after the form, and answers the log
 * that script leaves on the body.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace OrderBook.Tests
{
    public class BrowserScriptTests
    {
        ///<summary>
        ///Loads the page as served into headless Chromium, clicks with the script, and answers what the script wrote.
        ///</summary>
        static string RunInChromium(string strHtml, string strScript)
        {
            string file = Path.Combine(Path.GetTempPath(), "orderbook-" + Guid.NewGuid() + ".html");
            // The added script joins its log with ';' into the body's data-log attribute, which
            // the dumped DOM keeps. If the test script throws, that step never runs, the match
            // below fails and the answer is empty.
            File.WriteAllText(file, strHtml.Replace("</form>", "</form><script>var log = [];" + strScript + "document.body.setAttribute('data-log', log.join(';'));</script>"));
            ProcessStartInfo start = new ProcessStartInfo("chromium", "--headless --no-sandbox --disable-gpu --disable-quic --no-first-run --disable-background-networking"
                + " --disable-component-update --disable-sync --user-data-dir=" + file + ".profile --dump-dom file://" + file)
            { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
            using (Process chromium = Process.Start(start))
            {
                // Reading stdout to its end before WaitForExit keeps a full pipe from stalling
                // Chromium.
                string dom = chromium.StandardOutput.ReadToEnd();
                chromium.WaitForExit();
                File.Delete(file);
                Directory.Delete(file + ".profile", true);
                return Regex.Match(dom, "data-log=\"([^\"]*)\"").Groups[1].Value;
            }
        }

        [Fact]
        public void TickingRowsFillsTheCancelListMoreFiltersOpenAndFoldAndPrintPrints()
        {
            string client = Db.Client();
            int pending = Db.Order(client), confirmed = Db.Order(client, "norderstatus = 4"), newest = Db.Order(client);
            Browser browser = new Browser(client);

            // hdTransNoType is logged after each of the six clicks. boxes[2] lists one pending
            // order, boxes[0] adds the newest ahead of it, and boxes[1] adds nothing. boxes[2]
            // again takes its order out, the header box lists both pending orders, and a second
            // header click empties the list.
            string log = RunInChromium(browser.Html, "var boxes = CancelBoxes(), all = document.querySelector('#grdOrderBook th input'), hd = $id('hdTransNoType');"
                + "[boxes[2], boxes[0], boxes[1], boxes[2], all, all].forEach(function (box) { box.click(); log.push(hd.value); });"
                + "[1, 2].forEach(function () { $id('lnkFilter').click(); log.push($id('divFilter2').style.display + '/' + $id('hdFilter').value); });"
                + "window.print = function () { log.push('printed'); }; $id('imgPrint').click();");

            Assert.Equal(string.Join(";", "|" + pending + "$P", "|" + newest + "$P|" + pending + "$P", "|" + newest + "$P|" + pending + "$P", "|" + newest + "$P",
                "|" + newest + "$P|" + pending + "$P", "", "/0", "none/1", "printed"), log);
        }
    }
}
