using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OrderBook.Tests
{
    ///<summary>
    ///Uses the order book as a browser does: signs in, opens the page, posts its form back.
    ///</summary>
    public class Browser
    {
        public const string Page = "MF/frmOrderBook.aspx";
        /// <summary>
        /// The cookie container keeps the session cookie from sign-in, so each Browser stays signed
        /// in as its own user.
        /// </summary>
        readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() })
        {
            BaseAddress = new Uri("http://127.0.0.1:" + (Environment.GetEnvironmentVariable("PORT") ?? "8090") + "/")
        };

        public string Html { get; set; }
        public HttpResponseMessage Response { get; private set; }

        public Browser(string strUser)
        {
            // HttpClient follows the sign-in redirect, so Html starts as the order book page.
            Get("SignIn.axd?user=" + strUser);
        }

        public string Get(string strUrl)
        {
            return Read(client.GetAsync(strUrl).Result);
        }

        ///<summary>
        ///Posts the page's form as it stands, with the event target and the changed fields (a null value leaves a field out).
        ///</summary>
        public string PostBack(string strTarget, string strArgument, params string[] fieldValues)
        {
            // The form is read from Html, so Html must hold the page last served.
            Dictionary<string, string> form = Form();
            form["__EVENTTARGET"] = strTarget;
            form["__EVENTARGUMENT"] = strArgument;
            // fieldValues come in name/value pairs; an odd count throws on the last name.
            for (int i = 0; i < fieldValues.Length; i += 2)
            {
                // Removing first lets a null value drop the field entirely.
                form.Remove(fieldValues[i]);
                if (fieldValues[i + 1] != null) form[fieldValues[i]] = fieldValues[i + 1];
            }
            return Read(client.PostAsync(Page, new FormUrlEncodedContent(form)).Result);
        }

        public string Click(string strButton, params string[] fieldValues)
        {
            // The clicked button goes last as name=x with no event target, so it overrides any
            // field of the same name.
            return PostBack("", "", fieldValues.Concat(new[] { strButton, "x" }).ToArray());
        }

        ///<summary>
        ///The form's fields as the browser would send them.
        ///</summary>
        public Dictionary<string, string> Form()
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(Html, "<input [^>]*>"))
            {
                string type = Attr(input.Value, "type"), name = Attr(input.Value, "name");
                bool choice = type == "checkbox" || type == "radio";
                // As a browser does, only checked boxes and radios are sent, "on" when they have
                // no value; buttons are left out.
                if (name != null && (type == "hidden" || type == "text" || (choice && input.Value.Contains("checked"))))
                    form[name] = Attr(input.Value, "value") ?? (choice ? "on" : "");
            }
            foreach (Match select in Regex.Matches(Html, "<select [^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                Match option = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
                // A list with no selected option sends its first option.
                if (!option.Success) option = Regex.Match(select.Groups[2].Value, "<option value=\"([^\"]*)\"");
                form[select.Groups[1].Value] = HttpUtility.HtmlDecode(option.Groups[1].Value);
            }
            return form;
        }

        ///<summary>
        ///The grid's rows, each its "seq$type" name.
        ///</summary>
        public List<string> Rows()
        {
            return Regex.Matches(Html, "<tr name=\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        ///<summary>
        ///The row of the order as HTML.
        ///</summary>
        public string Row(int intSeqNo)
        {
            // The escaped "$" after the number keeps order 12 from matching row 123.
            return Regex.Match(Html, "<tr name=\"" + intSeqNo + "\\$.*?</tr>", RegexOptions.Singleline).Value;
        }

        ///<summary>
        ///The texts of a drop-down list's options.
        ///</summary>
        public List<string> Options(string strName)
        {
            return Regex.Matches(Regex.Match(Html, "<select name=\"" + strName + "\".*?</select>", RegexOptions.Singleline).Value, "<option[^>]*>([^<]*)<")
                .Cast<Match>().Select(m => m.Groups[1].Value).ToList();
        }

        public string Value(string strName)
        {
            string value;
            // Null when the field is absent or would not be sent.
            return Form().TryGetValue(strName, out value) ? value : null;
        }

        public static string Attr(string strTag, string strName)
        {
            // The leading whitespace keeps "value" from matching the tail of another attribute
            // name.
            Match m = Regex.Match(strTag, "\\s" + strName + "=\"([^\"]*)\"");
            return m.Success ? HttpUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        string Read(HttpResponseMessage response)
        {
            Response = response;
            return Html = response.Content.ReadAsStringAsync().Result;
        }
    }

    ///<summary>
    ///The tests' own data: clients and orders made for each test.
    ///</summary>
    public static class Db
    {
        const string ConString = "Host=127.0.0.1;Port=5432;Database=orderbook;Username=orderbook;Password=orderbook";
        static int intClients;

        static Db()
        {
            // Registrations are deleted first, while the join to mforders can still find the TG
            // orders they belong to.
            Scalar("DELETE FROM mfsipregistration r USING mforders o WHERE o.ntransactionseqno = r.ntransactionseqno AND o.sgroupid = 'TG';"
                + " DELETE FROM mforders WHERE sgroupid = 'TG'; DELETE FROM mfusers WHERE sgroupid = 'TG'");
        }

        public static object Scalar(string strSql)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(ConString))
            {
                con.Open();
                return new NpgsqlCommand(strSql, con).ExecuteScalar();
            }
        }

        ///<summary>
        ///A new client of group TG (user id and unique id alike); strSet changes its mfusers columns.
        ///</summary>
        public static string Client(string strSet = "smfexchangeids = '1,2,3'")
        {
            // Ticks / 10000 is milliseconds, kept to 8 digits, plus a counter for clients made in
            // the same millisecond, e.g. 1234567890123 ms gives "T678901231" for the first client.
            string strId = "T" + (DateTime.Now.Ticks / 10000 % 100000000) + (++intClients);
            // strSet is applied by a separate UPDATE, so callers can pass any SET list.
            Scalar("INSERT INTO mfusers (suseruniqueid, suserid, sgroupid, susername, sbseuccmode) VALUES ('" + strId + "', '" + strId + "', 'TG', 'Test', 'MFD');"
                + " UPDATE mfusers SET " + strSet + " WHERE suseruniqueid = '" + strId + "'");
            return strId;
        }

        ///<summary>
        ///A pending BSE purchase of the client placed today at noon; strSet changes its mforders columns.
        ///</summary>
        public static int Order(string strClient, string strSet = "norderstatus = 1")
        {
            int intSeqNo = Convert.ToInt32(Scalar("INSERT INTO mforders (stransactionno, suserid, sgroupid, nexchangecode, stransactiontype, nschemecode, stransactionmode,"
                + " spurchasetype, nappamount, schannel, norderstatus, dtorderdate, screatedby) VALUES ('TN', '" + strClient + "', 'TG', 3, 'P', 102, 'D', 'F', 1000,"
                + " 'W', 1, current_date + time '12:00', '" + strClient + "') RETURNING ntransactionseqno"));
            // The sequence number from RETURNING gives "TN" + seq and exchange order number 900000
            // + seq; e.g. seq 57 becomes TN57 and 900057.
            Scalar("UPDATE mforders SET stransactionno = 'TN' || ntransactionseqno, nexchorderno = 900000 + ntransactionseqno, " + strSet + " WHERE ntransactionseqno = " + intSeqNo);
            return intSeqNo;
        }
    }

    public static class Repo
    {
        ///<summary>
        ///A file of the checkout, from its path under the repository root.
        ///</summary>
        public static string File(string strPath)
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!System.IO.File.Exists(Path.Combine(dir.FullName, "start.sh"))) dir = dir.Parent;
            return Path.Combine(dir.FullName, strPath);
        }
    }
}
