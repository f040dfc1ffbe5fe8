// Sign-in stand-in: the broker's sign-in service is not part of this project and is not rebuilt.
// SignIn.axd?user=<suseruniqueid> puts that user of the mfusers table into the session, and does nothing else.
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using FT;

namespace Stubs
{
    public class SignIn : IHttpHandler, IRequiresSessionState
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            DataTable dtUser = DBHelper.Fill(DBHelper.MFConString, "SELECT * FROM mfusers WHERE suseruniqueid = @p0", context.Request["user"] ?? "").Tables[0];
            if (dtUser.Rows.Count == 0)
            {
                context.Response.StatusCode = 403;
                context.Response.Write("Unknown user. Sign in with SignIn.axd?user=<user unique id>.");
                return;
            }

            DataRow dr = dtUser.Rows[0];
            context.Session[SessionManager.LOGGEDIN_USER] = new LoggedinUser
            {
                UserId = dr["suserid"].ToString(),
                GroupId = dr["sgroupid"].ToString(),
                UserUniqueId = dr["suseruniqueid"].ToString(),
                UserMFExchangeId = dr["smfexchangeids"].ToString(),
                XPlazaGroupId = dr["sxplazagroupid"].ToString(),
                IsAdminUser = Convert.ToBoolean(dr["bisadmin"]),
                ClientStatus = Convert.ToInt32(dr["nclientstatus"]),
                UserInfo = new UserInfo { MFConString = DBHelper.MFConString }
            };
            context.Response.Redirect("~/MF/frmOrderBook.aspx");
        }
    }
}
