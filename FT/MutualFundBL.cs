/*
 * Builds the mutual fund order book and order actions on top of DBHelper. MFManager turns the
 * page's filters into parameterised SQL and runs each query through Respond, so a database error
 * comes back as a message in a GenericResponse instead of an exception. MFCommonMethods converts
 * dates and maps stored codes to display text. TransactionDetails loads one order in its
 * constructor, and its cancel methods then use the fields read there. CancelOnlineTransaction
 * first asks BSE StAR MF over HTTP when the order is still NEW.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using FT.GenericBL;

namespace FT.MutualFundBL
{
    public static class MFConfigManager
    {
        public static string MF_SEBI_COLOR_CODE { get { return ConfigurationManager.AppSettings["MF_SEBI_COLOR_CODE"]; } }
        public static string MF_ORDERBOOK_DEFAULT_DAY_RANGE { get { return ConfigurationManager.AppSettings["MF_ORDERBOOK_DEFAULT_DAY_RANGE"]; } }
        public static string MF_ORDERBOOK_DEFAULT_FROMTIME_RANGE { get { return ConfigurationManager.AppSettings["MF_ORDERBOOK_DEFAULT_FROMTIME_RANGE"]; } }
        public static string MF_ORDERBOOK_DEFAULT_TOTIME_RANGE { get { return ConfigurationManager.AppSettings["MF_ORDERBOOK_DEFAULT_TOTIME_RANGE"]; } }
        public static string MF_OEPANEL_CHOICE { get { return ConfigurationManager.AppSettings["MF_OEPANEL_CHOICE"]; } }
        /// <summary>
        /// Convert.ToInt32 gives 0 for a missing key and throws FormatException for non-numeric
        /// text.
        /// </summary>
        public static int MF_ORDERBOOK_PAGESIZE { get { return Convert.ToInt32(ConfigurationManager.AppSettings["MF_ORDERBOOK_PAGESIZE"]); } }
        public static string MF_BSE_STARMF_ONLINE_MODE { get { return ConfigurationManager.AppSettings["MF_BSE_STARMF_ONLINE_MODE"]; } }
        public static string MF_BSE_STARMF_URL { get { return ConfigurationManager.AppSettings["MF_BSE_STARMF_URL"]; } }
        /// <summary>
        /// A missing key gives false; text other than true or false throws FormatException.
        /// </summary>
        public static bool IS_RTA_PAYMENT_MODE_DIRECT_TRANSFER { get { return Convert.ToBoolean(ConfigurationManager.AppSettings["IS_RTA_PAYMENT_MODE_DIRECT_TRANSFER"]); } }
    }

    public static class MFManager
    {
        /// <summary>
        /// One column's display settings, matching the fields of Tables[2] from GetOrderBook:
        /// display name, CSS classes, width and tooltip.
        /// </summary>
        public class ColumnTemplate
        {
            public string DisplayName { get; set; }
            public string DataCSSClass { get; set; }
            public string HeaderCSSClass { get; set; }
            public string FooterCSSClass { get; set; }
            public int ColumnWidth { get; set; }
            public string ToolTipText { get; set; }
        }

        ///<summary>
        ///The exchanges the user may trade on: all for a back-office user, else those of strExchangeIds ("1,3").
        ///</summary>
        public static DataTable GetAllowedExchange(DataTable dtExchanges, string strExchangeIds, bool bIsAdminUser)
        {
            // Clone copies the columns but no rows, and ImportRow copies a row's values into that
            // schema, so dtExchanges is left unchanged.
            DataTable dtAllowed = dtExchanges.Clone();
            // Ids are compared as trimmed text: "1, 3" gives "1" and "3", which keeps the
            // exchanges whose nExchangeCode prints as 1 or 3. For an admin every row is kept, but
            // the list is still split, so a null list throws.
            string[] strIds = strExchangeIds.Split(',').Select(s => s.Trim()).ToArray();
            foreach (DataRow dr in dtExchanges.Rows)
            {
                if (bIsAdminUser || strIds.Contains(dr["nExchangeCode"].ToString()))
                {
                    dtAllowed.ImportRow(dr);
                }
            }
            return dtAllowed;
        }

        ///<summary>
        ///The transaction mode means something only on an exchange other than XIP.
        ///</summary>
        public static bool IsExchangeModeAllowed(DataTable dtExchanges)
        {
            // True when at least one exchange other than XIP (code 1) is present. An empty table
            // gives false.
            return dtExchanges.Rows.Cast<DataRow>().Any(dr => Convert.ToInt32(dr["nExchangeCode"]) != (int)MasterEnums.MFExchange.XIP);
        }

        ///<summary>
        ///Tables[0]: the AMCs that have schemes on the exchange (0: all exchanges).
        ///</summary>
        public static GenericResponse GetMastersList(string strConnectionString, string strXPlazaGroupId, int intExchangeCode)
        {
            // One parameter means both "no filter" and "this exchange": 0 makes @p0 = 0 true for
            // every scheme, while 2 keeps only NSE schemes. DISTINCT lists each AMC once, however
            // many schemes it has.
            return Respond(() => DBHelper.Fill(strConnectionString, "SELECT DISTINCT a.samcname, a.samccode FROM mfamc a JOIN mfschemes s ON s.samccode = a.samccode WHERE @p0 = 0 OR s.nexchangecode = @p0 ORDER BY 1", intExchangeCode));
        }

        ///<summary>
        ///The order statuses shown in the given module ("OB": order book).
        ///</summary>
        public static DataTable GetOrderStatusList(DataTable dtOrderStatus, string strModule)
        {
            DataTable dtList = dtOrderStatus.Clone();
            // Keeps the rows whose sShowIn text contains strModule anywhere, using a DataTable
            // LIKE filter; for example, "OB" matches a row holding "OB,OE".
            foreach (DataRow dr in dtOrderStatus.Select("sShowIn LIKE '%" + strModule + "%'"))
            {
                dtList.ImportRow(dr);
            }
            return dtList;
        }

        ///<summary>
        ///Tables[0]: the orders, one column per column id; Tables[1]: the column ids in order; Tables[2]: the columns shown.
        ///strSchemeName comes with its apostrophes doubled (MFCommonMethods.ReplaceApostrophe).
        ///</summary>
        public static GenericResponse GetOrderBook(string strClientId, string strGroupId, int intExchangeCode, string strTransactionType, string strAMCCode, string strTransactionMode,
            int intOrderStatus, string strFromDate, string strToDate, string strSchemeName, int intNFO, string strGroupIdSearch, string strConnectionString, bool bDefaultClient,
            string strTransactionNo, string strSubBrokerId, int intSubBroker, int intOrderSource, string strSubBrokerCode, int intColorCodeId, string strSubTransactionType, string strOrderView)
        {
            return Respond(() =>
            {
                List<string> lstColumns = new List<string>();
                foreach (DataRow dr in DBHelper.Fill(strConnectionString, "SELECT ncolid, sexpression FROM mfcolumnconfig ORDER BY norder").Tables[0].Rows)
                {
                    // Each configured expression is aliased to its column id in double quotes, so
                    // Tables[0] has columns named "30", "31", ... in norder order, the same ids as
                    // Tables[1]. The expressions go into the SQL as stored and may use the FROM
                    // clause aliases o, s, a, e, st, u and c.
                    lstColumns.Add(dr["sexpression"] + " AS \"" + dr["ncolid"] + "\"");
                }
                // These two fixed-id columns give each row the client's status and modify flag
                // from mfusers, after all configured columns.
                lstColumns.Add("u.nclientstatus AS \"" + (int)MasterEnums.ColId.Client_Status + "\"");
                lstColumns.Add("u.smodifyallowed AS \"" + (int)MasterEnums.ColId.Client_Not_Allowed_to_Modify + "\"");

                // The date range always takes @p0 and @p1, so filters start at @p2. The dates are
                // parsed with the invariant culture, which reads the yyyy-MM-dd text that
                // ConvertToNormalDate produces. BETWEEN includes both ends.
                List<object> lstValues = new List<object> { DateTime.Parse(strFromDate, CultureInfo.InvariantCulture), DateTime.Parse(strToDate, CultureInfo.InvariantCulture) };
                StringBuilder sbWhere = new StringBuilder("o.dtorderdate BETWEEN @p0 AND @p1");
                Action<bool, string, object> AddFilter = (bApply, strCondition, objValue) =>
                {
                    if (bApply)
                    {
                        // The bare "@p" is numbered from the count of values bound so far, so
                        // numbering follows call order. With the two dates bound, the first
                        // applied filter gets @p2 and the next @p3. A filter that is skipped binds
                        // nothing and leaves no gap. Each condition must hold exactly one bare
                        // "@p", since Replace rewrites every one.
                        sbWhere.Append(" AND ").Append(strCondition.Replace("@p", "@p" + lstValues.Count));
                        lstValues.Add(objValue);
                    }
                };
                // With bDefaultClient set the book covers every client, still narrowed by the
                // group filter below when one is given.
                AddFilter(!bDefaultClient, "o.suserid = @p", strClientId);
                AddFilter(strGroupIdSearch.Length > 0, "o.sgroupid = @p", strGroupIdSearch);
                AddFilter(intExchangeCode != 0, "o.nexchangecode = @p", intExchangeCode);
                // Values that add no filter: "A" for transaction type and mode, "0" for AMC and
                // sub-type (an empty sub-type as well), and 0 for exchange, status and colour
                // code.
                AddFilter(strTransactionType != "A", "o.stransactiontype = @p", strTransactionType);
                AddFilter(strSubTransactionType.Length > 0 && strSubTransactionType != "0", "o.ssubtransactiontype = @p", strSubTransactionType);
                AddFilter(strAMCCode != "0", "s.samccode = @p", strAMCCode);
                AddFilter(strTransactionMode != "A", "o.stransactionmode = @p", strTransactionMode);
                AddFilter(intOrderStatus != 0, "o.norderstatus = @p", intOrderStatus);
                // Only intNFO 1 filters, keeping schemes with bnfo true; any other value shows
                // both kinds.
                AddFilter(intNFO == 1, "s.bnfo = @p", true);
                AddFilter(strTransactionNo.Length > 0, "o.stransactionno = @p", strTransactionNo);
                // intSubBroker 1 keeps clients with no sub-broker id (null or empty). intSubBroker
                // 2 keeps clients that have one, optionally narrowed by id and code. upper() is
                // applied only to the column, so the given id and code match only in upper case.
                // Other values add no sub-broker filter.
                AddFilter(intSubBroker == 1, "coalesce(u.ssubbrokerid, '') = @p", "");
                AddFilter(intSubBroker == 2, "coalesce(u.ssubbrokerid, '') <> @p", "");
                AddFilter(intSubBroker == 2 && strSubBrokerId.Length > 0, "upper(u.ssubbrokerid) = @p", strSubBrokerId);
                AddFilter(intSubBroker == 2 && strSubBrokerCode.Length > 0, "upper(u.ssubbrokercode) = @p", strSubBrokerCode);
                AddFilter(intColorCodeId != 0, "s.ncolorcodeid = @p", intColorCodeId);
                if (strSchemeName.Length > 0)
                {
                    // The name goes into the SQL text inside quotes rather than as a parameter,
                    // which is why callers pass it with apostrophes doubled. ILIKE ignores case,
                    // and the % on each side matches the name anywhere.
                    sbWhere.Append(" AND s.sschemename ILIKE '%" + strSchemeName + "%'");
                }

                // One round trip returns three tables: the filtered orders, newest transaction
                // sequence first; every configured column id in order; and the display settings of
                // the columns with bshow set. The inner joins drop an order whose scheme, AMC,
                // exchange, status or user row is missing. The colour join is a LEFT JOIN, so
                // schemes without a colour code stay.
                return DBHelper.Fill(strConnectionString, "SELECT " + string.Join(", ", lstColumns)
                    + " FROM mforders o JOIN mfschemes s ON s.nschemecode = o.nschemecode JOIN mfamc a ON a.samccode = s.samccode"
                    + " JOIN mfexchangemaster e ON e.nexchangecode = o.nexchangecode JOIN mforderstatusmaster st ON st.serrorcode = o.norderstatus"
                    + " JOIN mfusers u ON u.suserid = o.suserid AND u.sgroupid = o.sgroupid LEFT JOIN mfcolorcode c ON c.ncolorcodeid = s.ncolorcodeid"
                    + " WHERE " + sbWhere + " ORDER BY o.ntransactionseqno DESC;"
                    + " SELECT ncolid FROM mfcolumnconfig ORDER BY norder;"
                    + " SELECT ncolid, sdisplayname, sdatacssclass, sheadercssclass, sfootercssclass, nwidth, stooltiptext FROM mfcolumnconfig WHERE bshow ORDER BY norder",
                    lstValues.ToArray());
            });
        }

        ///<summary>
        ///Tables[0]: the order; Tables[1]: its SIP/SWP/STP registration.
        ///</summary>
        public static GenericResponse GetTransactionDetails(string strTransactionSeqNo, string strTransactionType, string strConnectionString)
        {
            // Both statements share @p0. Convert.ToInt32 runs inside the lambda, so non-numeric
            // text throws there and Respond turns it into a message. Tables[1] is empty for an
            // order with no registration row. The in-scheme comes from a LEFT JOIN, so a
            // registration without ninschemecode still returns.
            return Respond(() => DBHelper.Fill(strConnectionString,
                "SELECT o.norderstatus, o.nconfprice, o.nconfunits, o.nconfamount, o.dtvaluedate, o.suserid, o.sgroupid, o.nschemecode, s.sschemename,"
                + " o.nappamount, o.nappunits, o.nexchorderno, o.nexchangecode, o.spurchasetype, o.stransactionmode, o.sremarks, o.scloseaccount, s.soptionname,"
                + " o.smandateid AS \"Manedate Id\", o.ssubtransactiontype AS \"Sub Transaction Type\""
                + " FROM mforders o JOIN mfschemes s ON s.nschemecode = o.nschemecode WHERE o.ntransactionseqno = @p0;"
                + " SELECT r.ntotalamount, r.ninstallmentamount, r.sfrequency, to_char(r.dtstartdate, 'DD-Mon-YYYY') AS startdate, r.ntotaldues, r.nremainingdues,"
                + " r.dtnexttransactiondate, r.ssipregno, r.soption, o.nschemecode, s.sschemename AS sstpoutschemename, s.soptionname AS soutoptionname,"
                + " r.ninschemecode, i.sschemename AS sstpinschemename, i.soptionname AS sinoptionname"
                + " FROM mfsipregistration r JOIN mforders o ON o.ntransactionseqno = r.ntransactionseqno JOIN mfschemes s ON s.nschemecode = o.nschemecode"
                + " LEFT JOIN mfschemes i ON i.nschemecode = r.ninschemecode WHERE r.ntransactionseqno = @p0",
                Convert.ToInt32(strTransactionSeqNo)));
        }

        private static GenericResponse Respond(Func<DataSet> fnQuery)
        {
            // ResponseStatus becomes true only if the query returns without throwing. Any
            // exception adds its message to Messages and leaves ResponseDataset null, so callers
            // check ResponseStatus before reading the data.
            GenericResponse response = new GenericResponse();
            try
            {
                response.ResponseDataset = fnQuery();
                response.ResponseStatus = true;
            }
            catch (Exception ex)
            {
                response.Messages.Add(ex.Message);
            }
            return response;
        }
    }

    public static class MFCommonMethods
    {
        ///<summary>
        ///The business date.
        ///</summary>
        public static DateTime GetDate()
        {
            // The server's local date at midnight.
            return DateTime.Today;
        }

        ///<summary>
        ///"dd-MM-yyyy" to "yyyy-MM-dd".
        ///</summary>
        public static string ConvertToNormalDate(string strDate)
        {
            // The text is trimmed, then must match the exact pattern: two-digit day and month and
            // a four-digit year, separated by hyphens. A single-digit day or a slash-separated
            // date throws FormatException.
            return DateTime.ParseExact(strDate.Trim(), "dd-MM-yyyy", CultureInfo.InvariantCulture).ToString("yyyy-MM-dd");
        }

        public static string ReplaceApostrophe(string strText)
        {
            // Doubling makes a single quote literal inside an SQL string, e.g. it's becomes it''s.
            return strText.Replace("'", "''");
        }

        public static string ConvertToShortAMCName(string strAMCName)
        {
            // Replaces every occurrence, case-sensitive: "ABC Mutual Fund" gives "ABC MF".
            return strAMCName.Replace(" Mutual Fund", " MF");
        }

        ///<summary>
        ///An NSDL account is the DP id followed by the client id; a CDSL one is the beneficiary id.
        ///</summary>
        public static string CombineNSDLBeneficiaryId(string strNSDLDPId, string strNSDLClientId, string strBeneficiaryId)
        {
            // Uses the DP id and client id together when the DP id is present (not blank and not
            // the text "&nbsp;"). For example, "AB12" and "345" give "AB12345"; otherwise the
            // beneficiary id is returned as it is.
            return IsEmpty(strNSDLDPId) ? strBeneficiaryId : strNSDLDPId + strNSDLClientId;
        }

        public static string GetTransactionTypeText(string strCode)
        {
            // "SI" gives "Switch In", and an unlisted "X" gives "X".
            return GetText(strCode, "P=Purchase;R=Redemption;SIP=SIP;SWP=SWP;STP=STP;SI=Switch In;SO=Switch Out;TI=Transfer In;TO=Transfer Out");
        }

        public static string GetPurchaseTypeText(string strCode)
        {
            return GetText(strCode, "F=Fresh;A=Additional");
        }

        public static string GetAllocationModeText(string strCode)
        {
            return GetText(strCode, "D=Demat;P=Web;E=Physical");
        }

        public static string GetChannel(string strCode)
        {
            return GetText(strCode, "W=Web;M=Mobile;B=Back Office;E=Exchange");
        }

        public static string GetFrequencyText(string strCode)
        {
            return GetText(strCode, "D=Daily;W=Weekly;F=Fortnightly;M=Monthly;Q=Quarterly");
        }

        public static string GetSchemeOptionText(string strCode)
        {
            return GetText(strCode, "G=Growth;P=Dividend Payout;R=Dividend Reinvestment");
        }

        private static bool IsEmpty(string strText)
        {
            // Treats the HTML non-breaking-space entity text like null or whitespace.
            return string.IsNullOrWhiteSpace(strText) || strText == "&nbsp;";
        }

        ///<summary>
        ///The text of a code in "code=text;..."; an unknown code is shown as it is.
        ///</summary>
        private static string GetText(string strCode, string strCodeTexts)
        {
            // The list is split again on every call. The first pair whose code equals strCode
            // exactly (case-sensitive) wins, so "si" is not found. A null code matches no pair, so
            // null is returned.
            foreach (string strPair in strCodeTexts.Split(';'))
            {
                string[] strParts = strPair.Split('=');
                if (strParts[0] == strCode)
                {
                    // strParts[1] exists because every pair in the callers' lists contains "=".
                    return strParts[1];
                }
            }
            return strCode;
        }
    }

    ///<summary>
    ///One order, read for cancellation.
    ///</summary>
    public class TransactionDetails
    {
        private readonly string strOrderNumber;
        private readonly string strExchOrderNo;
        private readonly string strClientCode;
        /// <summary>
        /// These keep their defaults (null and 0) when no order is found, and 0 is not NEW.
        /// </summary>
        private readonly int intOrderStatus;

        /// <summary>
        /// False when no order matches both the sequence number and the type. The cancel methods
        /// run whatever its value, so callers check it first.
        /// </summary>
        public bool IsDetailsRetrieved { get; private set; }
        public int ExchangeCode { get; private set; }
        public string BSEUCCMode { get; private set; }

        public TransactionDetails(string strOrderNumber, string strOrderType, string strConnectionString)
        {
            this.strOrderNumber = strOrderNumber;
            // A non-numeric order number makes Convert.ToInt32 throw FormatException from the
            // constructor. The join to mfusers supplies the client's BSE UCC mode.
            DataTable dtOrder = DBHelper.Fill(strConnectionString, "SELECT o.nexchangecode, o.nexchorderno, o.suserid, o.norderstatus, u.sbseuccmode FROM mforders o"
                + " JOIN mfusers u ON u.suserid = o.suserid AND u.sgroupid = o.sgroupid WHERE o.ntransactionseqno = @p0 AND o.stransactiontype = @p1",
                Convert.ToInt32(strOrderNumber), strOrderType).Tables[0];
            // Only the first row is read.
            IsDetailsRetrieved = dtOrder.Rows.Count > 0;
            if (IsDetailsRetrieved)
            {
                ExchangeCode = Convert.ToInt32(dtOrder.Rows[0]["nexchangecode"]);
                strExchOrderNo = Convert.ToString(dtOrder.Rows[0]["nexchorderno"]);
                strClientCode = Convert.ToString(dtOrder.Rows[0]["suserid"]);
                intOrderStatus = Convert.ToInt32(dtOrder.Rows[0]["norderstatus"]);
                BSEUCCMode = Convert.ToString(dtOrder.Rows[0]["sbseuccmode"]);
            }
        }

        ///<summary>
        ///Sets the order's status (cancelled or rejected) and who changed it; with bOnlyPending, only an order still pending.
        ///</summary>
        public GenericResponse CancelOrRejectTransaction(int intStatus, string strUserName, string strRemarks, string strConnectionString, string strXPlazaStatus,
            string strRejectReason, string strBSEUCCMode, bool bOnlyPending)
        {
            GenericResponse response = new GenericResponse();
            string strAction = intStatus == (int)MasterEnums.MFOrderStatus.CANCELLATION ? "cancelled" : "rejected";
            // nullif turns an empty remark or reason into NULL, so coalesce keeps the stored text,
            // and only non-empty values overwrite. When bOnlyPending (@p5) is true, the row
            // changes only while norderstatus is still NEW. A repeat cancel then updates no row
            // and reports that the order can no longer be changed. When it is false, any status is
            // overwritten.
            response.ResponseStatus = DBHelper.Execute(strConnectionString, "UPDATE mforders SET norderstatus = @p0, smodifiedby = @p1, dtmodifieddate = now(),"
                + " sremarks = coalesce(nullif(@p2, ''), sremarks), srejectreason = coalesce(nullif(@p3, ''), srejectreason)"
                + " WHERE ntransactionseqno = @p4 AND (NOT @p5 OR norderstatus = @p6)",
                intStatus, strUserName, strRemarks, strRejectReason, Convert.ToInt32(strOrderNumber), bOnlyPending, (int)MasterEnums.OrderBookStatus.NEW) > 0;
            // Success is decided by the update count alone, and one message is added either way.
            response.Messages.Add(response.ResponseStatus ? "Order " + strOrderNumber + " " + strAction + "."
                : "Order " + strOrderNumber + " can no longer be " + strAction + ".");
            return response;
        }

        ///<summary>
        ///Cancels the order at BSE StAR MF (setting MF_BSE_STARMF_URL) first; only an accepted cancel changes the order.
        ///</summary>
        public GenericResponse CancelOnlineTransaction(int intStatus, string strUserName, string strRemarks, string strConnectionString, string strXPlazaStatus,
            string strRejectReason, string strBSEUCCMode)
        {
            // An order not loaded as NEW goes straight to the database update. Because that update
            // needs NEW, it changes nothing unless the stored status has become NEW since the
            // constructor read it.
            if (intOrderStatus != (int)MasterEnums.OrderBookStatus.NEW)
            {
                return CancelOrRejectTransaction(intStatus, strUserName, strRemarks, strConnectionString, strXPlazaStatus, strRejectReason, strBSEUCCMode, true);
            }

            string strReply;
            using (WebClient client = new WebClient())
            {
                // Posts OrderNo, ClientCode and UCCMode as form fields to the configured URL and
                // reads the reply as UTF-8. The UCC mode comes from the argument, not from
                // BSEUCCMode. A network failure or an HTTP error status throws WebException out of
                // this method.
                strReply = Encoding.UTF8.GetString(client.UploadValues(MFConfigManager.MF_BSE_STARMF_URL, new NameValueCollection
                    { { "OrderNo", strExchOrderNo }, { "ClientCode", strClientCode }, { "UCCMode", strBSEUCCMode } }));
            }

            string[] strReplyParts = strReply.Split('|');
            // The reply is split at "|" with the status first. Only an exact, case-sensitive
            // "SUCCESS" leads to the update, which again touches only a still-NEW order.
            if (strReplyParts[0] == "SUCCESS")
            {
                return CancelOrRejectTransaction(intStatus, strUserName, strRemarks, strConnectionString, strXPlazaStatus, strRejectReason, strBSEUCCMode, true);
            }

            GenericResponse response = new GenericResponse();
            // Any other reply returns its last "|" field as the message: "FAILED|Order already
            // processed" gives "Order already processed". A reply with no "|" is returned whole,
            // and ResponseStatus stays false.
            response.Messages.Add(strReplyParts[strReplyParts.Length - 1]);
            return response;
        }
    }
}
