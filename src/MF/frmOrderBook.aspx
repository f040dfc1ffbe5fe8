<%@ Page Language="C#" AutoEventWireup="true" CodeFile="frmorderbook.aspx.cs" Inherits="MF_frmOrderBook" %>
<%@ Register TagPrefix="ft" Namespace="FT" Assembly="FT" %>
<%@ Register TagPrefix="uc" TagName="ClientIdSearch" Src="~/UserControls/ClientIdSearchUC.ascx" %>
<!DOCTYPE html>
<html>
<head>
    <title>MF Order Book</title>
    <style type="text/css">
        body { font-family: Arial, sans-serif; font-size: 12px; }
        .filter div { display: inline-block; margin: 2px 6px 2px 0; vertical-align: middle; }
        .txtLf { text-align: left; } .txtRt { text-align: right; } .txtCt { text-align: center; }
        .grid th { background: #dde4ee; } .grid td { border-bottom: 1px solid #ddd; }
        .msg { color: #c00; }
    </style>
</head>
<body>
<form id="frmOrderBook" runat="server">
    <asp:ScriptManager ID="smOrderBook" runat="server" />
    <asp:HiddenField ID="hdAdminUser" runat="server" />
    <asp:HiddenField ID="hdDivScheme" runat="server" />
    <asp:HiddenField ID="hdExchangeAllowed" runat="server" />
    <asp:HiddenField ID="hdFilter" runat="server" />
    <asp:HiddenField ID="hdTransNoType" runat="server" />
    <h3>Order Book</h3>
    <asp:Panel ID="pnlOrderBook" runat="server">
        <div id="divFilter1" runat="server" class="filter">
            <div>Exchange <asp:DropDownList ID="ddlExchange" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlExchange_SelectedIndexChanged" /></div>
            <div>Transaction <asp:DropDownList ID="ddlTransaction" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlTransaction_SelectedIndexChanged" />
                <asp:DropDownList ID="ddlSubTransaction" runat="server" /></div>
            <div>From <ft:DateTextBox ID="txtFromDate" runat="server" Width="80px" /> <ft:TimePicker ID="tpStartTime" runat="server" Width="60px" /></div>
            <div>To <ft:DateTextBox ID="txtToDate" runat="server" Width="80px" /> <ft:TimePicker ID="tpEndTime" runat="server" Width="60px" /></div>
            <div id="divClientId" runat="server" visible="false"><uc:ClientIdSearch ID="ClientIdSearchUC" runat="server" /></div>
            <div><asp:Button ID="btnSubmit" runat="server" Text="Submit" OnClick="btnSubmit_Click" />
                <asp:Button ID="btnClear" runat="server" Text="Clear" OnClick="btnClear_Click" />
                <a href="#" id="lnkFilter" onclick="return ToggleFilter();">More filters</a></div>
        </div>
        <div id="div3" runat="server"><b>More filters</b></div>
        <div id="divFilter2" runat="server" class="filter">
            <div>AMC <asp:DropDownList ID="ddlAMCName" runat="server" /></div>
            <div id="divMode" runat="server">Mode <asp:DropDownList ID="ddlTransMode" runat="server" /></div>
            <div>Status <asp:DropDownList ID="ddlOrderStatus" runat="server" /></div>
            <div id="divScheme" runat="server">Scheme Name <asp:TextBox ID="txtSchemeName" runat="server" />
                <asp:RadioButtonList ID="rdlstNFO" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                    <asp:ListItem Text="All" Value="0" Selected="True" /><asp:ListItem Text="NFO" Value="1" />
                </asp:RadioButtonList></div>
            <div>Transaction No <asp:TextBox ID="txtTransactionNo" runat="server" Width="90px" /></div>
            <div id="divSubBrokerlbl" runat="server" style="display:none">Sub-Broker</div>
            <div id="divSubBroker" runat="server" style="display:none"><asp:DropDownList ID="ddlSubBroker" runat="server">
                <asp:ListItem Text="All" Value="0" /><asp:ListItem Text="Direct" Value="1" /><asp:ListItem Text="Sub-Broker" Value="2" />
            </asp:DropDownList></div>
            <div id="divSBLabel" runat="server" style="display:none">Sub-Broker Id</div>
            <div id="divSBTextbox" runat="server" style="display:none"><asp:TextBox ID="txtSubBrokerId" runat="server" Width="80px" /></div>
            <div id="divSBCLabel" runat="server" style="display:none">Sub-Broker Code</div>
            <div id="divSBCTextbox" runat="server" style="display:none"><asp:TextBox ID="txtSubBrokerCode" runat="server" Width="80px" /></div>
            <div id="divColorCodeAll" runat="server">Risk <asp:DropDownList ID="ddlColorCodeAll" runat="server" /></div>
        </div>
        <p><asp:Label ID="lblMessage" runat="server" CssClass="msg" EnableViewState="false" /></p>
        <p><asp:ImageButton ID="imgExcel" runat="server" AlternateText="Excel" ToolTip="Export to Excel" OnClick="imgExcel_Click" />
            <asp:ImageButton ID="imgPrint" runat="server" AlternateText="Print" ToolTip="Print" OnClientClick="window.print(); return false;" />
            <asp:Button ID="btnCancelOrders" runat="server" Text="Cancel Orders" OnClick="btnCancelOrders_Click" /></p>
        <asp:GridView ID="grdOrderBook" runat="server" AutoGenerateColumns="false" AllowPaging="true" CssClass="grid"
            OnPageIndexChanging="grdOrderBook_PageIndexChanging" OnRowDataBound="grdOrderBook_RowDataBound" OnRowEditing="grdOrderBook_RowEditing"
            OnRowCancelingEdit="grdOrderBook_RowCancelingEdit" OnRowCreated="grdOrderBook_RowCreated" OnRowCommand="grdOrderBook_RowCommand" />
    </asp:Panel>
    <asp:Panel ID="pnlOrderDetails" runat="server" Visible="false">
        <asp:MultiView ID="mvViewOrder" runat="server" EnableViewState="false">
            <asp:View ID="vwMandateOrder" runat="server">
                <table>
                    <tr id="trClientId" runat="server" visible="false"><td>Client Id:</td><td><asp:Label ID="lblUserIdVal" runat="server" /></td></tr>
                    <tr><td>Transaction Type:</td><td><asp:Label ID="lblTransTypeVal" runat="server" /></td></tr>
                    <tr><td><asp:Label ID="lblSchemeCode" runat="server" Text="Scheme Code:" /></td><td><asp:Label ID="lblSchemeCodeVal" runat="server" /></td></tr>
                    <tr><td><asp:Label ID="lblSchemeName" runat="server" Text="Scheme Name:" /></td><td><asp:Label ID="lblSchemeNameVal" runat="server" /></td></tr>
                    <tr><td><asp:Label ID="lblReinvFlag" runat="server" Text="Dividend Option:" /></td><td><asp:Label ID="lblReinvFlagVal" runat="server" /></td></tr>
                    <tr><td colspan="2"><div id="divInSchemeName" runat="server" visible="false">Transfer-In Scheme Code: <asp:Label ID="lblInSchemeCodeVal" runat="server" /><br />
                        Target Scheme Name: <asp:Label ID="lblInSchemeNameVal" runat="server" /></div>
                        <div id="divInReinvFlag" runat="server" visible="false"><asp:Label ID="lblInReinvFlag" runat="server" /> <asp:Label ID="lblInReinvFlagVal" runat="server" /></div></td></tr>
                    <tr><td>Total Amount:</td><td><asp:Label ID="lblTotAmt" runat="server" /></td></tr>
                    <tr><td>Installment Amount:</td><td><asp:Label ID="lblInstAmt" runat="server" /></td></tr>
                    <tr><td>Frequency:</td><td><asp:Label ID="lblFreqVal" runat="server" /></td></tr>
                    <tr><td>Start Date:</td><td><asp:Label ID="lblStartDateVal" runat="server" /></td></tr>
                    <tr><td>Total Dues:</td><td><asp:Label ID="lblTotalDueVal" runat="server" /></td></tr>
                    <tr><td>Remaining Dues:</td><td><asp:Label ID="lblRemainDueVal" runat="server" /></td></tr>
                    <tr><td>Next Transaction Date:</td><td><asp:Label ID="lblNxtTransDateVal" runat="server" /></td></tr>
                    <tr><td>SIP Registration No:</td><td><asp:Label ID="lblSIPREGNO" runat="server" /></td></tr>
                    <tr><td colspan="2"><div id="divOption" runat="server" visible="false">Option: <asp:Label ID="lblOptionVal" runat="server" /></div></td></tr>
                    <tr id="trTransMode" runat="server"><td>Transaction Mode:</td><td><asp:Label ID="lblTransMode" runat="server" /></td></tr>
                    <tr><td>Mandate Id:</td><td><asp:Label ID="lblMandateId" runat="server" /></td></tr>
                    <tr><td>Sub Transaction Type:</td><td><asp:Label ID="lblSubTransTypeVal" runat="server" /></td></tr>
                    <tr><td>Remarks:</td><td><asp:Label ID="lblRemarks" runat="server" /></td></tr>
                </table>
            </asp:View>
            <asp:View ID="vwOtherOrder" runat="server">
                <table>
                    <tr id="trOtherClientId" runat="server" visible="false"><td>Client Id:</td><td><asp:Label ID="lblOtherUserIdVal" runat="server" /></td></tr>
                    <tr><td>Scheme Code:</td><td><asp:Label ID="lblOtherSchemeCodeVal" runat="server" /></td></tr>
                    <tr><td>Scheme Name:</td><td><asp:Label ID="lblOtherSchemeNameVal" runat="server" /></td></tr>
                    <tr><td>Transaction Type:</td><td><asp:Label ID="lblOtherTransTypeVal" runat="server" /></td></tr>
                    <tr><td>Amount:</td><td><asp:Label ID="lblOtherTotAmtVal" runat="server" /></td></tr>
                    <tr><td colspan="2"><div id="divUnits" runat="server" visible="false">Units: <asp:Label ID="lblOtherUnitsVal" runat="server" /></div></td></tr>
                    <tr id="trOtherTransMode" runat="server"><td>Transaction Mode:</td><td><asp:Label ID="lblOtherTransMode" runat="server" /></td></tr>
                    <tr id="trOtherExchOrderNo" runat="server"><td>Exchange Order No:</td><td><asp:Label ID="lblOtherExchOrderNo" runat="server" /></td></tr>
                    <tr id="trOtherPurType" runat="server"><td>Purchase Type:</td><td><asp:Label ID="lblOtherPurType" runat="server" /></td></tr>
                    <tr><td>Account Closed:</td><td><asp:Label ID="lblOtherAccClosed" runat="server" /></td></tr>
                    <tr><td>Remarks:</td><td><asp:Label ID="lblOtherRemarks" runat="server" /></td></tr>
                </table>
            </asp:View>
        </asp:MultiView>
        <asp:Panel ID="pnlAMCDetails" runat="server" Visible="false" EnableViewState="false">
            <table>
                <tr><td>Confirmed NAV:</td><td><asp:Label ID="lblRevNAVPrice" runat="server" /></td></tr>
                <tr><td>Confirmed Units:</td><td><asp:Label ID="lblRevTrxnUnits" runat="server" /></td></tr>
                <tr><td>Confirmed Amount:</td><td><asp:Label ID="lblRevTrxnAmount" runat="server" /></td></tr>
                <tr><td>Value Date:</td><td><asp:Label ID="lblRevValueDate" runat="server" /></td></tr>
            </table>
        </asp:Panel>
        <asp:Button ID="btnBackOB" runat="server" Text="Back" OnClick="btnBackOB_Click" />
    </asp:Panel>
    <script type="text/javascript">
        function $id(id) { return document.getElementById(id); }

        // Folds ("1") or opens ("0") the more-filters part; hdFilter keeps it across postbacks.
        function ToggleFilter() {
            var hd = $id('<%= hdFilter.ClientID %>'), open = hd.value == '1';
            hd.value = open ? '0' : '1';
            $id('<%= div3.ClientID %>').style.display = open ? '' : 'none';
            $id('<%= divFilter2.ClientID %>').style.display = open ? '' : 'none';
            return false;
        }

        function EnDisSubbroker() {
            var show = $id('<%= ddlSubBroker.ClientID %>').value == '2' ? 'block' : 'none';
            ['<%= divSBLabel.ClientID %>', '<%= divSBTextbox.ClientID %>', '<%= divSBCLabel.ClientID %>', '<%= divSBCTextbox.ClientID %>']
                .forEach(function (id) { $id(id).style.display = show; });
            return true;
        }

        // The rows' cancel check boxes; each row's name is "seq$type".
        function CancelBoxes() {
            return document.querySelectorAll('#<%= grdOrderBook.ClientID %> tr[name] input[type=checkbox]');
        }

        // Keeps hdTransNoType as "|seq$type|seq$type" of the ticked rows.
        function MarkCancelAll(el) {
            var value = '';
            CancelBoxes().forEach(function (chk) {
                if (chk.checked && !chk.disabled) value += '|' + chk.closest('tr').getAttribute('name');
            });
            $id('<%= hdTransNoType.ClientID %>').value = value;
            return true;
        }

        function SelectCancelOrders(el) {
            var all = el.tagName == 'INPUT' ? el : el.querySelector('input');
            CancelBoxes().forEach(function (chk) { if (!chk.disabled) chk.checked = all.checked; });
            return MarkCancelAll(el);
        }

        function PopUpVS(url, id) {
            window.open(url, 'ViewScheme', 'width=700,height=450,scrollbars=yes,resizable=yes');
            return false;
        }

        MarkCancelAll();
    </script>
</form>
</body>
</html>
