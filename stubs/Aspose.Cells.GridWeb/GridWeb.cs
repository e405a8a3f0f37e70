// Stand-in for the web spreadsheet grid control: renders the active sheet as an HTML table with sheet tabs, posts back tab and cell clicks, keeps its sheets and settings in the session.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using Aspose.Cells.GridWeb.Data;

namespace Aspose.Cells.GridWeb
{
    public class GridWeb : WebControl, IPostBackEventHandler
    {
        private Hashtable state;

        public event EventHandler SheetTabClick;

        protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

        // Sheets and settings live in the session, so each request finds the grid as the last one left it.
        private Hashtable State
        {
            get
            {
                if (state == null)
                {
                    HttpSessionState session = Context == null ? null : Context.Session;
                    state = session == null ? null : (Hashtable)session["GridWeb:" + UniqueID];
                    if (state == null)
                    {
                        WebWorksheets sheets = new WebWorksheets();
                        sheets.Add();
                        state = new Hashtable { { "WebWorksheets", sheets }, { "Styles", ViewerStyleTemplate.Preset(PresetStyle.Standard) } };
                        if (session != null) session["GridWeb:" + UniqueID] = state;
                    }
                }
                return state;
            }
        }

        private T Get<T>(string name, T value) { return State.ContainsKey(name) ? (T)State[name] : value; }

        public PresetStyle PresetStyle
        {
            get { return Get("PresetStyle", PresetStyle.Standard); }
            set { State["PresetStyle"] = value; State["Styles"] = ViewerStyleTemplate.Preset(value); }
        }
        internal Dictionary<string, string> Styles { get { return (Dictionary<string, string>)State["Styles"]; } }
        public bool EditMode { get { return Get("EditMode", false); } set { State["EditMode"] = value; } }
        public bool ForceValidation { get { return Get("ForceValidation", false); } set { State["ForceValidation"] = value; } }
        public bool ShowDefaultGridLine { get { return Get("ShowDefaultGridLine", true); } set { State["ShowDefaultGridLine"] = value; } }
        public bool ShowSubmitButton { get { return Get("ShowSubmitButton", true); } set { State["ShowSubmitButton"] = value; } }
        public bool ShowSaveButton { get { return Get("ShowSaveButton", false); } set { State["ShowSaveButton"] = value; } }
        public bool ShowUndoButton { get { return Get("ShowUndoButton", false); } set { State["ShowUndoButton"] = value; } }
        public bool ShowHeaderBar { get { return Get("ShowHeaderBar", true); } set { State["ShowHeaderBar"] = value; } }
        public bool ShowTabBar { get { return Get("ShowTabBar", true); } set { State["ShowTabBar"] = value; } }
        public bool EnableDoubleClickEvent { get { return Get("EnableDoubleClickEvent", false); } set { State["EnableDoubleClickEvent"] = value; } }
        public bool EnablePaging { get { return Get("EnablePaging", false); } set { State["EnablePaging"] = value; } }
        public bool EnableStyleDialogbox { get { return Get("EnableStyleDialogbox", false); } set { State["EnableStyleDialogbox"] = value; } }
        public bool EnableClientFreeze { get { return Get("EnableClientFreeze", false); } set { State["EnableClientFreeze"] = value; } }
        public bool EnableClientRowOperations { get { return Get("EnableClientRowOperations", false); } set { State["EnableClientRowOperations"] = value; } }
        public bool EnableClientColumnOperations { get { return Get("EnableClientColumnOperations", false); } set { State["EnableClientColumnOperations"] = value; } }
        public bool EnableClientMergeOperations { get { return Get("EnableClientMergeOperations", false); } set { State["EnableClientMergeOperations"] = value; } }
        // At least MinRow rows and MinColumn columns are shown, at most MaxRow and MaxColumn.
        public int MinColumn { get { return Get("MinColumn", 6); } set { State["MinColumn"] = value; } }
        public int MaxColumn { get { return Get("MaxColumn", 100); } set { State["MaxColumn"] = value; } }
        public int MinRow { get { return Get("MinRow", 10); } set { State["MinRow"] = value; } }
        public int MaxRow { get { return Get("MaxRow", 1000); } set { State["MaxRow"] = value; } }
        public int PageSize { get { return Get("PageSize", 20); } set { State["PageSize"] = value; } }

