/*
 * Applies design commands to a spreadsheet grid control, based on a DesignParameters object found
 * in the request's Context.Items under "Content". On each load, the page reads that object's cmd
 * and runs the matching branch: it copies display and editing settings, imports or saves a file,
 * adds, copies, deletes or renames sheets, or adds or removes a hyperlink on the active cell. Most
 * branches then call clearCmd on the same object. Errors are passed to showMessage instead of
 * escaping the page. Sheet tab clicks report the grid's new active sheet index back through that
 * same shared object.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


using Aspose.Cells.GridWeb;
using Aspose.Cells.GridWeb.Data;
using Aspose.Cells.GridWeb.Design;

namespace DesignWeb
{
    /// <summary>
    /// Code-behind for the design page; every action it takes is driven by whatever
    /// DesignParameters instance another component placed in Context.Items before this page ran.
    /// </summary>
    public class design : System.Web.UI.Page
    {
        /// <summary>
        /// The grid control every command acts on; its WebWorksheets collection and
        /// ActiveSheetIndex decide which sheet the sheet and hyperlink commands touch.
        /// </summary>
        protected Aspose.Cells.GridWeb.GridWeb GridWeb1;
        protected System.Web.UI.WebControls.Button btnSubmit;
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        private void Page_Load(object sender, System.EventArgs e)
        {
            // When no DesignParameters is stored under "Content", dp is null and the page changes
            // nothing on this request.
            DesignParameters dp = (DesignParameters)this.Context.Items["Content"];
            if (dp != null)
            {
                try
                {
                    // Sheet names are rebuilt only on the first request and only for a non-empty
                    // list, so sheets added or edited during postbacks are not overwritten. For
                    // example, names {"A","B"} give exactly two sheets in that order.
                    if (!IsPostBack && dp.SheetNames != null && dp.SheetNames.Length > 0)
                    {
                        this.GridWeb1.WebWorksheets.Clear();
                        foreach (string sn in dp.SheetNames)
                            this.GridWeb1.WebWorksheets.Add(sn);
                    }
                    // Only one command runs per request; the default branch ignores any value not
                    // listed here.
                    switch (dp.cmd)
                    {
                        // Applies the chosen preset style, then copies every display, editing and
                        // row/column range setting from dp onto the grid.
                        case DesignCmd.LoadFile://设置
                            this.GridWeb1.PresetStyle = dp.presetStyle;
                            // With a Custom preset, the style comes from dp.customString, which is
                            // parsed into a template and applied to the grid, on top of the preset
                            // set just before.
                            if (dp.presetStyle == PresetStyle.Custom)
                            {
                                ViewerStyleTemplate style = new ViewerStyleTemplate();
                                style.ParseFromString(dp.customString);
                                style.SetStylesForControl(GridWeb1);
                            }
                            this.GridWeb1.EditMode = dp.EditMode;
                            this.GridWeb1.ForceValidation = dp.ForceValid;
                            this.GridWeb1.ShowDefaultGridLine = dp.ShowDefaultGridLine;
                            this.GridWeb1.ShowSubmitButton = dp.ShowSubmitButton;
                            this.GridWeb1.ShowSaveButton = dp.ShowSaveButton;
                            this.GridWeb1.ShowUndoButton = dp.ShowUndoButton;
                            this.GridWeb1.ShowHeaderBar = dp.ShowHeaderBar;
                            this.GridWeb1.ShowTabBar = dp.ShowTabBar;
                            this.GridWeb1.EnableDoubleClickEvent = dp.EnableDoubleClickEvent;
                            this.GridWeb1.EnablePaging = dp.EnablePaging;
                            this.GridWeb1.EnableStyleDialogbox = dp.EnableStyleDialogbox;
                            this.GridWeb1.EnableClientFreeze = dp.EnableClientFreeze;
                            this.GridWeb1.EnableClientRowOperations = dp.EnableClientRowOperations;
                            this.GridWeb1.EnableClientColumnOperations = dp.EnableClientColumnOperations;
                            this.GridWeb1.EnableClientMergeOperations = dp.EnableClientMergeOperations;
                            this.GridWeb1.MinColumn = dp.MinColumn;
                            this.GridWeb1.MaxColumn = dp.MaxColumn;
                            this.GridWeb1.MinRow = dp.MinRow;
                            this.GridWeb1.MaxRow = dp.MaxRow;
                            this.GridWeb1.PageSize = dp.PageSize;
                            // Called only after every setting has been copied; an exception
                            // earlier in the branch goes to the catch block and skips this call.
                            dp.clearCmd();
                            break;
                        // Reapplies only the preset or custom style. This branch does not call
                        // clearCmd.
                        case DesignCmd.DoubleClick:
                            this.GridWeb1.PresetStyle = dp.presetStyle;
                            if (dp.presetStyle == PresetStyle.Custom)
                            {
                                ViewerStyleTemplate style = new ViewerStyleTemplate();
                                style.ParseFromString(dp.customString);
                                style.SetStylesForControl(GridWeb1);
                            }
                            break;
                        // The import replaces the grid's sheets with the file's contents. The
                        // resulting sheet names are then gathered in collection order and handed
                        // back to dp through loadNewSheets.
                        case DesignCmd.ImportFile:
                            this.GridWeb1.WebWorksheets.ImportExcelFile(dp.fileName);
                            dp.clearCmd();
                            System.Collections.ArrayList sheetNames = new ArrayList();
                            foreach (WebWorksheet sheet in this.GridWeb1.WebWorksheets)
                            {
                                sheetNames.Add(sheet.Name);
                            }
                            // ToArray(typeof(string)) yields a typed array that can be cast to
                            // string[]; if the grid has no sheets, the array is empty.
                            dp.loadNewSheets((string[])sheetNames.ToArray(typeof(string)));
                            break;
                        case DesignCmd.DoImport://No Use
                            dp.clearCmd();
                            break;
                        // Writes all sheets of the grid to dp.fileName.
                        case DesignCmd.SaveFile:
                            this.GridWeb1.WebWorksheets.SaveToExcelFile(dp.fileName);
                            dp.clearCmd();
                            break;
                        case DesignCmd.DoSave://No Use
                            dp.clearCmd();
                            break;
                        // Clears the grid and adds one sheet, which leaves a single blank sheet.
                        case DesignCmd.New:
                            this.GridWeb1.WebWorksheets.Clear();
                            this.GridWeb1.WebWorksheets.Add();
                            dp.clearCmd();
                            break;
                        // Copies the same settings as LoadFile, except for the style.
                        case DesignCmd.CellEdit:
                            this.GridWeb1.EditMode = dp.EditMode;
                            this.GridWeb1.ForceValidation = dp.ForceValid;
                            this.GridWeb1.ShowDefaultGridLine = dp.ShowDefaultGridLine;
                            this.GridWeb1.ShowSubmitButton = dp.ShowSubmitButton;
                            this.GridWeb1.ShowSaveButton = dp.ShowSaveButton;
                            this.GridWeb1.ShowUndoButton = dp.ShowUndoButton;
                            this.GridWeb1.ShowHeaderBar = dp.ShowHeaderBar;
                            this.GridWeb1.ShowTabBar = dp.ShowTabBar;
                            this.GridWeb1.EnableDoubleClickEvent = dp.EnableDoubleClickEvent;
                            this.GridWeb1.EnablePaging = dp.EnablePaging;
                            this.GridWeb1.EnableStyleDialogbox = dp.EnableStyleDialogbox;
                            this.GridWeb1.EnableClientFreeze = dp.EnableClientFreeze;
                            this.GridWeb1.EnableClientRowOperations = dp.EnableClientRowOperations;
                            this.GridWeb1.EnableClientColumnOperations = dp.EnableClientColumnOperations;
                            this.GridWeb1.EnableClientMergeOperations = dp.EnableClientMergeOperations;
                            this.GridWeb1.MinColumn = dp.MinColumn;
                            this.GridWeb1.MaxColumn = dp.MaxColumn;
                            this.GridWeb1.MinRow = dp.MinRow;
                            this.GridWeb1.MaxRow = dp.MaxRow;
                            this.GridWeb1.PageSize = dp.PageSize;
                            dp.clearCmd();
                            break;
                        // Appends a new sheet after the existing ones.
                        case DesignCmd.AddSheet:
                            this.GridWeb1.WebWorksheets.Add();
                            dp.clearCmd();
                            break;
                        case DesignCmd.CopySheet:
                            // Copies the currently active sheet, chosen by its index.
                            this.GridWeb1.WebWorksheets.AddCopy(this.GridWeb1.WebWorksheets.ActiveSheetIndex);
                            dp.clearCmd();
                            break;
                        case DesignCmd.DelSheet:
                            // Removes whichever sheet is active at the time of the request.
                            this.GridWeb1.WebWorksheets.RemoveAt(this.GridWeb1.WebWorksheets.ActiveSheetIndex);
                            // A grid with no sheets gets a fresh one, so at least one sheet always
                            // remains after a delete.
                            if (this.GridWeb1.WebWorksheets.Count == 0)
                            {
                                this.GridWeb1.WebWorksheets.Add();
                            }
                            dp.clearCmd();
                            break;
                        case DesignCmd.RenameSheet:
                            // Renames the active sheet to dp.sheetName.
                            this.GridWeb1.WebWorksheets[this.GridWeb1.WebWorksheets.ActiveSheetIndex].Name = dp.sheetName;
                            dp.clearCmd();
                            break;
                        case DesignCmd.AddHyperlink:
                            // A hyperlink needs a target cell; when ActiveCell is null, the user
                            // is asked to select a cell and no link is created.
                            if (this.GridWeb1.ActiveCell != null)
                            {
                                Aspose.Cells.GridWeb.Data.Hyperlink hlink = this.GridWeb1.WebWorksheets[this.GridWeb1.WebWorksheets.ActiveSheetIndex].Hyperlinks.AddHyperlink(this.GridWeb1.ActiveCell);
                                // Every hyperlink property is taken from dp as given; none of them
                                // is checked here.
                                hlink.ActionType = dp.ActionType;
                                hlink.CellCommand = dp.CellCommand;
                                hlink.ImageUrl = dp.ImageUrl;
                                hlink.Target = dp.Target;
                                hlink.Text = dp.Text;
                                hlink.ToolTip = dp.ToolTip;
                                hlink.Url = dp.Url;
                            }
                            else
                            {
                                dp.showMessage("Please select a cell first!");
                            }
                            dp.clearCmd();
                            break;
                        case DesignCmd.RemoveHyperlink:
                            // Uses the same guard as adding a hyperlink: when ActiveCell is null,
                            // only a message is shown.
                            if (this.GridWeb1.ActiveCell != null)
                            {
                                this.GridWeb1.WebWorksheets[this.GridWeb1.WebWorksheets.ActiveSheetIndex].Hyperlinks.RemoveHyperlink(this.GridWeb1.ActiveCell);
                            }
                            else
                            {
                                dp.showMessage("Please select a cell first!");
                            }
                            dp.clearCmd();
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the branches above is shown through dp.showMessage rather
                    // than an error page; clearCmd is not reached when the failure occurs before
                    // it.
                    dp.showMessage(ex.Message);
                }
            }
        }

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs first, so the Load and SheetTabClick handlers are attached
            // during Init, before the Load stage runs.
            base.OnInit(e);
        }

        /// <summary>
        ///		设计器支持所需的方法 - 不要使用代码编辑器 
        ///		修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.GridWeb1.SheetTabClick += new System.EventHandler(this.GridWeb1_SheetTabClick);
        }

        /// <summary>
        /// Fires when the user switches sheet tabs; it reads the same shared DesignParameters as
        /// Page_Load and does nothing if it is absent.
        /// </summary>
        private void GridWeb1_SheetTabClick(object sender, System.EventArgs e)
        {
            DesignParameters dp = (DesignParameters)this.Context.Items["Content"];
            if (dp != null)
            {
                try
                {
                    // Passes the grid's active sheet index, as it stands after the click, to dp;
                    // any exception is reported through showMessage.
                    dp.changeActiveSheetIndex(this.GridWeb1.ActiveSheetIndex);
                }
                catch (Exception ex)
                {
                    dp.showMessage(ex.Message);
                }
            }
        }
    }
}
