<%@ Page Language="C#" Inherits="FT.BasePage" %>
<%@ Import Namespace="System.Data" %>
<script runat="server">
    // The scheme popup of the order book: the scheme SC of exchange EC, from the schemes data.
    protected void Page_Load(object sender, EventArgs e)
    {
        DataTable dtScheme = FT.DBHelper.Fill(FT.SessionManager.GetLoggedinUser.UserInfo.MFConString,
            "SELECT s.nschemecode AS \"Scheme Code\", s.sschemename AS \"Scheme Name\", a.samcname AS \"AMC\", e.sexchangename AS \"Exchange\", s.sisin AS \"ISIN\","
            + " s.soptionname AS \"Option\", CASE WHEN s.bnfo THEN 'Yes' ELSE 'No' END AS \"NFO\", c.scolordisplay AS \"Risk\", s.nminamount AS \"Minimum Amount\", s.nnav AS \"NAV\""
            + " FROM mfschemes s JOIN mfamc a ON a.samccode = s.samccode JOIN mfexchangemaster e ON e.nexchangecode = s.nexchangecode"
            + " LEFT JOIN mfcolorcode c ON c.ncolorcodeid = s.ncolorcodeid WHERE s.nschemecode::text = @p0 AND s.nexchangecode::text = @p1",
            Request.QueryString["SC"] ?? "", Request.QueryString["EC"] ?? "").Tables[0];
        lblMessage.Text = dtScheme.Rows.Count == 0 ? "Scheme not found." : "";
        dvScheme.DataSource = dtScheme;
        dvScheme.DataBind();
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Scheme Details</title></head>
<body style="font-family: Arial, sans-serif; font-size: 12px;">
<form id="frmViewScheme" runat="server">
    <h3>Scheme Details</h3>
    <asp:Label ID="lblMessage" runat="server" ForeColor="#cc0000" />
    <asp:DetailsView ID="dvScheme" runat="server" CellPadding="4" />
</form>
</body>
</html>
