using System;
using System.Web.UI.WebControls;

///<summary>
///The grid's check box column as ASP.NET on .NET has it: a read-only cell without a DataField gets no check box of its own,
///so the page's check box is the cell's first control. Mono's CheckBoxField puts a hidden one in every cell.
///In the global namespace so that the pages' "new CheckBoxField()" takes it before System.Web.UI.WebControls'.
///</summary>
public class CheckBoxField : System.Web.UI.WebControls.CheckBoxField
{
    protected override void InitializeDataCell(DataControlFieldCell cell, DataControlRowState rowState)
    {
        if (DataField.Length > 0)
        {
            base.InitializeDataCell(cell, rowState);
        }
    }

    protected override void OnDataBindField(object sender, EventArgs e)
    {
        if (DataField.Length > 0)
        {
            base.OnDataBindField(sender, e);
        }
    }
}
