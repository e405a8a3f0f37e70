// Stand-in for the web grid's cell and hyperlink types: a cell position and the links kept per sheet.
using System.Collections.Generic;

namespace Aspose.Cells.GridWeb.Data
{
    public enum HyperlinkActionType { OpenUrl, CellCommand }

    public class WebCell
    {
        public WebCell(int row, int column) { Row = row; Column = column; }
        public int Row { get; private set; }
        public int Column { get; private set; }
    }

    public class Hyperlink
    {
        internal int Row, Column;
        public HyperlinkActionType ActionType { get; set; }
        public string CellCommand { get; set; }
        public string ImageUrl { get; set; }
        public string Target { get; set; }
        public string Text { get; set; }
        public string ToolTip { get; set; }
        public string Url { get; set; }

        internal Hyperlink Clone() { return (Hyperlink)MemberwiseClone(); }
    }

    public class Hyperlinks
    {
        internal readonly List<Hyperlink> Items = new List<Hyperlink>();

        public Hyperlink AddHyperlink(WebCell cell)
        {
            RemoveHyperlink(cell);
            Hyperlink link = new Hyperlink { Row = cell.Row, Column = cell.Column };
            Items.Add(link);
            return link;
        }

        public void RemoveHyperlink(WebCell cell)
        {
            Items.RemoveAll(l => l.Row == cell.Row && l.Column == cell.Column);
        }

        internal Hyperlink Find(int row, int column)
        {
            return Items.Find(l => l.Row == row && l.Column == column);
        }
    }
}
