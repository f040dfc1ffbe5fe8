/*
 * Serves the mutual fund order book page: it fills the filter lists, calls MFManager.GetOrderBook
 * with the filters and the user's identity, and shows the result in a GridView whose columns are
 * built at run time. The returned DataSet holds the orders in table 0, the column ids to create in
 * table 1 and the columns the user may see in table 2. GetAllowedColumnsDictionary turns table 2
 * into dcAllowedColumns, which CreateGrid, AddHideColumns and the header handling all read.
 * Binding the header stores it and tags each cell with its column id; each data row then uses
 * those ids to read, reformat and hide cells and to wire the Modify links and cancel checkboxes.
 * Orders can be cancelled in bulk, sent to an entry page for modification, opened in a detail
 * panel, or exported to Excel by binding again without paging.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.IO;
using FT;
using FT.GenericBL;
using FT.MutualFundBL;

public partial class MF_frmOrderBook : BasePage
{
    DataTable dtTempTable;
    DataTable dtOrderBookTable;
    /// <summary>
    /// Column templates keyed by the column id as text (nColId). GetAllowedColumnsDictionary fills
    /// it, CreateGrid reads widths from it, and AddHideColumns reads header text, CSS and whether a
    /// cell is shown. A column id missing here is hidden. Each request starts with an empty
    /// dictionary.
    /// </summary>
    Dictionary<string, MFManager.ColumnTemplate> dcAllowedColumns = new Dictionary<string, MFManager.ColumnTemplate>();
    /// <summary>
    /// Cell index of the Decision_Color_Position column, found while the header is bound and used
    /// for every data row after it; -1 means the header had no such column.
    /// </summary>
    int iColorCodeDescIndex = -1;
    /// <summary>
    /// These three indexes are static, so every request of this page shares them and they keep the
    /// last value AddHideColumns wrote; SetACLRestrictions reads VAL_MODIFY_INDEX to hide the
    /// Modify column.
    /// </summary>
    private static int VAL_CANCELALL_INDEX = -1;
    private static int VAL_VIEW_INDEX = -1;
    private static int VAL_MODIFY_INDEX = -1;
    /// <summary>
    /// Cell indexes of the hidden client status columns, recorded for each data row.
    /// </summary>
    private int VAL_CLIENT_STATUS_INDEX = -1;
    private int VAL_CLIENT_MODIFY_NOT_ALLOWED = -1;
    /// <summary>
    /// Result of the last successful GetOrderBook call: table 0 holds the order rows, table 1 the
    /// column ids for CreateGrid and table 2 the allowed-column definitions.
    /// </summary>
    DataSet dsOrdBook;
    /// <summary>
    /// Header row kept from RowDataBound. Data rows look up the column id of each position in its
    /// cell IDs, so the header must be bound before any data row in the same request.
    /// </summary>
    GridViewRow gvHeaderRow;
    /// <summary>
    /// True only while imgExcel_Click binds the grid again. AddHideColumns then drops action and
    /// restricted cells with Visible = false so they are not written into the file.
    /// </summary>
    bool bExcelFlag = false;
    protected string strGroupIdText = AdminConfigManager.GROUPID_TEXT;
    /// <summary>
    /// Color code master read from cache when the page object is created. It feeds both the color
    /// filter list and the tinting of the color column in each data row.
    /// </summary>
    DataTable dtColorCode = CacheManager.GetMFMasterFromCache((int)MasterEnums.MasterTable.MFCOLORCODE, "MFCOLORCODE");
    protected string strCurrentDate = DateTime.Now.ToString("dd-MM-yyyy");

    #region Page Load event

    ///<summary>
    ///Page Load event.
    ///</summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
			// All setup happens on the first request only; on postbacks the controls keep their
			// state and the event handlers bind the grid again.
			if (!IsPostBack)
            {
                // Any config value other than "No" turns the color filter on.
                if (MFConfigManager.MF_SEBI_COLOR_CODE != "No")
                {
                    divColorCodeAll.Visible = true;
                    BindColorCode();
                }
                else
                {
                    divColorCodeAll.Visible = false;
                }

                // hdFilter holds the filter panel state. "1" keeps the extra filter rows (div3,
                // divFilter2) hidden and "0" shows them; the submit and back handlers restore the
                // display from it after each postback.
                hdFilter.Value = "1";
                
                if (GenericConfigManager.IsAdminUser == true)
                {
                    hdAdminUser.Value = "true";

                    // Admins get a date range from the configured day count. With a setting of 7,
                    // the from-date is today minus 7 days and the to-date is today, both in the
                    // dd-MM-yyyy form the date boxes expect.
                    TimeSpan dateDiff = TimeSpan.FromDays(Convert.ToDouble(MFConfigManager.MF_ORDERBOOK_DEFAULT_DAY_RANGE));
                    DateTime lastDate = DateTime.Today.Subtract(dateDiff);
                    txtFromDate.Text = lastDate.ToString("dd-MM-yyyy");
                    txtToDate.Text = DateTime.Now.ToString("dd-MM-yyyy");

                    tpStartTime.Visible = true;
                    tpEndTime.Visible = true;
                    // The configured times are hour:minute, so ":00" adds seconds; for example
                    // 09:00 becomes 09:00:00. GetOrderBook passes these values on, and BindData
                    // compares them when both dates fall on the same day.
                    tpStartTime.Value = MFConfigManager.MF_ORDERBOOK_DEFAULT_FROMTIME_RANGE + ":00";
                    tpEndTime.Value = MFConfigManager.MF_ORDERBOOK_DEFAULT_TOTIME_RANGE + ":00";

                    //Show Client ID search for admin user
                    divClientId.Visible = true;
                    ClientIdSearchUC.BindGroupId();
                    divSubBrokerlbl.Style.Add("display", "block");
                    divSubBroker.Style.Add("display", "block");
                    ddlSubBroker.Attributes.Add("onchange", "javascript:return EnDisSubbroker();");
                }
                else
                {
                    hdAdminUser.Value = "false";
                    // Front-end users start from the date MFCommonMethods.GetDate returns. Their
                    // time pickers are hidden because GetOrderBook always uses 00:00 to 23:59 for
                    // them.
                    txtFromDate.Text = MFCommonMethods.GetDate().ToString("dd-MM-yyyy");
                    txtToDate.Text = DateTime.Now.ToString("dd-MM-yyyy");

                    tpStartTime.Visible = false;
                    tpEndTime.Visible = false;
                }

                divFilter1.Style.Add("display", "block");
                div3.Style.Add("display", "none");
                divFilter2.Style.Add("display", "none");

                // With panel choice "Panel2" the scheme filter is removed, and the hidden field
                // records that as "1"; otherwise it holds "0".
                if (MFConfigManager.MF_OEPANEL_CHOICE == "Panel2")
                {
                    divScheme.Visible = false;
                    hdDivScheme.Value = "1";
                }
                else
                {
                    hdDivScheme.Value = "0";
                }

                SetFocus();

                // The exchange list must be bound before BindDropDownLists and
                // EnableDisableTransModeFields, which both read its selected value ("0" for All
                // right after binding).
                BindExchangeList();

                BindTransactionList();
                // Right after binding, the selected exchange is the inserted "All" item, so the
                // AMC list is built for exchange 0.
                BindDropDownLists(Convert.ToInt32(this.ddlExchange.SelectedValue));
                EnableDisableTransModeFields();
                GetOrderStatusList();
                imgPrint.ImageUrl = IMAGESFolder + "print.gif";
                imgExcel.ImageUrl = IMAGESFolder + "excel.gif";

                // The export and print icons stay hidden until BindData finds at least one allowed
                // column.
                imgExcel.Visible = false;
                imgPrint.Visible = false;
                grdOrderBook.PageSize = MFConfigManager.MF_ORDERBOOK_PAGESIZE;
                // The order book is fetched first so its column tables exist. The allowed-column
                // dictionary must be filled before CreateGrid, which reads column widths from it.
                // BindData then fetches again with the current filters and binds the rows.
                GetOrderBook(0);
                GetAllowedColumnsDictionary(dsOrdBook.Tables[2]);
                CreateGrid(dsOrdBook.Tables[1]);
                // Starts with no selected orders; btnCancelOrders_Click reads this field as a
                // '|'-separated list of number$type pairs.
                hdTransNoType.Value = "";
                BindData(0);
                BindMandateType();
                // Inactive users can see the order book but the cancel button is disabled for
                // them.
                if (IsInactiveUser)
                {
                    btnCancelOrders.Enabled = false;
                }				
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmOrderBook.aspx", "Page_Load", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    #endregion

    ///<summary>
    ///Bind the Colour Code
    ///</summary>
    private void BindColorCode()
    {
        ddlColorCodeAll.Items.Clear();
        if (dtColorCode.Rows.Count > 0)
        {
            ddlColorCodeAll.DataSource = dtColorCode;
            ddlColorCodeAll.DataTextField = "sColorDisplay";
            ddlColorCodeAll.DataValueField = "nColorCodeId";
            ddlColorCodeAll.DataBind();
        }

        // The "All" item with value "0" is inserted even when the master table is empty;
        // GetOrderBook turns it into color code id 0.
        ListItem li = new ListItem();
        li.Value = "0";
        li.Text = "All";
        ddlColorCodeAll.Items.Insert(0, li);

    }

    #region BindData

    ///<summary>
    ///Bind the data to grid
    ///</summary>
    private void BindData(int intpageindex)
    {
        try
        {
            // For admins, when the from and to dates are the same day, a start time later than the
            // end time stops the search. For example 18:00 to 09:00 on one day shows the message
            // and leaves the grid as it was.
            if (GenericConfigManager.IsAdminUser == true && Convert.ToDateTime(MFCommonMethods.ConvertToNormalDate(txtFromDate.Text)) == Convert.ToDateTime(MFCommonMethods.ConvertToNormalDate(txtToDate.Text)) && Convert.ToDateTime(tpStartTime.Value) > Convert.ToDateTime(tpEndTime.Value))
            {
                lblMessage.Text = "From Time should not be less than To Time.";
                return;
            }

            // Queries again with the current filters. The requested page is applied to the grid
            // below, not to the query.
            GetOrderBook(0);

            // Adds any allowed columns not yet present in this request; keys already present keep
            // their templates.
            GetAllowedColumnsDictionary(dsOrdBook.Tables[2]);

            // Rows are bound only when the result lists at least one column in table 1; the data
            // itself comes from table 0.
            if (dsOrdBook.Tables[1].Rows.Count > 0)
            {
                grdOrderBook.DataSource = dsOrdBook.Tables[0];
                grdOrderBook.Visible = true;
                // PageIndex is set before DataBind so the grid shows that page of table 0; 0
                // returns to the first page.
                grdOrderBook.PageIndex = intpageindex;
                grdOrderBook.DataBind();

                // Runs after DataBind because it uses the Modify column index recorded while the
                // data rows were bound.
                SetACLRestrictions();

                // The export and print icons and the order book panel appear only when the user
                // has at least one allowed column; the detail panel is hidden at the same time.
                if (dsOrdBook.Tables[2].Rows.Count > 0)
                {
                    imgExcel.Visible = true;
                    imgPrint.Visible = true;
                    pnlOrderBook.Visible = true;
                    pnlOrderDetails.Visible = false;
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmOrderBook.aspx", "BindData()", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    #endregion

    #region BindExchangeList
    private void BindExchangeList()
    {
        DataTable dtExchanges = new DataTable();
        string strExchangeIds = string.Empty;

        // Front-end users see only their own exchanges, given as ids in their session. Admins pass
        // an empty id list and the admin flag to get the allowed exchanges.
        if (GenericConfigManager.IsAdminUser == false)
        {
            strExchangeIds = SessionManager.GetLoggedinUser.UserMFExchangeId;
        }

        dtExchanges = MFManager.GetAllowedExchange(CacheManager.GetMFMasterFromCache((int)MasterEnums.MasterTable.MFExchangeMaster, "MFExchangeMaster"), strExchangeIds, GenericConfigManager.IsAdminUser);
        if (GenericConfigManager.IsAdminUser == false)
        {
            // The check gets a copy, a separate DataTable, so the table bound below is not
            // affected by it. hdExchangeAllowed "1" means the mode filter is hidden, and
            // AddHideColumns then also hides the NO_AUTOSWEEP and MASTER_ISIN columns for these
            // users. Admins always get "0".
            if (!MFManager.IsExchangeModeAllowed(dtExchanges.Copy()))
            {
                divMode.Visible = false;
                hdExchangeAllowed.Value = "1";
            }
            else
            {
                divMode.Visible = true;
                hdExchangeAllowed.Value = "0";
            }
        }
        else
        {
            hdExchangeAllowed.Value = "0";
        }
       
            ddlExchange.DataSource = dtExchanges;
            ddlExchange.DataTextField = "sExchangeName";
            ddlExchange.DataValueField = "nExchangeCode";
            ddlExchange.DataBind();
      
        // "All" uses value "0". GetOrderBook sends it as exchange code 0, and
        // EnableDisableTransModeFields treats it as all exchanges.
        ListItem li = new ListItem();
        li.Value = "0";
        li.Text = "All";
        ddlExchange.Items.Insert(0, li);
    }

    #endregion

    #region SetFocus

    ///<summary>
    ///Set the focus
    ///</summary>
    private void SetFocus()
    {
        // Admins start at the group id box of the client search control, other users at the
        // from-date.
        if (GenericConfigManager.IsAdminUser == false)
        {
            txtFromDate.Focus();
        }
        else
        {
            ClientIdSearchUC.GroupIdControl.Focus();
        }
    }

    #endregion

    #region BindDropDownLists

    ///<summary>
    ///Bind the drop-down lists based on the Exchange selection
    ///</summary>
    private void BindDropDownLists(int intSelExchange)
    {
        GenericResponse masterResponse;

        // Get Masters list
        masterResponse = MFManager.GetMastersList(SessionManager.GetLoggedinUser.UserInfo.MFConString, SessionManager.GetLoggedinUser.XPlazaGroupId, intSelExchange);

        DataTable dtMaster = null;


        // On failure the first message is logged and dtMaster stays null, so the AMC list is bound
        // with a null source; the "All" item is still inserted below.
        if (masterResponse.ResponseStatus == true)
        {
            dtMaster = masterResponse.ResponseDataset.Tables[0];
        }
        else
        {
            ErrorLog.WriteLog("frmOrderBook.aspx", "BindDropDownLists", masterResponse.Messages[0].ToString());
        }

        ddlAMCName.DataSource = dtMaster;
        ddlAMCName.DataTextField = "sAMCName";
        ddlAMCName.DataValueField = "sAMCCode";
        ddlAMCName.DataBind();

        // "All" has value "0", which GetOrderBook receives as the AMC code.
        ListItem li = new ListItem();
        li.Value = "0";
        li.Text = "All";
        ddlAMCName.Items.Insert(0, li);    
    }

    #endregion

    #region BindTransactionList

    ///<summary>
    ///Bind Transaction List
    ///</summary>
    private void BindTransactionList()
    {
        ddlTransaction.DataSource = CacheManager.GetMFMasterFromCache((int)MasterEnums.MasterTable.MFTransactionMaster, "MFTransactionMaster");
        ddlTransaction.DataTextField = "sTransactionType";
        ddlTransaction.DataValueField = "sTransactionVal";
        ddlTransaction.DataBind();

        // Unlike the other lists, "All" here uses value "A". BindMandateType compares this list's
        // value with "SIP".
        ListItem li = new ListItem();
        li.Value = "A";
        li.Text = "All";
        ddlTransaction.Items.Insert(0, li);
    }

    #endregion

    #region GetOrderStatusList

    ///<summary>
    ///Get Order Status List
    ///</summary>
    private void GetOrderStatusList()
    {
        // Filters the status master for the order book with the "OB" key. The "All" item ("0") is
        // added and selected even when no statuses come back, and GetOrderBook sends it as status
        // 0.
        DataTable dtOrderStatusList = MFManager.GetOrderStatusList(CacheManager.GetMFMasterFromCache((int)MasterEnums.MasterTable.MFOrderStatusMaster, "MFOrderStatusMaster"), "OB");

        if (dtOrderStatusList != null && dtOrderStatusList.Rows.Count > 0)
        {
            ddlOrderStatus.DataSource = dtOrderStatusList;
            ddlOrderStatus.DataTextField = "sErrorDescription";
            ddlOrderStatus.DataValueField = "sErrorCode";
            ddlOrderStatus.DataBind();
        }

        ListItem li = new ListItem();
        li.Value = "0";
        li.Text = "All";
        ddlOrderStatus.Items.Insert(0, li);
        ddlOrderStatus.SelectedIndex = 0;
    }

    #endregion

    #region GetOrderBook

    ///<summary>
    ///Get Order Book
    ///</summary>
    private void GetOrderBook(int intpageindex)
    {
        // Clears the message and hides the grid first. The grid becomes visible again only if the
        // query succeeds, so a failed query or a rejected client id leaves it hidden.
        lblMessage.Text = "";
        grdOrderBook.Visible = false;
        string strClientId = string.Empty;
        string strGroupId = string.Empty;
        string strGroupId_Search = string.Empty;
        string strSubBrokerId = string.Empty;
        string strSubBrokerCode = string.Empty;
        bool defaultClient = false;
        int colorcodeid =0;

        // An admin who gives no client id searches as himself, with defaultClient set. When a
        // client id is given, the search control checks the id and group before they are used.
        if (GenericConfigManager.IsAdminUser == true)
        {
            if (ClientIdSearchUC.ClientId.Trim().Length == 0)
            {
                defaultClient = true;
                strClientId = SessionManager.GetLoggedinUser.UserId;
                strGroupId = SessionManager.GetLoggedinUser.GroupId;
            }
            else
            {
                strClientId = ClientIdSearchUC.ClientId.Trim();
                strGroupId = ClientIdSearchUC.GroupId.Trim();

                // An unknown client and group pair shows message WA287 and returns without a
                // query, so dsOrdBook keeps its earlier value.
                if (ClientIdSearchUC.ValidateClientId(strClientId, strGroupId) == false)
                {
                    lblMessage.Text = MsgManager.GetMsgCodeValue("WA287");
                    return;
                }

                strGroupId = ClientIdSearchUC.GroupId.Trim();
            }

            // The search group is taken from the control even when no client id was typed.
            strGroupId_Search = ClientIdSearchUC.GroupId.Trim();

            // The sub-broker id and code are upper-cased and trimmed before they are sent.
            strSubBrokerId = txtSubBrokerId.Text.ToUpper().Trim();

            strSubBrokerCode = txtSubBrokerCode.Text.ToUpper().Trim();
        }
        else
        {
            // Front-end users can only query their own orders; their search group is their own
            // group.
            strClientId = SessionManager.GetLoggedinUser.UserId;
            strGroupId = SessionManager.GetLoggedinUser.GroupId;
            strGroupId_Search = strGroupId;
        }

        string strConnectionString = SessionManager.GetLoggedinUser.UserInfo.MFConString;
        string strFromDate = MFCommonMethods.ConvertToNormalDate(txtFromDate.Text);
        // Non-admins always search whole days from 00:00 to 23:59; admins use the time pickers.
        string strFromTime = "00:00";
        string strToTime = "23:59";

        if (GenericConfigManager.IsAdminUser == true)
        {
            strFromTime = tpStartTime.Value;
            strToTime = tpEndTime.Value;
        }

        string strToDate = MFCommonMethods.ConvertToNormalDate(txtToDate.Text);
        // The scheme name goes through ReplaceApostrophe before it is sent.
        string strSchemeName = MFCommonMethods.ReplaceApostrophe(txtSchemeName.Text.Trim());
        int intNFO = Convert.ToInt32(rdlstNFO.SelectedValue);
        string strTransactionNo = this.txtTransactionNo.Text.Trim();

        // Date and time are joined with a space: for example, the converted from-date followed by
        // " 09:00:00" from an admin's picker, or by " 00:00" for front-end users.
        strFromDate = strFromDate + " " + strFromTime;
        strToDate = strToDate + " " + strToTime;

        // The color filter is read only when color codes are enabled and a value is selected;
        // otherwise 0 is sent.
        if ((MFConfigManager.MF_SEBI_COLOR_CODE != "No") && (!(string.IsNullOrEmpty(ddlColorCodeAll.SelectedValue))))
        {
             colorcodeid = Convert.ToInt32(ddlColorCodeAll.SelectedValue);
        }

        // Each list value is sent as selected, so "All" arrives as "0" or "A". The exchange, order
        // status and sub-broker values go through Convert.ToInt32, so those lists must hold
        // numeric values.
        GenericResponse orderBookResponse = MFManager.GetOrderBook(strClientId, strGroupId, Convert.ToInt32(ddlExchange.SelectedValue), ddlTransaction.SelectedValue, ddlAMCName.SelectedValue, ddlTransMode.SelectedValue, Convert.ToInt32(ddlOrderStatus.SelectedValue), strFromDate, strToDate, strSchemeName, intNFO, strGroupId_Search, strConnectionString, defaultClient, strTransactionNo, strSubBrokerId, Convert.ToInt32(ddlSubBroker.SelectedValue), 3, strSubBrokerCode, colorcodeid, ddlSubTransaction.SelectedValue, "A");
        // On failure nothing is stored: dsOrdBook keeps its previous value and the grid stays
        // hidden.
        if (orderBookResponse.ResponseStatus == true)
        {
            grdOrderBook.Visible = true;
            dsOrdBook = orderBookResponse.ResponseDataset;
        }
    }

    #endregion

    #region btnSubmit_Click

    ///<summary>
    ///Submit Button Click
    ///</summary>
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            // Sub-broker choice "2" shows the sub-broker id and code boxes, and any other choice
            // hides them; the style is applied again on every submit.
            if (ddlSubBroker.SelectedValue == "2")
            {
                divSBLabel.Style.Add("display", "block");
                divSBTextbox.Style.Add("display", "block");
                
                divSBCLabel.Style.Add("display", "block");
                divSBCTextbox.Style.Add("display", "block");
            }
            else
            {
                divSBLabel.Style.Add("display", "none");
                divSBTextbox.Style.Add("display", "none");
                
                divSBCLabel.Style.Add("display", "none");
                divSBCTextbox.Style.Add("display", "none");
            }

            // Applies the filter panel state kept in hdFilter again. An empty display value
            // removes the inline hide, so the rows show.
            if (hdFilter.Value == "1")
            {
                div3.Style.Add("display", "none");
                divFilter2.Style.Add("display", "none");
            }
            else if (hdFilter.Value == "0")
            {
                div3.Style.Add("display", "");
                divFilter2.Style.Add("display", "");
            }

            // A new search always starts at the first page.
            BindData(0);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmOrderBook.aspx", "btnSubmit_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    #endregion

    #region grdOrderBook_PageIndexChanging

    ///<summary>
    ///PageIndexChanging
    ///</summary>
    protected void grdOrderBook_PageIndexChanging(object sender, GridViewPageEventArgs e)
    {
        try
        {
            // Runs the full query again and binds the requested page, because the grid is bound
            // from a DataSet that is not kept between postbacks.
            BindData(e.NewPageIndex);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmOrderBook.aspx", "grdOrderBook_PageIndexChanging", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    #endregion

    #region grdOrderBook_RowDataBound

    ///<summary>
    ///Row Data Bound
    ///</summary>
    protected void grdOrderBook_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        try
        {

            if (e.Row.RowType == DataControlRowType.Header)
            {
                // The header row is bound first, so storing it here gives each following data row
                // the column ids that AddHideColumns sets on its cells.
                gvHeaderRow = e.Row;

                // AddHideColumns turns each header cell's text, which is the column id from
                // CreateGrid, into the cell ID and replaces the text with the display name. The
                // check below therefore sees the id, and the translation sees the display name.
                AddHideColumns(e.Row, true);

                // The loop starts at cell 1, so the first cell is neither checked for the color
                // column nor translated.
                for (int i = 1; i < e.Row.Cells.Count; i++)
                {
                    if (e.Row.Cells[i].ID == Convert.ToString((int)MasterEnums.ColId.Decision_Color_Position))
                    {
                        iColorCodeDescIndex = i;
                        if (MFConfigManager.MF_SEBI_COLOR_CODE == "No")
                        {
                            e.Row.Cells[i].Visible = false;
                        }
                        else
                        {
                            e.Row.Cells[i].Visible = true;
                        }
                    }

                    // The header text is passed through ResourceManager for the current culture
                    // after the display name has been set.
                    e.Row.Cells[i].Text = ResourceManager.GetCultureSpecificNames(e.Row.Cells[i].Text);
                }
            }

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                AddHideColumns(e.Row, false);

                // With color codes off, the color cell is hidden in every data row, as in the
                // header.
                if (MFConfigManager.MF_SEBI_COLOR_CODE == "No" && iColorCodeDescIndex != -1)
                {
                    e.Row.Cells[iColorCodeDescIndex].Visible = false;
                }
                else if (MFConfigManager.MF_SEBI_COLOR_CODE != "No" && e.Row.Cells[iColorCodeDescIndex] != null && dtColorCode.Rows.Count > 0)
                {
                    // Otherwise the cell text is compared case-insensitively with each color
                    // description. The first match sets the background from that row's hex code
                    // and draws the text in black; for example, cell text "Red" matches a
                    // description "RED".
                    foreach (DataRow dr in dtColorCode.Rows)
                    {
                        if (e.Row.Cells[iColorCodeDescIndex].Text.ToUpper() == (dr["sColorDescription"].ToString().ToUpper()))
                        {
                            e.Row.Cells[iColorCodeDescIndex].BackColor = System.Drawing.ColorTranslator.FromHtml(dr["sColorHexCode"].ToString());
                            e.Row.Cells[iColorCodeDescIndex].ForeColor = System.Drawing.Color.Black;
                            break;
                        }
                    }

                }
 
            }        
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmOrderBook.aspx", "grdOrderBook_RowDataBound", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    #endregion

    #region grdOrderBook_RowEditing

    ///<summary>
    ///Row Editing - Open Edit for modify
    ///</summary>
    protected void grdOrderBook_RowEditing(object sender, GridViewEditEventArgs e)
    {
        try
        {
            // The data keys follow CreateGrid's DataKeyNames: index 1 is column "58" and index 2
            // is column "40", the transaction type code.
            DataKey objDataKey = grdOrderBook.DataKeys[e.NewEditIndex];

            string strTransactionNumber = objDataKey.Values[1].ToString().Trim();
            string strChangeOption = objDataKey.Values[2].ToString().Trim();

            string strURlpage = string.Empty;

            // Each type code selects an entry page. TI and TO share the STP page and SI and SO
            // share the Switch page, the same grouping the Modify link uses.
            if (strChangeOption == "P")
            {
                strURlpage = "MF/frmPurchaseTransaction.aspx";
            }
            else if (strChangeOption == "R")
            {
                strURlpage = "MF/frmRedeemTransaction.aspx";
            }
            else if (strChangeOption == "SIP")
            {
                strURlpage = "MF/frmSIPTransaction.aspx";
            }
            else if (strChangeOption == "SWP")
            {
                strURlpage = "MF/frmSWPTransaction.aspx";
            }
            else if (strChangeOption == "STP" || strChangeOption == "TI" || strChangeOption == "TO")
            {
                strURlpage = "MF/frmSTPTransaction.aspx";
            }
            else if (strChangeOption == "Switch" || strChangeOption == "SI" || strChangeOption == "SO")
            {
                strURlpage = "MF/frmSwitchTransaction.aspx";
            }

            // The entry page receives the column 58 value as TransactionNo, together with
            // TransactionMode=2.
            strURlpage = strURlpage + "?TransactionNo=" + strTransactionNumber + "&TransactionMode=" + 2;

            // With preserveForm false, Server.Transfer hands the request to the target page
            // without a round trip to the browser and without this page's form values.
            Server.Transfer("~/" + strURlpage, false);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmOrderBook.aspx", "grdOrderBook_RowEditing", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    #endregion

    #region grdOrderBook_RowCancelingEdit

    ///<summary>
    ///Row Canceling Edit
    ///</summary>
    protected void grdOrderBook_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
    }

    #endregion

    #region btnCancelOrders_Click

    ///<summary>
    ///btnCancelOrders_Click
    ///</summary>
    protected void btnCancelOrders_Click(object sender, EventArgs e)
    {
        try
        {
            string strUserName = SessionManager.GetLoggedinUser.UserUniqueId;
            // Only the rows of the current grid page are searched, so a selected order that is not
            // bound on this page is not cancelled.
            int intRecordCount = grdOrderBook.Rows.Count;

            // The selection arrives as '|'-separated number$type pairs, the same form
            // AddHideColumns writes into each row's name attribute. For example,
            // "|1001$P|1002$SIP" loses its leading '|' and splits into "1001$P" and "1002$SIP".
            string strSelectedOrders = hdTransNoType.Value;
            if (strSelectedOrders.StartsWith("|") == true)
            {
                strSelectedOrders = strSelectedOrders.Substring(1, strSelectedOrders.Length - 1);
            }

            string[] strSelectedOrders_split = strSelectedOrders.Split('|');

            string strTransNo = string.Empty;
            string strTransType = string.Empty;
            int intSelectedCount = strSelectedOrders_split.Length;

            // Each selected pair is compared with the data keys of each row: key 0 (column "32")
            // must equal the number and key 2 (column "40") the type.
            for (int intSelected = 0; intSelected < intSelectedCount; intSelected++)
            {
                for (int i = 0; i < intRecordCount; i++)
                {
                    string[] strOrder_split = strSelectedOrders_split[intSelected].Split('$');
                    strTransNo = strOrder_split[0];
                    strTransType = strOrder_split[1];
                    DataKey objDataKey = grdOrderBook.DataKeys[i];
                    string strOrderNumber = objDataKey.Values[0].ToString().Trim();
                    string strOrderType = objDataKey.Values[2].ToString().Trim();

                    if (strTransNo == strOrderNumber && strTransType == strOrderType)
                    {
                        GenericResponse cancelResponse;

                        // Details are built from the order number, type and connection string. If
                        // IsDetailsRetrieved is false, the order is skipped with no message.
                        TransactionDetails trxnDetails = new TransactionDetails(strOrderNumber, strOrderType, SessionManager.GetLoggedinUser.UserInfo.MFConString);

                        if (trxnDetails.IsDetailsRetrieved)
                        {
                            // BSE orders use the online cancellation when
                            // MF_BSE_STARMF_ONLINE_MODE is "ON". Every other order, and BSE orders
                            // while that mode is off, use CancelOrRejectTransaction with the
                            // CANCELLATION status.
                            if (trxnDetails.ExchangeCode == (int)MasterEnums.MFExchange.BSE && MFConfigManager.MF_BSE_STARMF_ONLINE_MODE == "ON")
                            {
                                cancelResponse = trxnDetails.CancelOnlineTransaction((int)MasterEnums.MFOrderStatus.CANCELLATION, strUserName, "", SessionManager.GetLoggedinUser.UserInfo.MFConString, ConfigManager.XPLAZA_STATUS, "", trxnDetails.BSEUCCMode);
                            }
                            else
                            {
                                cancelResponse = trxnDetails.CancelOrRejectTransaction((int)MasterEnums.MFOrderStatus.CANCELLATION, strUserName, "", SessionManager.GetLoggedinUser.UserInfo.MFConString, ConfigManager.XPLAZA_STATUS, "", trxnDetails.BSEUCCMode, true);
                            }

                            // Only a single-order cancel shows the first response message; when
                            // several orders are selected, the results are not reported.
                            if (intSelectedCount == 1 && cancelResponse.Messages.Count > 0)
                            {
                                BasePage.ShowCustomizedErrorMessage(cancelResponse.Messages[0], Page, GetType());
                            }
                        }
                    }
                }
            }

            // Binds again from the first page so cancelled orders show their new status.
            BindData(0);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmOrderBook.aspx", "grdOrderBook_RowDataBound", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    #endregion

    #region imgExcel_Click

    ///<summary>
    ///Download data to Excel
    ///</summary>
    protected void imgExcel_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
        try
        {
            // The flag must stay set for the whole BindData call, because AddHideColumns checks it
            // on every row to drop the action, client status and restricted cells from the export.
            bExcelFlag = true;

            // Paging is turned off so every row goes into the file, not only the current page.
            grdOrderBook.AllowPaging = false;

            BindData(0);

            bExcelFlag = false;

            string strAttachment = "OrderBook_" + DateTime.Now.ToString("ddMMMyyyy") + ".xls";
            // The mso-number-format:\@ rule makes Excel read cells with the txtLf, txtRt and txtCt
            // classes as text, so values such as codes with leading zeros stay as shown.
            string strStyle = "<style> .txtLf { mso-number-format:\\@; } .txtRt { mso-number-format:\\@; } .txtCt { mso-number-format:\\@; } </style>";

            Response.ClearContent();
            Response.AddHeader("content-disposition", "attachment; filename=" + strAttachment);
            Response.ContentType = "application/excel";

            StringWriter stringWrite = new StringWriter();
            HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);
            // Renders only the grid into a string. VerifyRenderingInServerForm is overridden so
            // that rendering the grid on its own, outside the form, does not throw.
            grdOrderBook.RenderControl(htmlWrite);

            Response.Write(strStyle);
            Response.Write(stringWrite.ToString());

            grdOrderBook.AllowPaging = true;

            // Response.End stops the page, so only the style and grid markup reach the browser as
            // the file.
            Response.End();
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmOrderBook.aspx", "imgExcel_Click", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    #endregion

    #region VerifyRenderingInServerForm
    
    //To enable exporting to excel

    ///<summary>
    ///VerifyRenderingInServerForm
    ///</summary>
    public override void VerifyRenderingInServerForm(Control control)
    {
    }
    #endregion

    #region SetACLRestrictions

    ///<summary>
    ///Set ACL for features
    ///</summary>
    private void SetACLRestrictions()
    {
        // Admins without the ORDER_MODIFY right lose the Modify column; front-end users are not
        // checked here. The column index is the static VAL_MODIFY_INDEX recorded during row
        // binding.
        if (GenericConfigManager.IsAdminUser == true)
        {
            bool bIsOrderModifyAllowed = ACLManager.IsACLAllowed((int)ACLMenuFeaturesBL.ACLFeatures.ORDER_MODIFY);

            if (bIsOrderModifyAllowed == false)
            {
                grdOrderBook.Columns[VAL_MODIFY_INDEX].Visible = false;
            }
        }
    }
    #endregion

    #region ShowCancelButton

    ///<summary>
    ///Show cancel button based on ACL features
    ///</summary>
    private void ShowCancelButton()
    {
        // Called while the header is handled, when the grid has a cancel column. Admins see the
        // cancel button only with the ORDER_CANCEL right; front-end users always see it.
        if (GenericConfigManager.IsAdminUser == true)
        {
            bool bIsCancelOrderAllowed = ACLManager.IsACLAllowed((int)ACLMenuFeaturesBL.ACLFeatures.ORDER_CANCEL);
            btnCancelOrders.Visible = bIsCancelOrderAllowed;
        }
        else
        {
            btnCancelOrders.Visible = true;
        }
    }
    #endregion

    #region ddlExchange_SelectedIndexChanged
    
     ///<summary>
     ///Exchange drop-down index change
     ///</summary>
    protected void ddlExchange_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // A new exchange changes both the AMC list and the transaction modes offered. Focus is
            // then returned to the exchange list through the page's script manager.
            BindDropDownLists(Convert.ToInt32(this.ddlExchange.SelectedValue));
            EnableDisableTransModeFields();
            this.smOrderBook.SetFocus(ddlExchange);
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmOrderBook.aspx", "ddlExchange_SelectedIndexChanged", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    #endregion

    #region btnClear_Click

    ///<summary>
    ///Clear button click
    ///</summary>
    protected void btnClear_Click(object sender, EventArgs e)
    {
        // The exchange is reset before BindDropDownLists so the AMC list is built again for all
        // exchanges. The grid is hidden, but no new query is run.
        ddlExchange.SelectedIndex = 0;
        grdOrderBook.Visible = false;
        BindDropDownLists(Convert.ToInt32(this.ddlExchange.SelectedValue));
        this.ddlOrderStatus.SelectedIndex = 0;
        this.ddlTransaction.SelectedIndex = 0;
        this.ddlTransMode.SelectedIndex = 0;
        this.txtSchemeName.Text = string.Empty;

        ClientIdSearchUC.ClearFields();
        rdlstNFO.SelectedValue = "0";
        txtFromDate.TodayDate = "Y";
        txtToDate.TodayDate = "Y";
        txtTransactionNo.Text = string.Empty;
        lblMessage.Text = "";
        ddlSubBroker.SelectedIndex = 0;
        divSBLabel.Style.Add("display", "none");
        divSBTextbox.Style.Add("display", "none");
        div3.Style.Add("display", "none");
        divFilter2.Style.Add("display", "none");

        // The color filter exists only when color codes are enabled.
        if (MFConfigManager.MF_SEBI_COLOR_CODE != "No")
        {
            ddlColorCodeAll.SelectedIndex = 0;
        }

    }
    #endregion

    #region grdOrderBook_RowCreated

    ///<summary>
    ///Row Created event
    ///</summary>
    protected void grdOrderBook_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            switch (e.Row.RowType)
            {
                case DataControlRowType.Header:
                    break;

                case DataControlRowType.DataRow:
                    break;
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmOrderBook.aspx", "grdOrderBook_RowCreated", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }
    #endregion

    #region grdOrderBook_RowCommand

    ///<summary>
    ///Row Command - To view the order details
    ///</summary>
    protected void grdOrderBook_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        // Only the View button column is handled; CreateGrid gives it CommandName "View". Its
        // command argument is the row index on the current page, which also indexes DataKeys.
        if (e.CommandName == "View")
        {
            int index = Convert.ToInt32(e.CommandArgument);

            DataKey objDataKey = grdOrderBook.DataKeys[index];
            // The data keys are read by column name: "32" is passed as the transaction sequence
            // number and "40" as the type.
            string strTransactionSeqNo = Convert.ToString(objDataKey["32"]);
            string strTransactionType = Convert.ToString(objDataKey["40"]);
            BindOrderDetails(strTransactionSeqNo, strTransactionType);
            // The detail panel replaces the order list until Back is pressed.
            pnlOrderDetails.Visible = true;
            pnlOrderBook.Visible = false;
        }
    }
    #endregion

    #region BindOrderDetails

    ///<summary>
    ///Show the order details
    ///</summary>
    private void BindOrderDetails(string strTransactionSeqNo, string strTransactionType)
    {
        // View 1 is the single-order layout; SWP, SIP and STP switch to view 0 further down.
        mvViewOrder.ActiveViewIndex = 1;

        // TI and TO orders are fetched and shown as STP.
        if (strTransactionType == "TI" || strTransactionType == "TO")
        {
            strTransactionType = "STP";
        }

        string strConnectionString = SessionManager.GetLoggedinUser.UserInfo.MFConString;

        if (GenericConfigManager.IsAdminUser == true)
        {
            trOtherClientId.Visible = true;
            trClientId.Visible = true;
        }

        // Table 0 holds the order row. For SIP, SWP and STP, table 1 holds the mandate row used
        // further down.
        GenericResponse transResponse = MFManager.GetTransactionDetails(strTransactionSeqNo, strTransactionType, strConnectionString);

        if (transResponse.ResponseStatus)
        {
            if (transResponse.ResponseDataset.Tables[0].Rows.Count > 0)
            {
                DataRow drTrxnDetails = transResponse.ResponseDataset.Tables[0].Rows[0];

                // Order Book Revert Transaction Details
                pnlAMCDetails.Visible = false;
                // Confirmed NAV, units, amount and value date are shown only when the order status
                // equals VALID.
                if (Convert.ToString(drTrxnDetails["nOrderStatus"]) == ((int)MasterEnums.ValidateStatus.VALID).ToString())
                {
                    pnlAMCDetails.Visible = true;
                    lblRevNAVPrice.Text = Convert.ToString(drTrxnDetails["nConfPrice"]).Trim();
                    lblRevTrxnUnits.Text = Convert.ToString(drTrxnDetails["nConfUnits"]).Trim();
                    lblRevTrxnAmount.Text = Convert.ToString(drTrxnDetails["nConfAmount"]).Trim();

                    // An empty value date leaves the label unchanged; otherwise the date is shown
                    // as dd-MMM-yyyy.
                    string dtTransValueDate = Convert.ToString(drTrxnDetails["dtValueDate"]).Trim();
                    if (dtTransValueDate.Length != 0)
                    {
                        lblRevValueDate.Text = Convert.ToDateTime(dtTransValueDate).ToString("dd-MMM-yyyy");
                    }
                }

                // Order Book - Other Transaction Details
                lblOtherUserIdVal.Text = GenericMethods.GetCombinedClientIdGroupId(Convert.ToString(drTrxnDetails["sUserId"]), Convert.ToString(drTrxnDetails["sGroupId"]));
                lblOtherSchemeCodeVal.Text = Convert.ToString(drTrxnDetails["nSchemeCode"]).Trim();
                lblOtherSchemeNameVal.Text = Convert.ToString(drTrxnDetails["sSchemeName"]).Trim();
                lblOtherTotAmtVal.Text = Convert.ToString(drTrxnDetails["nAppAmount"]).Trim();
                lblOtherTransTypeVal.Text = MFCommonMethods.GetTransactionTypeText(strTransactionType);
                lblOtherUnitsVal.Text = Convert.ToString(drTrxnDetails["nAppUnits"]).Trim();
                lblOtherExchOrderNo.Text = Convert.ToString(drTrxnDetails["nExchOrderNo"]).Trim();


                // Transaction Mode & Exchange Order No is to be shown only for exchange orders
                trTransMode.Visible = false;
                trOtherTransMode.Visible = false;
                trOtherExchOrderNo.Visible = false;
                // The transaction mode and exchange order number rows show for every exchange
                // except XIP.
                if (Convert.ToString(drTrxnDetails["nExchangeCode"]) != ((int)MasterEnums.MFExchange.XIP).ToString())
                {
                    trTransMode.Visible = true;
                    trOtherTransMode.Visible = true;
                    trOtherExchOrderNo.Visible = true;
                }

                trOtherPurType.Visible = false;
                if (strTransactionType == "P")
                {
                    trOtherPurType.Visible = true;
                }
                lblOtherPurType.Text = MFCommonMethods.GetPurchaseTypeText(Convert.ToString(drTrxnDetails["sPurchaseType"]));

                // Show Web transaction mode as Physical for BSE orders.
                lblOtherTransMode.Text = MFCommonMethods.GetAllocationModeText(Convert.ToString(drTrxnDetails["sTransactionMode"]));
                // For BSE orders, a mode text of "Web" is shown as "Physical".
                if (Convert.ToString(drTrxnDetails["nExchangeCode"]) == ((int)MasterEnums.MFExchange.BSE).ToString() && lblOtherTransMode.Text == "Web")
                {
                    lblOtherTransMode.Text = "Physical";
                }

                lblOtherRemarks.Text = Convert.ToString(drTrxnDetails["sRemarks"]).Trim();
                // Zero amounts and units are blanked by an exact text match. Only the texts "0.00"
                // and "0.0000" are cleared; a value such as "0" or "0.000" would still show.
                if (Convert.ToString(drTrxnDetails["nAppAmount"]).Trim() == "0.00")
                {
                    lblOtherTotAmtVal.Text = string.Empty;
                }

                if (Convert.ToString(drTrxnDetails["nAppUnits"]).Trim() == "0.0000")
                {
                    lblOtherUnitsVal.Text = string.Empty;
                }
                // Only "Y" sets the closed-account label; any other value leaves it unchanged.
                if (Convert.ToString(drTrxnDetails["sCloseAccount"]).Trim() == "Y")
                {
                    lblOtherAccClosed.Text = "Yes";
                }

                // Order Book Purchase Transaction Details
                lblUserIdVal.Text = GenericMethods.GetCombinedClientIdGroupId(Convert.ToString(drTrxnDetails["sUserId"]), Convert.ToString(drTrxnDetails["sGroupId"]));
                lblReinvFlagVal.Text = Convert.ToString(drTrxnDetails["sOptionName"]).Trim();
                lblSchemeCodeVal.Text = Convert.ToString(drTrxnDetails["nSchemeCode"]).Trim();
                lblSchemeNameVal.Text = Convert.ToString(drTrxnDetails["sSchemeName"]).Trim();
                lblTransMode.Text = MFCommonMethods.GetAllocationModeText(Convert.ToString(drTrxnDetails["sTransactionMode"]));
                lblRemarks.Text = Convert.ToString(drTrxnDetails["sRemarks"]).Trim();

                // The mandate id and sub transaction type come from columns whose names contain
                // spaces ("Manedate Id", "Sub Transaction Type"). They are read only for BSE SIP
                // orders.
                if (Convert.ToString(drTrxnDetails["nExchangeCode"]) == ((int)MasterEnums.MFExchange.BSE).ToString() && strTransactionType == "SIP")
                {
                    lblMandateId.Text = Convert.ToString(drTrxnDetails["Manedate Id"]).Trim();
                    lblSubTransTypeVal.Text = Convert.ToString(drTrxnDetails["Sub Transaction Type"]).Trim();
                }

            }

            // Order Book SIP/SWP/STP Transaction Details
            if (strTransactionType == "SWP" || strTransactionType == "SIP" || strTransactionType == "STP")
            {
                // This block runs even when table 0 had no rows. It reads table 1 only when that
                // table has rows.
                this.mvViewOrder.ActiveViewIndex = 0;

                if (transResponse.ResponseDataset.Tables[1].Rows.Count > 0)
                {
                    DataRow drMandateDetails = transResponse.ResponseDataset.Tables[1].Rows[0];

                    lblTransTypeVal.Text = MFCommonMethods.GetTransactionTypeText(strTransactionType);
                    lblTotAmt.Text = Convert.ToString(drMandateDetails["nTotalAmount"]).Trim();
                    lblInstAmt.Text = Convert.ToString(drMandateDetails["nInstallmentAmount"]).Trim();
                    lblFreqVal.Text = MFCommonMethods.GetFrequencyText(Convert.ToString(drMandateDetails["sFrequency"]).Trim());
                    lblStartDateVal.Text = Convert.ToString(drMandateDetails["StartDate"]).Trim();
                    lblTotalDueVal.Text = Convert.ToString(drMandateDetails["nTotalDues"]).Trim();
                    lblRemainDueVal.Text = Convert.ToString(drMandateDetails["nRemainingDues"]).Trim(); 

                    // A non-empty next date is shown as dd-MMM-yyyy. Once no dues remain
                    // (nRemainingDues is "0"), the label is blanked again, so the second rule
                    // wins.
                    string dtNextTransDate = Convert.ToString(drMandateDetails["dtNextTransactionDate"]).Trim();

                    if (dtNextTransDate.Length != 0)
                    {
                        lblNxtTransDateVal.Text = Convert.ToDateTime(dtNextTransDate).ToString("dd-MMM-yyyy");
                    }

                    if (Convert.ToString(drMandateDetails["nRemainingDues"]).Trim() == "0")
                    {
                        lblNxtTransDateVal.Text = string.Empty;
                    }

                    // The SIP registration number is shown only when it is present.
                    if (strTransactionType == "SIP")
                    {
                        if (!string.IsNullOrEmpty(drMandateDetails["sSIPRegNo"].ToString()))
                        {
                            lblSIPREGNO.Text = Convert.ToString(drMandateDetails["sSIPRegNo"]).Trim();
                        }
                    }

                    if (strTransactionType == "SWP")
                    {
                        divOption.Visible = true;
                        lblOptionVal.Text = MFCommonMethods.GetSchemeOptionText(Convert.ToString(drMandateDetails["sOption"]).Trim());
                    }
                    else if (strTransactionType == "STP")
                    {
                        // STP shows both legs. The labels are renamed for the transfer-out
                        // (source) and transfer-in (target) schemes, and the scheme code, name and
                        // option values are replaced by the mandate row's out and in fields.
                        divInSchemeName.Visible = true;
                        divInReinvFlag.Visible = true;
                        divOption.Visible = true;
                        lblSchemeCode.Text = "Transfer-Out Scheme Code:";
                        lblSchemeName.Text = "Source Scheme Name:";
                        lblReinvFlag.Text = "Source Scheme Dividend Option:";
                        lblInSchemeCodeVal.Text = "Transfer-In Scheme Code:";
                        lblInSchemeNameVal.Text = "Target Scheme Name:";
                        lblInReinvFlag.Text = "Target Scheme Dividend Option:";
                        lblSchemeCodeVal.Text = Convert.ToString(drMandateDetails["nSchemeCode"]).Trim();
                        lblSchemeNameVal.Text = Convert.ToString(drMandateDetails["sSTPOutSchemeName"]).Trim();

                        lblReinvFlagVal.Text = Convert.ToString(drMandateDetails["sOutOptionName"]).Trim();

                        lblInSchemeCodeVal.Text = Convert.ToString(drMandateDetails["nInSchemeCode"]).Trim();
                        lblInSchemeNameVal.Text = Convert.ToString(drMandateDetails["sSTPInSchemeName"]).Trim();

                        lblInReinvFlagVal.Text = Convert.ToString(drMandateDetails["sInOptionName"]).Trim();
                        lblOptionVal.Text = MFCommonMethods.GetSchemeOptionText(Convert.ToString(drMandateDetails["sOption"]).Trim());


                    }
                }
            }
            else if (strTransactionType == "R" || strTransactionType == "SI" || strTransactionType == "SO")
            {
                // Redemptions and switch-in and switch-out orders show the units section.
                divUnits.Visible = true;
            }
        }
    }
    #endregion

    #region btnBackOB_Click

    ///<summary>
    ///Back button click-Hide the order details
    ///</summary>
    protected void btnBackOB_Click(object sender, EventArgs e)
    {
        // Queries again before the list is shown, so any change made while the details were open
        // appears. The filter rows are then restored from hdFilter.
        BindData(0);
        pnlOrderDetails.Visible = false;
        pnlOrderBook.Visible = true;

        if (hdFilter.Value == "1")
        {
            div3.Style.Add("display", "none");
            divFilter2.Style.Add("display", "none");
        }
        else if (hdFilter.Value == "0")
        {
            div3.Style.Add("display", "");
            divFilter2.Style.Add("display", "");
        }
    }

    #endregion

    #region GetAllowedColumnsDictionary

    ///<summary>
    ///Get allowed columns to show for grid
    ///</summary>
    private void GetAllowedColumnsDictionary(DataTable dtAllowedColumns)
    {
        // Each row of the allowed-column table becomes a template with display name, CSS classes,
        // width and tooltip, keyed by its nColId text.
        for (int i = 0; i < dtAllowedColumns.Rows.Count; i++)
        {
            MFManager.ColumnTemplate columnTemplate = new MFManager.ColumnTemplate();
            columnTemplate.DisplayName = dtAllowedColumns.Rows[i]["sDisplayName"].ToString();
            columnTemplate.DataCSSClass = dtAllowedColumns.Rows[i]["sDataCSSClass"].ToString();
            columnTemplate.HeaderCSSClass = dtAllowedColumns.Rows[i]["sHeaderCSSClass"].ToString();
            columnTemplate.FooterCSSClass = dtAllowedColumns.Rows[i]["sFooterCSSClass"].ToString();
            columnTemplate.ColumnWidth = Convert.ToInt32(dtAllowedColumns.Rows[i]["nWidth"].ToString());
            columnTemplate.ToolTipText = dtAllowedColumns.Rows[i]["sToolTipText"].ToString();
            // For a duplicate id the first template is kept. The check also lets this method run
            // twice in one request (Page_Load, then BindData) without a duplicate-key error.
            if (!dcAllowedColumns.ContainsKey(dtAllowedColumns.Rows[i]["nColId"].ToString()))
                dcAllowedColumns.Add(dtAllowedColumns.Rows[i]["nColId"].ToString(), columnTemplate);
        }

        // Two extra columns, client status and client-not-allowed-to-modify, are always registered
        // at 20 pixels each. CreateGrid counts their width and AddHideColumns reads their cells,
        // but their cells are always hidden.
        MFManager.ColumnTemplate tempClientStatus = new MFManager.ColumnTemplate();
        tempClientStatus.DisplayName = "ClientStatus";
        tempClientStatus.DataCSSClass = "txtCt";
        tempClientStatus.HeaderCSSClass = "txtCt";
        tempClientStatus.FooterCSSClass = "txtCt";
        tempClientStatus.ColumnWidth = 20;
        tempClientStatus.ToolTipText = "";
        if (!dcAllowedColumns.ContainsKey(((int)MasterEnums.ColId.Client_Status).ToString()))
            dcAllowedColumns.Add(((int)MasterEnums.ColId.Client_Status).ToString(), tempClientStatus);

        MFManager.ColumnTemplate tempClientNotAllowedToModify = new MFManager.ColumnTemplate();
        tempClientNotAllowedToModify.DisplayName = "ClientStatus";
        tempClientNotAllowedToModify.DataCSSClass = "txtCt";
        tempClientNotAllowedToModify.HeaderCSSClass = "txtCt";
        tempClientNotAllowedToModify.FooterCSSClass = "txtCt";
        tempClientNotAllowedToModify.ColumnWidth = 20;
        tempClientNotAllowedToModify.ToolTipText = "";
        if (!dcAllowedColumns.ContainsKey(((int)MasterEnums.ColId.Client_Not_Allowed_to_Modify).ToString()))
            dcAllowedColumns.Add(((int)MasterEnums.ColId.Client_Not_Allowed_to_Modify).ToString(), tempClientNotAllowedToModify);
    }

    #endregion

    #region AddHideColumns

    ///<summary>
    ///Add Hide Columns
    ///</summary>
    private void AddHideColumns(GridViewRow grRow, bool bHeaderRow)
    {
        try
        {
            string strColId = "";
            bool bCancelAllColumn = false;

            // Header rows and data rows are handled differently. The header defines what each cell
            // position means, and data rows look that up through gvHeaderRow.
            if (bHeaderRow == true)
            {
                for (int i = 0; i < grRow.Cells.Count; i++)
                {
                    // At this point the header text is the column id from CreateGrid's HeaderText.
                    // Storing it, upper-cased and trimmed, as the cell ID lets data rows find
                    // columns after the text is replaced by the display name.
                    grRow.Cells[i].ID = grRow.Cells[i].Text.ToUpper().Trim();
                    strColId = grRow.Cells[i].ID;

                    // Segregate the Front-End and Back-End Users
                    #region Front End User ACL
                    if (GenericConfigManager.IsAdminUser == false)
                    {
                        // Front-end users never see the client id, group id or created-by columns.
                        // Users whose exchange mode is not allowed also lose NO_AUTOSWEEP and
                        // MASTER_ISIN. display:none keeps the cell in the markup but hides it in
                        // the browser.
                        if (hdExchangeAllowed.Value == "1")
                        {
                            if (strColId == ((int)MasterEnums.ColId.NO_AUTOSWEEP).ToString()) grRow.Cells[i].Style.Add("display", "none");
                            if (strColId == ((int)MasterEnums.ColId.MASTER_ISIN).ToString()) grRow.Cells[i].Style.Add("display", "none");
                        }
                        if (strColId == ((int)MasterEnums.ColId.CLIENTID).ToString()) grRow.Cells[i].Style.Add("display", "none");
                        if (strColId == ((int)MasterEnums.ColId.GROUPID).ToString()) grRow.Cells[i].Style.Add("display", "none");
                        if (strColId == ((int)MasterEnums.ColId.CREATEDBY).ToString()) grRow.Cells[i].Style.Add("display", "none");
                    }

                    #endregion

                    // Columns not in the allowed dictionary are hidden. Allowed ones get their
                    // display name, header CSS class and tooltip, and the group id header takes
                    // the configured GROUPID_TEXT.
                    if (dcAllowedColumns.ContainsKey(strColId) == false)
                    {
                        grRow.Cells[i].Style.Add("display", "none");
                    }
                    else
                    {
                        grRow.Cells[i].Text = dcAllowedColumns[strColId].DisplayName;
                        grRow.Cells[i].CssClass = dcAllowedColumns[strColId].HeaderCSSClass;
                        grRow.Cells[i].ToolTip = dcAllowedColumns[strColId].ToolTipText;

                        if (strColId == ((int)MasterEnums.ColId.GROUPID).ToString())
                        {
                            grRow.Cells[i].Text = strGroupIdText;
                        }

                        // Records where the cancel column is, so the select-all checkbox can be
                        // placed there after the loop.
                        if (strColId == ((int)MasterEnums.ColId.CANCEL_BUTTON).ToString())
                        {
                            bCancelAllColumn = true;
                            VAL_CANCELALL_INDEX = i;
                        }
                    }

                    // The two client status columns carry data only for the Modify rules and are
                    // always hidden.
                    if (strColId == ((int)MasterEnums.ColId.Client_Status).ToString())
                    {
                        grRow.Cells[i].Style.Add("display", "none");
                    }

                    if (strColId == ((int)MasterEnums.ColId.Client_Not_Allowed_to_Modify).ToString())
                    {
                        grRow.Cells[i].Style.Add("display", "none");
                    }

                    // The header of column "57" is set to "Rejection Reason" after its display
                    // name has been applied.
                    if (strColId == "57")
                    {
                        grRow.Cells[i].Text = "Rejection Reason";
                    }

                    // For the export, Visible = false keeps a cell out of the rendered markup,
                    // whereas display:none only hides it. So the action columns, client status
                    // columns, created-by and restricted columns are left out of the file.
                    if (bExcelFlag == true)
                    {
                        if (strColId == ((int)MasterEnums.ColId.CANCEL_BUTTON).ToString() ||
                            strColId == ((int)MasterEnums.ColId.MFORDERMODIFY).ToString() ||
                            strColId == ((int)MasterEnums.ColId.MFVIEW).ToString() ||
                            strColId == ((int)MasterEnums.ColId.Client_Status).ToString() ||
                            strColId == ((int)MasterEnums.ColId.Client_Not_Allowed_to_Modify).ToString() ||
                            strColId == ((int)MasterEnums.ColId.CREATEDBY).ToString())
                        {
                            grRow.Cells[i].Visible = false;
                        }

                        #region Front End User Access Denial on Download Excel
                        if (GenericConfigManager.IsAdminUser == false)
                        {
                            if (hdExchangeAllowed.Value == "1")
                            {
                                if (strColId == ((int)MasterEnums.ColId.NO_AUTOSWEEP).ToString() ||
                                        strColId == ((int)MasterEnums.ColId.MASTER_ISIN).ToString())
                                {
                                    grRow.Cells[i].Visible = false;
                                }
                            }
                            if (strColId == ((int)MasterEnums.ColId.CLIENTID).ToString() ||
                                    strColId == ((int)MasterEnums.ColId.GROUPID).ToString())
                            {
                                grRow.Cells[i].Visible = false;
                            }
                        }
                        #endregion

                        if (dcAllowedColumns.ContainsKey(strColId) == false)
                            grRow.Cells[i].Visible = false;
                    }
                }

                // When there is a cancel column, a select-all checkbox is added to its header cell
                // and the cancel button is shown according to ShowCancelButton. Without a cancel
                // column the button is hidden.
                if (bCancelAllColumn == true)
                {
                    CheckBox chkSelectAll = new CheckBox();
                    if (VAL_CANCELALL_INDEX != -1)
                    {
                        chkSelectAll.ID = "chkSelectAll";
                        grRow.Cells[VAL_CANCELALL_INDEX].Controls.Add(chkSelectAll);
                        chkSelectAll.Attributes.Add("onclick", "javascript:return SelectCancelOrders(this);");
                        ShowCancelButton();
                    }
                }
                else
                {
                    btnCancelOrders.Visible = false;
                }
            }
            else
            {
                string strTransactionNumber = string.Empty;
                string strTransactionType = string.Empty;
                string strSchemeCode = string.Empty;
                string strExchangeCode = string.Empty;
                string strAllocationMode = string.Empty;
                string strSchemeName = string.Empty;
                string strUnits = string.Empty;
                string strAmount = string.Empty;
                string strQuantity = string.Empty;
                string strClientId = string.Empty;
                string strGroupId = string.Empty;
                string strAMCCode = string.Empty;
                string strOrderType = string.Empty;
                string strBeneficiaryId = string.Empty;
                string strDPClientId = string.Empty;
                string strModifyAllowed = string.Empty;
                string strOrderStatus = string.Empty;
                HyperLink lnkModify = new HyperLink();
                HyperLink lnkView = new HyperLink();
                CheckBox chkSelect = new CheckBox();
                string strNSDLDPId = string.Empty;
                string strNSDLClientId = string.Empty;
                bool bCanModify = false;
                string strOrderChannel = string.Empty;
                string strCutOffTime = string.Empty;
                string strDealDate = string.Empty;
                bool bExchOrderDate = false;

                #region Initialize the Cell and Colomn Id

                // First pass: hide the columns the user may not see and apply each allowed
                // column's data CSS class. Cell positions come from gvHeaderRow, so the header
                // must have been bound earlier in this same request.
                for (int i = 0; i < gvHeaderRow.Cells.Count; i++)
                {
                    strColId = gvHeaderRow.Cells[i].ID.ToUpper().Trim();

                    if (!dcAllowedColumns.ContainsKey(strColId))
                    {
                        grRow.Cells[i].Style.Add("display", "none");
                    }
                    else
                    {
                        grRow.Cells[i].CssClass = dcAllowedColumns[strColId].DataCSSClass;
                    }
                }

                #endregion

                // Second pass: read the row's raw values by column id before they are replaced
                // with display text. A value captured here is available only to cells later in
                // this loop, so column order matters; for example, the allocation mode at "53"
                // uses units ("47") and amount ("46") only if those columns come earlier.
                for (int i = 0; i < gvHeaderRow.Cells.Count; i++)
                {
                    strColId = gvHeaderRow.Cells[i].ID.ToUpper().Trim();

                    #region Read the row values

                    if (strColId == "32")
                        strTransactionNumber = grRow.Cells[i].Text;

                    if (strColId == ((int)MasterEnums.ColId.CLIENTID).ToString())
                        strClientId = grRow.Cells[i].Text;

                    if (strColId == ((int)MasterEnums.ColId.GROUPID).ToString())
                        strGroupId = grRow.Cells[i].Text;

                    // The raw type code, such as "SIP", is kept for the rules below before the
                    // cell gets its display text.
                    if (strColId == "40")
                    {
                        strTransactionType = grRow.Cells[i].Text;
                        grRow.Cells[i].Text = MFCommonMethods.GetTransactionTypeText(grRow.Cells[i].Text);
                    }

                    if (strColId == "70")
                        strSchemeCode = grRow.Cells[i].Text;

                    if (strColId == "72")
                        strExchangeCode = grRow.Cells[i].Text;

                    if (strColId == "47")
                        strUnits = grRow.Cells[i].Text.Trim();

                    if (strColId == "46")
                        strAmount = grRow.Cells[i].Text.Trim();

                    if (strColId == "71")
                        strAMCCode = grRow.Cells[i].Text;

                    if (strColId == "43")
                        strOrderType = grRow.Cells[i].Text;

                    if (strColId == "45")
                        strBeneficiaryId = grRow.Cells[i].Text;

                    if (strColId == "58")
                        strDPClientId = grRow.Cells[i].Text;

                    if (strColId == "59")
                        strModifyAllowed = grRow.Cells[i].Text;

                    if (strColId == "36")
                        strSchemeName = grRow.Cells[i].Text;

                    if (strColId == "60")
                        strOrderStatus = grRow.Cells[i].Text;

                    if (strColId == "44")
                        strNSDLClientId = grRow.Cells[i].Text;

                    if (strColId == "433")
                        strNSDLDPId = grRow.Cells[i].Text;

                    #endregion

                    #region Update grid row columns

                    // Close account, units or amount decide the allocation mode for purchase and redemption
                    if (strColId == "53")
                    {
                        // For purchases and redemptions the allocation mode is derived. Close
                        // account "Y" gives mode 3. Otherwise units "0.0000" give mode 2 with the
                        // amount as quantity, and units such as "12.5000" give mode 1 with the
                        // units as quantity. With empty units, mode and quantity stay empty.
                        if (strTransactionType == "P" || strTransactionType == "R")
                        {
                            if (grRow.Cells[i].Text == "Y")
                            {
                                strAllocationMode = "3";
                            }
                            else if (strUnits != string.Empty)
                            {
                                if (Convert.ToDecimal(strUnits) == 0)
                                {
                                    strQuantity = strAmount;
                                    strAllocationMode = "2";
                                }
                                else
                                {
                                    strQuantity = strUnits;
                                    strAllocationMode = "1";
                                }
                            }
                        }
                    }

                    // The order type was captured raw above and is now replaced by its allocation
                    // mode text.
                    if (strColId == "43")
                    {
                        grRow.Cells[i].Text = MFCommonMethods.GetAllocationModeText(grRow.Cells[i].Text);
                    }

                    if (strColId == "54")
                    {
                        grRow.Cells[i].Text = MFCommonMethods.GetPurchaseTypeText(grRow.Cells[i].Text);
                    }

                    // Zero amounts and units are blanked by exact text match, after their raw
                    // values were captured.
                    if (strColId == "46" && grRow.Cells[i].Text == "0.00")
                    {
                        grRow.Cells[i].Text = string.Empty;
                    }

                    if (strColId == "47" && grRow.Cells[i].Text == "0.0000")
                    {
                        grRow.Cells[i].Text = string.Empty;
                    }

                    // Close account shows "Yes" for "Y" and nothing for "N".
                    if (strColId == "53")
                    {
                        if (grRow.Cells[i].Text == "Y")
                        {
                            grRow.Cells[i].Text = "Yes";
                        }

                        if (grRow.Cells[i].Text == "N")
                        {
                            grRow.Cells[i].Text = string.Empty;
                        }
                    }

                    if (strColId == "68")
                    {
                        grRow.Cells[i].Text = MFCommonMethods.GetChannel(grRow.Cells[i].Text);
                    }

                    // Modified by is set to Broker for Front End Users
                    if (strColId == "55" && GenericConfigManager.IsAdminUser == false)
                    {
                        grRow.Cells[i].Text = "Broker";
                    }

                    // The row's cancel checkbox is added here; the third pass decides whether it
                    // is enabled.
                    if (strColId == ((int)MasterEnums.ColId.CANCEL_BUTTON).ToString())
                    {
                        grRow.Cells[i].Controls.Add(chkSelect);
                        VAL_CANCELALL_INDEX = i;
                    }

                    #endregion

                    // The export drops the same action and client status columns as the header
                    // does, and drops client, group and created-by for front-end users, so header
                    // cells and data cells stay aligned in the file.
                    if (bExcelFlag == true)
                    {
                        if (strColId == ((int)MasterEnums.ColId.CANCEL_BUTTON).ToString() ||
                               strColId == ((int)MasterEnums.ColId.MFORDERMODIFY).ToString() ||
                               strColId == ((int)MasterEnums.ColId.MFVIEW).ToString() ||
                               strColId == ((int)MasterEnums.ColId.Client_Status).ToString() ||
                               strColId == ((int)MasterEnums.ColId.Client_Not_Allowed_to_Modify).ToString())
                        {
                            grRow.Cells[i].Visible = false;
                        }

                        #region Admin Fields
                        if (GenericConfigManager.IsAdminUser == false)
                        {
                            if (hdExchangeAllowed.Value == "1")
                            {
                                if (strColId == ((int)MasterEnums.ColId.NO_AUTOSWEEP).ToString() ||
                                        strColId == ((int)MasterEnums.ColId.MASTER_ISIN).ToString())
                                {
                                    grRow.Cells[i].Visible = false;
                                }
                            }
                            if (strColId == ((int)MasterEnums.ColId.CLIENTID).ToString() ||
                                    strColId == ((int)MasterEnums.ColId.GROUPID).ToString())
                            {
                                grRow.Cells[i].Visible = false;
                            }
                            if (strColId == ((int)MasterEnums.ColId.CREATEDBY).ToString())
                            {
                                grRow.Cells[i].Visible = false;
                            }
                        }
                        #endregion

                        if (dcAllowedColumns.ContainsKey(strColId) == false)
                            grRow.Cells[i].Visible = false;
                    }

                    if (strColId == "442")
                        strOrderChannel = grRow.Cells[i].Text;

                    if (strColId == "443")
                        strCutOffTime = grRow.Cells[i].Text;

                    // Deal date sets bExchOrderDate only when the value is a date that falls on
                    // today. GridView renders an empty bound value as "&nbsp;", so that text
                    // counts as no date.
                    if (strColId == "446")
                    {
                        strDealDate = grRow.Cells[i].Text;

                        if (!string.IsNullOrEmpty(strDealDate) && strDealDate != "&nbsp;")
                        {
                            DateTime dtDealDate = Convert.ToDateTime(strDealDate);
                            if (dtDealDate.Date == DateTime.Now.Date)
                            {
                                bExchOrderDate = true;
                            }
                        }
                    }
                }

                // Decided once per row, after all values are read; the result is true only when
                // the status is NEW. The exchange code is converted to int here, so column "72"
                // must hold a number.
                bCanModify = CanCancelModify(strOrderStatus, strOrderChannel, Convert.ToInt32(strExchangeCode), strCutOffTime, bExchOrderDate, strTransactionType);

                #region bodies for columns
                // Third pass: set up the controls and visibility using the values collected above
                // and bCanModify.
                for (int i = 0; i < gvHeaderRow.Cells.Count; i++)
                {
                    strColId = gvHeaderRow.Cells[i].ID.ToUpper().Trim();

                    #region Hide the Columns for Front End Users
                    if (GenericConfigManager.IsAdminUser == false)
                    {
                        if (hdExchangeAllowed.Value == "1")
                        {
                            if (strColId == ((int)MasterEnums.ColId.NO_AUTOSWEEP).ToString()) grRow.Cells[i].Style.Add("display", "none");
                            if (strColId == ((int)MasterEnums.ColId.MASTER_ISIN).ToString()) grRow.Cells[i].Style.Add("display", "none");
                        }
                        if (strColId == ((int)MasterEnums.ColId.CLIENTID).ToString()) grRow.Cells[i].Style.Add("display", "none");
                        if (strColId == ((int)MasterEnums.ColId.GROUPID).ToString()) grRow.Cells[i].Style.Add("display", "none");

                        if (strColId == ((int)MasterEnums.ColId.CREATEDBY).ToString())
                        {
                            grRow.Cells[i].Style.Add("display", "none");
                        }
                    }
                    #endregion

                    // The client cell shows the client id and group id joined by
                    // GetCombinedClientIdGroupId.
                    if (strColId == ((int)MasterEnums.ColId.CLIENTID).ToString())
                    {
                        grRow.Cells[i].Text = GenericMethods.GetCombinedClientIdGroupId(strClientId, strGroupId);
                    }

                    // Gives the row a name attribute of number$type, the form
                    // btnCancelOrders_Click parses from hdTransNoType, and enables the cell's
                    // first control only when the order can be modified. If the Modify column
                    // comes earlier in the loop, the type has already been rewritten (TI/TO to
                    // STP, SI/SO to Switch).
                    if (strColId == ((int)MasterEnums.ColId.CANCEL_BUTTON).ToString())
                    {
                        CheckBox chkCancel = (CheckBox)grRow.Cells[i].Controls[0];
                        grRow.Attributes.Add("name", strTransactionNumber + "$" + strTransactionType);
                        chkCancel.Attributes.Add("onclick", "javascript:return MarkCancelAll(this);");
                        chkCancel.Enabled = bCanModify;
                    }

                    if (strColId == ((int)MasterEnums.ColId.MFVIEW).ToString())
                    {
                        lnkView.Text = "View";
                        lnkView.NavigateUrl = "#";
                        lnkView.CssClass = "lnkTxt";
                        VAL_VIEW_INDEX = i;
                    }

                    // The Modify link is added to its cell now but styled later in the loop. It is
                    // the same object, so the later display settings still apply when the row
                    // renders.
                    if (strColId == ((int)MasterEnums.ColId.MFORDERMODIFY).ToString())
                    {
                        lnkModify.Text = "Modify";
                        lnkModify.NavigateUrl = "#";

                        grRow.Cells[i].Controls.Add(lnkModify);
                        VAL_MODIFY_INDEX = i;

                        // Apostrophes in the scheme name become backticks, and each argument goes
                        // through JavaScriptStringEncode before it is placed in the single-quoted
                        // PopulateScripInOE call.
                        strSchemeName = strSchemeName.Replace('\'', '`');

                        // TI and TO are sent as STP, and SI and SO as Switch, the same grouping
                        // grdOrderBook_RowEditing uses to pick entry pages.
                        if (strTransactionType == "STP" || strTransactionType == "TI" || strTransactionType == "TO")
                        {
                            strTransactionType = "STP";
                        }
                        else if (strTransactionType == "Switch" || strTransactionType == "SI" || strTransactionType == "SO")
                        {
                            strTransactionType = "Switch";
                        }

                        lnkModify.Attributes.Add("onclick", "javascript:return PopulateScripInOE('OB','"
                                                 + HttpUtility.JavaScriptStringEncode(strClientId) + "','" + HttpUtility.JavaScriptStringEncode(strGroupId) + "','" + HttpUtility.JavaScriptStringEncode(strSchemeCode) + "','" + HttpUtility.JavaScriptStringEncode(strSchemeName) + "','" + HttpUtility.JavaScriptStringEncode(strAMCCode) + "','"
                                                 + HttpUtility.JavaScriptStringEncode(strTransactionType) + "','" + HttpUtility.JavaScriptStringEncode(strExchangeCode) + "','2','" + HttpUtility.JavaScriptStringEncode(strOrderType) + "','"
                                                 + HttpUtility.JavaScriptStringEncode(strBeneficiaryId) + "','" + HttpUtility.JavaScriptStringEncode(strAllocationMode) + "','" + HttpUtility.JavaScriptStringEncode(strQuantity) + "','" + HttpUtility.JavaScriptStringEncode(strDPClientId) + "');");
                    }

                    // The AMC name is shortened for the cell, and the full name goes into the
                    // tooltip.
                    if (strColId == "37")
                    {
                        string strAMCName = grRow.Cells[i].Text;
                        grRow.Cells[i].Text = MFCommonMethods.ConvertToShortAMCName(strAMCName);
                        grRow.Cells[i].ToolTip = strAMCName;
                    }

                    // The scheme name becomes a popup link to the scheme view carrying the scheme
                    // code and exchange code; in the Excel export it stays plain text.
                    if (strColId == "36" && bExcelFlag == false)
                    {
                        HyperLink lnkSchemeName = new HyperLink();
                        lnkSchemeName.Text = grRow.Cells[i].Text;
                        string strViewSchemeURL = "../MF/frmViewScheme.aspx?SC=" + strSchemeCode + "&EC=" + strExchangeCode;

                        lnkSchemeName.Attributes.Add("onclick", "javascript:return PopUpVS('" + HttpUtility.JavaScriptStringEncode(strViewSchemeURL) + "','" + HttpUtility.JavaScriptStringEncode(Session.SessionID) + "')");
                        lnkSchemeName.NavigateUrl = "#";
                        lnkSchemeName.CssClass = "mwSymTxt";
                        lnkSchemeName.Target = "_blank";
                        grRow.Cells[i].Controls.Add(lnkSchemeName);
                        grRow.Cells[i].Wrap = true;
                    }

                    #region StateMachine of Modify Button
                    // Modify shows only when the order can be modified and column "59" is "1",
                    // except for BSE SIP orders that are not NEW. CssStyleCollection.Add replaces
                    // an existing key, so a rule later in the loop can override this one; which
                    // rule wins depends on column order.
                    if (strColId == "60")
                    {
                        if (bCanModify)
                        {
                            if (strModifyAllowed == "1")
                            {
                                if (strExchangeCode == ((int)MasterEnums.MFExchange.BSE).ToString() && strOrderStatus != ((int)MasterEnums.OrderBookStatus.NEW).ToString() && strTransactionType == "SIP")
                                {
                                    lnkModify.Style.Add("display", "none");
                                }
                                else
                                {
                                    lnkModify.Style.Add("display", "");
                                }
                            }
                            else
                            {
                                lnkModify.Style.Add("display", "none");
                            }
                        }
                        else
                        {
                            lnkModify.Style.Add("display", "none");
                        }
                    }
                    #endregion

                    // An inactive client hides the Modify link; the status cell itself is always
                    // hidden.
                    if (strColId == ((int)MasterEnums.ColId.Client_Status).ToString())
                    {
                        if (grRow.Cells[i].Text == LoggedinUser.INACTIVE_STATUS.ToString())
                        {
                            lnkModify.Style.Add("display", "none");
                        }
                        grRow.Cells[i].Style.Add("display", "none");
                        VAL_CLIENT_STATUS_INDEX = i;
                    }

                    // A value of "0" hides Modify and disables the row's select checkbox.
                    if (strColId == ((int)MasterEnums.ColId.Client_Not_Allowed_to_Modify).ToString())
                    {
                        if (grRow.Cells[i].Text == "0")
                        {
                            lnkModify.Style.Add("display", "none");
                            chkSelect.Enabled = false;
                        }
                        grRow.Cells[i].Style.Add("display", "none");
                        VAL_CLIENT_MODIFY_NOT_ALLOWED = i;
                    }

                    // Inactive front-end users can neither modify nor select orders. This check
                    // runs on every cell, so it wins over earlier rules whatever the column order.
                    if (GenericConfigManager.IsAdminUser == false && IsInactiveUser)
                    {
                        lnkModify.Style.Add("display", "none");
                        chkSelect.Enabled = false;
                    }

                    // With direct-transfer payment, XIP purchases and SIPs can be neither modified
                    // nor selected. Like the rule above, it is applied on every cell.
                    if (strExchangeCode == ((int)MasterEnums.MFExchange.XIP).ToString() && MFConfigManager.IS_RTA_PAYMENT_MODE_DIRECT_TRANSFER)
                    {
                        if (strTransactionType == "P" || strTransactionType == "SIP")
                        {
                            lnkModify.Style.Add("display", "none");
                            chkSelect.Enabled = false;
                        }
                    }

                    // The beneficiary cell is rebuilt from the NSDL DP id ("433"), NSDL client id
                    // ("44") and beneficiary id ("45") read in the second pass.
                    if (strColId == "45")
                    {
                        grRow.Cells[i].Text = MFCommonMethods.CombineNSDLBeneficiaryId(strNSDLDPId, strNSDLClientId, strBeneficiaryId);
                    }
                }
                #endregion
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmOrderBook.aspx", "AddHideColumns", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, ex);
        }
    }

    #endregion

    /// <summary>
    /// Check if the order can be modified/cancel based on the order status
    /// </summary>
    bool CanCancelModify(string strOrderStatus, string strOrderChannel, int intExchCode, string strCutOffTime, bool bExchOrderDate, string strTransType)
    {
        bool bResult=false;

        #region For Front End & Back End
        // The result is decided by the order status: NEW gives true, while UNPROCESSED, INPROCESS
        // and any other status give false.
        if (strOrderStatus == ((int)MasterEnums.OrderBookStatus.UNPROCESSED).ToString())
            bResult = false;
        else if (strOrderStatus == ((int)MasterEnums.OrderBookStatus.NEW).ToString())
            bResult = true;
        else if (strOrderStatus == ((int)MasterEnums.OrderBookStatus.INPROCESS).ToString())
            bResult = false;
        #endregion

        return bResult;
    }

    #region CreateGrid
    /// <summary>
    /// Generates columns for the grid based on the columns returned from stored procedure
    /// </summary>
    private void CreateGrid(DataTable dtColumnsTable)
    {
        #region DataKey
        // Data keys in this order: 0 is column "32" (order number used by cancel and View), 1 is
        // column "58" (sent by grdOrderBook_RowEditing), and 2 is column "40" (transaction type).
        this.grdOrderBook.DataKeyNames = new String[] { "32", "58", "40" };
        #endregion

        #region Dynamically add columns
        string strIndex = string.Empty;
        int intGridWidth = 0;

        // Nothing is built when the query returns no columns.
        if (dtColumnsTable.Rows.Count > 0)
        {
            // The two client status columns are appended to the column table itself so that fields
            // exist for them. GetAllowedColumnsDictionary has already registered their templates.
            DataRow drClientStatus = dtColumnsTable.NewRow();
            drClientStatus["nColId"] = ((int)MasterEnums.ColId.Client_Status).ToString();
            dtColumnsTable.Rows.Add(drClientStatus);

            DataRow drClientNotAllowedToModify = dtColumnsTable.NewRow();
            drClientNotAllowedToModify["nColId"] = ((int)MasterEnums.ColId.Client_Not_Allowed_to_Modify).ToString();
            dtColumnsTable.Rows.Add(drClientNotAllowedToModify);

            #region Add columns,  create bound columns, set the properties
            foreach (DataRow drcolRow in dtColumnsTable.Rows)
            {
                strIndex = Convert.ToString(drcolRow["nColId"]);

                // The field type depends on the id. MFVIEW becomes a View link button that raises
                // the "View" command, CANCEL_BUTTON becomes a checkbox field, and any other id
                // becomes a bound field whose data field is the id itself. HeaderText is the id in
                // each case; AddHideColumns later turns it into the header cell ID.
                if (strIndex == ((int)MasterEnums.ColId.MFVIEW).ToString())
                {
                    ButtonField colButton = new ButtonField();
                    colButton.ButtonType = ButtonType.Link;
                    colButton.Text = "View";
                    colButton.CommandName = "View";
                    colButton.HeaderText = strIndex;

                    if (dcAllowedColumns.ContainsKey(strIndex))
                    {
                        colButton.HeaderStyle.Width = dcAllowedColumns[strIndex].ColumnWidth;
                    }

                    this.grdOrderBook.Columns.Add(colButton);
                }
                else if (strIndex == ((int)MasterEnums.ColId.CANCEL_BUTTON).ToString())
                {
                    CheckBoxField colCheckBox = new CheckBoxField();
                    colCheckBox.HeaderText = strIndex;

                    if (dcAllowedColumns.ContainsKey(strIndex))
                    {
                        colCheckBox.HeaderStyle.Width = dcAllowedColumns[strIndex].ColumnWidth;
                    }

                    this.grdOrderBook.Columns.Add(colCheckBox);
                }
                else
                {
                    BoundField colBound = new BoundField();
                    colBound.DataField = strIndex;
                    colBound.HeaderText = strIndex;

                    if (dcAllowedColumns.ContainsKey(strIndex))
                    {
                        colBound.HeaderStyle.Width = dcAllowedColumns[strIndex].ColumnWidth;
                    }

                    this.grdOrderBook.Columns.Add(colBound);
                }

                // The width sums only allowed columns, hidden ones included. For example, widths
                // 80 and 120 plus the two 20-pixel client status columns give a 240-pixel grid.
                if (dcAllowedColumns.ContainsKey(strIndex))
                {
                    intGridWidth = intGridWidth + dcAllowedColumns[strIndex].ColumnWidth;
                }
            }

            this.grdOrderBook.Width = Unit.Pixel(intGridWidth);
            #endregion
        }

        #endregion

    }
    #endregion

    #region EnableDisableControls
    protected void EnableDisableTransModeFields()
    {
        // The list is rebuilt for each exchange, with "All" ("A") selected. All exchanges offer
        // Demat (D), Web (P) and Physical (E); XIP offers only Web; any other exchange offers
        // Demat and Physical.
        ddlTransMode.Items.Clear();

        if (this.ddlExchange.SelectedValue == "0")
        {
            this.ddlTransMode.Items.Add(new ListItem("All", "A") { Selected = true });
            this.ddlTransMode.Items.Add(new ListItem("Demat", "D"));
            this.ddlTransMode.Items.Add(new ListItem("Web", "P"));
            this.ddlTransMode.Items.Add(new ListItem("Physical", "E"));
            return;
        }

        if (this.ddlExchange.SelectedValue == ((int)MasterEnums.MFExchange.XIP).ToString())
        {
            this.ddlTransMode.Items.Add(new ListItem("All", "A") { Selected = true });

            this.ddlTransMode.Items.Add(new ListItem("Web", "P"));

            return;
        }
        else
        {
            this.ddlTransMode.Items.Add(new ListItem("All", "A") { Selected = true });
            this.ddlTransMode.Items.Add(new ListItem("Demat", "D"));
            this.ddlTransMode.Items.Add(new ListItem("Physical", "E"));
        }

    }
    #endregion EnableDisableControls

    protected void ddlTransaction_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Rebuilds the sub-transaction filter for the newly chosen transaction type.
        BindMandateType();
    }

    protected void BindMandateType()
    {
        try
        {
            // SIP orders can be filtered by ISIP or XSIP. Any other transaction type resets the
            // list to "ALL" (value "0"), which GetOrderBook passes on as the sub-transaction
            // filter.
            if (ddlTransaction.SelectedValue == "SIP")
            {
                ddlSubTransaction.Items.Clear();
                this.ddlSubTransaction.Items.Add(new ListItem("ALL", "0") { Selected = true });
                this.ddlSubTransaction.Items.Add(new ListItem("ISIP", "ISIP"));
                this.ddlSubTransaction.Items.Add(new ListItem("XSIP", "XSIP"));
            }
            else
            {
               
                ddlSubTransaction.Items.Clear();
                this.ddlSubTransaction.Items.Add(new ListItem("ALL", "0") { Selected = true });
            }
        }
        catch (Exception ex)
        {
            ErrorLog.WriteLog("frmOrderBook.aspx", "BindMandateType", ex.Message);
            return;
        }
    }

}
