/*
 * Holds the shared plumbing of the site's pages. BasePage sends a request whose session has no
 * LoggedinUser to the login page before the page builds anything, and its helpers read that user
 * through SessionManager. DBHelper opens one Npgsql connection per call and binds values by
 * position as @p0, @p1, ...; CacheManager and ClientIdSearchUC run their queries through it on the
 * connection string named MF. ErrorLog appends pipe-separated lines to a file, and DateTextBox,
 * TimePicker and the client search control are thin wrappers over TextBox and UserControl.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Npgsql;

namespace FT
{
    ///<summary>
    ///Base class of the site's pages: the signed-in user's state and the common page helpers.
    ///</summary>
    public class BasePage : Page
    {
        /// <summary>
        /// App-relative path: ASP.NET resolves the leading ~ against the application root. The
        /// trailing slash lets callers append a file name directly.
        /// </summary>
        public string IMAGESFolder
        {
            get { return "~/Images/"; }
        }

        ///<summary>
        ///An inactive client (status 9) may look at the book but not act on it.
        ///</summary>
        public bool IsInactiveUser
        {
            // Reads the session user with no null check, so it relies on OnPreInit having already
            // sent a request without a user to the login page.
            get { return SessionManager.GetLoggedinUser.ClientStatus == LoggedinUser.INACTIVE_STATUS; }
        }

        /// <summary>
        /// PreInit comes before the page's controls are built. A request with no LoggedinUser in
        /// the session is therefore redirected before any page of the site creates controls or runs
        /// its handlers. This includes a session value of another type, since the lookup uses as.
        /// </summary>
        protected override void OnPreInit(EventArgs e)
        {
            if (SessionManager.GetLoggedinUser == null)
            {
                Response.Redirect(ConfigurationManager.AppSettings["LOGIN_PAGE_URL"]);
            }
            // Runs after the login check, so PreInit handlers of derived pages see a signed-in
            // user.
            base.OnPreInit(e);
        }

        public static void ShowCustomizedErrorMessage(string strMessage, Page page, Type type)
        {
            // JavaScriptStringEncode escapes quotes, backslashes and line breaks so the message
            // fits inside the single-quoted alert literal. The final true makes ASP.NET wrap the
            // code in script tags.
            ScriptManager.RegisterStartupScript(page, type, "CustomizedErrorMessage", "alert('" + HttpUtility.JavaScriptStringEncode(strMessage) + "');", true);
        }
    }

    public class UserInfo
    {
        public string MFConString { get; set; }
    }

    ///<summary>
    ///The signed-in user kept in the session.
    ///</summary>
    public class LoggedinUser
    {
        /// <summary>
        /// The ClientStatus value that BasePage.IsInactiveUser tests for.
        /// </summary>
        public const int INACTIVE_STATUS = 9;
        public string UserId { get; set; }
        public string GroupId { get; set; }
        /// <summary>
        /// ACLManager.IsACLAllowed uses this as the key to find the user's features in mfuseracl.
        /// </summary>
        public string UserUniqueId { get; set; }
        public string UserMFExchangeId { get; set; }
        public string XPlazaGroupId { get; set; }
        public bool IsAdminUser { get; set; }
        public int ClientStatus { get; set; }
        public UserInfo UserInfo { get; set; }
    }

    public static class SessionManager
    {
        /// <summary>
        /// Session key of the LoggedinUser object. Whatever signs the user in must store it under
        /// this same key, or GetLoggedinUser and BasePage's redirect check will not see it.
        /// </summary>
        public const string LOGGEDIN_USER = "LoggedinUser";

        public static LoggedinUser GetLoggedinUser
        {
            // The as cast means a missing entry and a value of another type both give null rather
            // than throwing. It reads HttpContext.Current, so it works only while a request with
            // session state is being served.
            get { return HttpContext.Current.Session[LOGGEDIN_USER] as LoggedinUser; }
        }
    }

    ///<summary>
    ///Master tables read once from the database and kept in the application cache.
    ///</summary>
    public static class CacheManager
    {
        /// <summary>
        /// Cache-aside lookup: the first caller for a key loads the table and stores it. Later
        /// callers get the same DataTable object from the cache, so a change made by one caller is
        /// seen by all.
        /// </summary>
        public static DataTable GetMFMasterFromCache(int intMasterTable, string strCacheKey)
        {
            DataTable dtMaster = HttpRuntime.Cache[strCacheKey] as DataTable;
            if (dtMaster == null)
            {
                // The int is cast to MasterTable and the member's name becomes the table name; for
                // example, 2 gives MFExchangeMaster. A number with no member turns into its digits
                // as text, and the query then fails.
                string strTable = ((FT.GenericBL.MasterEnums.MasterTable)intMasterTable).ToString();
                // ORDER BY 1 sorts by the table's first column.
                dtMaster = DBHelper.Fill(DBHelper.MFConString, "SELECT * FROM " + strTable + " ORDER BY 1").Tables[0];
                // Two requests that miss at the same time both query the database, and the later
                // Insert replaces the earlier entry.
                HttpRuntime.Cache.Insert(strCacheKey, dtMaster);
            }
            return dtMaster;
        }
    }

    ///<summary>
    ///Runs SQL on the MF database; the values are passed as @p0, @p1, ...
    ///</summary>
    public static class DBHelper
    {
        public static string MFConString
        {
            // Read from configuration on every call. A missing MF entry makes the indexer return
            // null, so this throws NullReferenceException.
            get { return ConfigurationManager.ConnectionStrings["MF"].ConnectionString; }
        }

        /// <summary>
        /// Returns one DataTable per result set. A command holding several SELECTs separated by
        /// semicolons gives Tables[0], Tables[1], ... in order, and GetOrderBook and
        /// GetTransactionDetails rely on this.
        /// </summary>
        public static DataSet Fill(string strConnectionString, string strSql, params object[] values)
        {
            DataSet ds = new DataSet();
            using (NpgsqlConnection con = new NpgsqlConnection(strConnectionString))
            {
                // The connection is not opened here: the data adapter opens a closed connection
                // for the fill and closes it again, and the using block disposes of it.
                new NpgsqlDataAdapter(CreateCommand(con, strSql, values)).Fill(ds);
            }
            return ds;
        }

        public static int Execute(string strConnectionString, string strSql, params object[] values)
        {
            using (NpgsqlConnection con = new NpgsqlConnection(strConnectionString))
            {
                // ExecuteNonQuery needs an open connection, unlike the adapter in Fill.
                con.Open();
                // Returns the affected row count, which CancelOrRejectTransaction compares with
                // zero.
                return CreateCommand(con, strSql, values).ExecuteNonQuery();
            }
        }

        private static NpgsqlCommand CreateCommand(NpgsqlConnection con, string strSql, object[] values)
        {
            NpgsqlCommand cmd = new NpgsqlCommand(strSql, con);
            for (int i = 0; i < values.Length; i++)
            {
                // Binding is by position: values[0] becomes p0 (written @p0 in the SQL), values[1]
                // becomes p1, and so on, so the argument order must match the numbers in the SQL.
                // A null becomes DBNull.Value, which ADO.NET needs for SQL NULL. A number repeated
                // in the SQL reuses the same value, as in ValidateClientId.
                cmd.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
            }
            return cmd;
        }
    }

    public static class ErrorLog
    {
        public static void WriteLog(string strPage, string strMethod, bool bStackTrace, Exception ex)
        {
            // With bStackTrace the entry holds ex.ToString(), which includes the exception type,
            // the message, the stack trace and any inner exceptions; without it, only the message.
            WriteLog(strPage, strMethod, bStackTrace ? ex.ToString() : ex.Message);
        }

        ///<summary>
        ///Appends one entry to the error log file (setting ERROR_LOG_FILE).
        ///</summary>
        public static void WriteLog(string strPage, string strMethod, string strMessage)
        {
            // MapPath turns the configured virtual path into a file path, which needs a current
            // request.
            string strFile = HttpContext.Current.Server.MapPath(ConfigurationManager.AppSettings["ERROR_LOG_FILE"]);
            // Creates the log folder when it is missing; CreateDirectory does nothing if it
            // already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(strFile));
            // Each entry is the server's local time, page, method and message joined by " | ". A
            // message with line breaks, such as a stack trace, spans several lines.
            File.AppendAllText(strFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " | " + strPage + " | " + strMethod + " | " + strMessage + Environment.NewLine);
        }
    }

    ///<summary>
    ///Date text box (dd-MM-yyyy); TodayDate "Y" puts today's date in it.
    ///</summary>
    public class DateTextBox : TextBox
    {
        public string TodayDate
        {
            // Kept in ViewState so the setting survives postbacks. A value that was never set is
            // null, and Convert.ToString turns it into an empty string.
            get { return Convert.ToString(ViewState["TodayDate"]); }
            set
            {
                ViewState["TodayDate"] = value;
                // Only the exact text "Y" fills the box, using the server's local date, and only
                // at the moment the property is set. Any other value leaves Text as it was.
                if (value == "Y")
                {
                    Text = DateTime.Now.ToString("dd-MM-yyyy");
                }
            }
        }
    }

    ///<summary>
    ///Time box (HH:mm:ss).
    ///</summary>
    public class TimePicker : TextBox
    {
        public string Value
        {
            // A plain alias of Text; nothing checks the HH:mm:ss format.
            get { return Text; }
            set { Text = value; }
        }
    }

    ///<summary>
    ///Back-office search of a client by client id and group id.
    ///</summary>
    public class ClientIdSearchUC : UserControl
    {
        /// <summary>
        /// ASP.NET fills these from the control's markup, so the field names must match the control
        /// ids there.
        /// </summary>
        protected TextBox txtClientId;
        protected DropDownList ddlGroupId;

        public Control GroupIdControl
        {
            get { return ddlGroupId; }
        }

        public string ClientId
        {
            get { return txtClientId.Text; }
        }

        public string GroupId
        {
            get { return ddlGroupId.SelectedValue; }
        }

        public void BindGroupId()
        {
            // Lists the group id of every non-admin user once, sorted.
            ddlGroupId.DataSource = DBHelper.Fill(DBHelper.MFConString, "SELECT DISTINCT sgroupid FROM mfusers WHERE NOT bisadmin ORDER BY 1").Tables[0];
            ddlGroupId.DataTextField = "sgroupid";
            ddlGroupId.DataValueField = "sgroupid";
            ddlGroupId.DataBind();
            // The "All" item is inserted after DataBind because DataBind rebuilds the item list
            // unless AppendDataBoundItems is set. Its empty value is what GroupId returns when no
            // group is chosen, and ValidateClientId treats that as any group.
            ddlGroupId.Items.Insert(0, new ListItem("All", ""));
        }

        ///<summary>
        ///Whether the client exists (in the group, when one is chosen).
        ///</summary>
        public bool ValidateClientId(string strClientId, string strGroupId)
        {
            // @p1 is bound once but used twice. An empty group id makes the first test true, so
            // ("C1", "") matches C1 in any group, while ("C1", "G2") matches only in G2. Rows with
            // bisadmin set never match.
            return DBHelper.Fill(DBHelper.MFConString, "SELECT 1 FROM mfusers WHERE NOT bisadmin AND suserid = @p0 AND (@p1 = '' OR sgroupid = @p1)", strClientId, strGroupId).Tables[0].Rows.Count > 0;
        }

        public void ClearFields()
        {
            txtClientId.Text = string.Empty;
            // After ClearSelection no item is selected, so the list shows its first item, "All",
            // once BindGroupId has run.
            ddlGroupId.ClearSelection();
        }
    }
}
