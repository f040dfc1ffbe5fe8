/*
 * Gathers small shared services for the pages and business classes. These are typed reads of
 * appSettings keys, enum codes for master tables, order book columns, exchanges and statuses, a
 * per-user feature check, a response holder for business calls, and text lookups. Database reads
 * go through DBHelper on the MF connection string, and user reads go through SessionManager.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;

namespace FT.GenericBL
{
    public static class GenericConfigManager
    {
        ///<summary>
        ///Whether the signed-in user is a back-office user.
        ///</summary>
        public static bool IsAdminUser
        {
            // Returns false when no user is in the session, so it can be read without relying on
            // BasePage's redirect.
            get { return SessionManager.GetLoggedinUser != null && SessionManager.GetLoggedinUser.IsAdminUser; }
        }

        public static bool EXCEPTION_STACKTRACE_STATUS
        {
            // Convert.ToBoolean gives false for a missing key (null). Text other than true or
            // false, in any case, throws FormatException.
            get { return Convert.ToBoolean(ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]); }
        }
    }

    public static class AdminConfigManager
    {
        public static string GROUPID_TEXT
        {
            get { return ConfigurationManager.AppSettings["GROUPID_TEXT"]; }
        }
    }

    public static class ConfigManager
    {
        public static string XPLAZA_STATUS
        {
            get { return ConfigurationManager.AppSettings["XPLAZA_STATUS"]; }
        }
    }

    public static class MasterEnums
    {
        /// <summary>
        /// CacheManager.GetMFMasterFromCache receives these numbers and queries the table with the
        /// member's name.
        /// </summary>
        public enum MasterTable { MFCOLORCODE = 1, MFExchangeMaster = 2, MFTransactionMaster = 3, MFOrderStatusMaster = 4 }

        ///<summary>
        ///Order book column ids (mfcolumnconfig.ncolid).
        ///</summary>
        public enum ColId
        {
            /// <summary>
            /// GetOrderBook adds Client_Status and Client_Not_Allowed_to_Modify itself from
            /// mfusers, after the configured columns.
            /// </summary>
            CANCEL_BUTTON = 30, MFVIEW = 31, MFORDERMODIFY = 33, CLIENTID = 34, GROUPID = 35, CREATEDBY = 56,
            MASTER_ISIN = 61, NO_AUTOSWEEP = 62, Decision_Color_Position = 448, Client_Status = 100001, Client_Not_Allowed_to_Modify = 100002
        }

        /// <summary>
        /// IsExchangeModeAllowed compares nExchangeCode with XIP's 1.
        /// </summary>
        public enum MFExchange { XIP = 1, NSE = 2, BSE = 3 }

        /// <summary>
        /// NEW is the only status CancelOrRejectTransaction changes when bOnlyPending is set, and
        /// the only one for which CancelOnlineTransaction calls the exchange.
        /// </summary>
        public enum OrderBookStatus { NEW = 1, INPROCESS = 2, UNPROCESSED = 3 }

        public enum ValidateStatus { VALID = 4 }

        /// <summary>
        /// CancelOrRejectTransaction words CANCELLATION as "cancelled" and every other status as
        /// "rejected".
        /// </summary>
        public enum MFOrderStatus { CANCELLATION = 5, REJECTION = 6 }
    }

    public static class ACLMenuFeaturesBL
    {
        public enum ACLFeatures { ORDER_MODIFY = 1, ORDER_CANCEL = 2 }
    }

    public static class ACLManager
    {
        ///<summary>
        ///Whether the signed-in user holds the feature.
        ///</summary>
        public static bool IsACLAllowed(int intFeatureId)
        {
            // Any matching row grants the feature. It needs a signed-in user, because
            // GetLoggedinUser is dereferenced directly.
            return DBHelper.Fill(DBHelper.MFConString, "SELECT 1 FROM mfuseracl WHERE suseruniqueid = @p0 AND nfeatureid = @p1", SessionManager.GetLoggedinUser.UserUniqueId, intFeatureId).Tables[0].Rows.Count > 0;
        }
    }

    public class GenericResponse
    {
        public bool ResponseStatus { get; set; }
        public DataSet ResponseDataset { get; set; }
        public List<string> Messages { get; private set; }

        public GenericResponse()
        {
            // Messages starts empty, never null, so callers can add to it or read it at once.
            // ResponseStatus stays false until a call sets it.
            Messages = new List<string>();
        }
    }

    public static class GenericMethods
    {
        public static string GetCombinedClientIdGroupId(string strClientId, string strGroupId)
        {
            // For example, ("C1", "G2") gives "C1-G2".
            return strClientId + "-" + strGroupId;
        }
    }

    public static class MsgManager
    {
        public static string GetMsgCodeValue(string strMsgCode)
        {
            DataTable dtMessage = DBHelper.Fill(DBHelper.MFConString, "SELECT smsgvalue FROM mfmessages WHERE smsgcode = @p0", strMsgCode).Tables[0];
            // A code with no row falls back to the code itself, so a missing message shows its
            // code rather than nothing. If the code has several rows, the first one returned is
            // used.
            return dtMessage.Rows.Count > 0 ? dtMessage.Rows[0][0].ToString() : strMsgCode;
        }
    }

    public static class ResourceManager
    {
        ///<summary>
        ///The text in the user's culture; the site ships English only, so the text is its own name.
        ///</summary>
        public static string GetCultureSpecificNames(string strText)
        {
            return strText;
        }
    }
}