        public WebWorksheets WebWorksheets { get { return (WebWorksheets)State["WebWorksheets"]; } }
        public int ActiveSheetIndex { get { return WebWorksheets.ActiveSheetIndex; } }
        // The cell last clicked on the active sheet; null until one is clicked.
        public WebCell ActiveCell { get { return (WebCell)State["ActiveCell"]; } }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // In edit mode the cells are inputs named <UniqueID>$<row>_<column>; a postback carries their values.
            string prefix = UniqueID + "$";
            if (Page.IsPostBack && EditMode)
                foreach (string key in Page.Request.Form)
                    if (key != null && key.StartsWith(prefix))
                    {
                        string[] rc = key.Substring(prefix.Length).Split('_');
                        (int, int) at = (int.Parse(rc[0]), int.Parse(rc[1]));
                        string value = Page.Request.Form[key];
                        if (value.Length > 0) WebWorksheets[ActiveSheetIndex].Cells[at] = value;
                        else WebWorksheets[ActiveSheetIndex].Cells.Remove(at);
                    }
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            string[] parts = eventArgument.Split(':');
            if (parts[0] == "tab")
            {
                WebWorksheets.ActiveSheetIndex = int.Parse(parts[1]);
                State.Remove("ActiveCell");
                if (SheetTabClick != null) SheetTabClick(this, EventArgs.Empty);
            }
            else if (parts[0] == "cell")
                State["ActiveCell"] = new WebCell(int.Parse(parts[1]), int.Parse(parts[2]));
        }

        protected override void RenderContents(HtmlTextWriter w)
        {
            WebWorksheets sheets = WebWorksheets;
            WebWorksheet sheet = sheets[sheets.ActiveSheetIndex];
            int rows = MinRow, columns = MinColumn;
            foreach ((int Row, int Column) at in sheet.Cells.Keys)
            {
                rows = Math.Max(rows, at.Row + 1);
                columns = Math.Max(columns, at.Column + 1);
            }
            rows = Math.Min(rows, MaxRow);
            columns = Math.Min(columns, MaxColumn);
            WebCell active = ActiveCell;
            string header = Attr(Styles["HeaderBar"]);
            w.Write("<table border=\"{0}\" cellspacing=\"0\" cellpadding=\"2\">", ShowDefaultGridLine ? 1 : 0);
            if (ShowHeaderBar)
            {
                w.Write("<tr><th style=\"{0}\"></th>", header);
                for (int c = 0; c < columns; c++) w.Write("<th style=\"{0}\">{1}</th>", header, ColumnName(c));
                w.Write("</tr>");
            }
            for (int r = 0; r < rows; r++)
            {
                w.Write("<tr>");
                if (ShowHeaderBar) w.Write("<th style=\"{0}\">{1}</th>", header, r + 1);
                for (int c = 0; c < columns; c++)
                {
                    bool isActive = active != null && active.Row == r && active.Column == c;
                    string value;
                    sheet.Cells.TryGetValue((r, c), out value);
                    Hyperlink link = sheet.Hyperlinks.Find(r, c);
                    w.Write("<td style=\"{0}\"", Attr(Styles[isActive ? "ActiveCell" : "Cell"]));
                    if (!isActive) w.Write(" onclick=\"{0}\"", Attr(Page.ClientScript.GetPostBackEventReference(this, "cell:" + r + ":" + c)));
                    w.Write(">");
                    if (link != null)
                        w.Write("<a href=\"{0}\" target=\"{1}\" title=\"{2}\">{3}</a>", Attr(link.Url), Attr(link.Target), Attr(link.ToolTip),
                            string.IsNullOrEmpty(link.ImageUrl) ? HttpUtility.HtmlEncode(link.Text ?? value) : "<img src=\"" + Attr(link.ImageUrl) + "\" alt=\"" + Attr(link.Text) + "\"/>");
                    else if (EditMode)
                        w.Write("<input name=\"{0}${1}_{2}\" value=\"{3}\"{4}/>", UniqueID, r, c, Attr(value), isActive ? " autofocus" : "");
                    else
                        w.Write(HttpUtility.HtmlEncode(value));
                    w.Write("</td>");
                }
                w.Write("</tr>");
            }
            w.Write("</table>");
            if (ShowTabBar)
            {
                w.Write("<div>");
                for (int i = 0; i < sheets.Count; i++)
                    w.Write("<a href=\"{0}\" style=\"{1}\">{2}</a> ", Attr(Page.ClientScript.GetPostBackClientHyperlink(this, "tab:" + i)),
                        Attr(Styles[i == sheets.ActiveSheetIndex ? "ActiveTab" : "Tab"]), HttpUtility.HtmlEncode(sheets[i].Name));
                w.Write("</div>");
            }
            if (ShowSubmitButton) w.Write("<input type=\"submit\" value=\"Submit\"/>");
        }

        private static string Attr(string value) { return HttpUtility.HtmlAttributeEncode(value ?? ""); }

        private static string ColumnName(int column)
        {
            string name = "";
            for (int n = column + 1; n > 0; n = (n - 1) / 26) name = (char)('A' + (n - 1) % 26) + name;
            return name;
        }
    }
}
