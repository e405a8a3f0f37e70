/*
 * Keeps the border lines of one cell format in an eight-slot array. Slots 0–5 (bottom, diagonal
 * down, diagonal up, left, right, top) are always filled by the constructor. Slots 6 and 7
 * (horizontal, vertical) stay null until the indexer or a setter fills them. The indexer maps a
 * BorderSides value to its slot. The bulk setters and SameAs touch only the first six slots, while
 * HasAnyBorder and CopyFrom also look at the two optional ones. The diagonal getters read the up
 * diagonal when it has a style and otherwise fall back to the down diagonal.
 */
using System.Drawing;
internal sealed class CellBorders
{
    internal bool Dirty;
    [Exclude]
    private CellFormat owner;
    internal BorderLine[] Edges;
    internal CellBorders(CellFormat owner)
    {
        this.owner = owner;
        // Eight slots are allocated but only six are created here, so slots 6 and 7 start null and
        // code reading them directly must check for null.
        this.Edges = new BorderLine[8];
        for (int i = 0; i < 6; i++)
        {
            BorderLine line = new BorderLine(this);
            switch (i)
            {
            case 0:
                line.SetSide(BorderSides.BottomBorder);
                break;
            case 1:
                line.SetSide(BorderSides.DiagonalDown);
                break;
            case 2:
                line.SetSide(BorderSides.DiagonalUp);
                break;
            case 3:
                line.SetSide(BorderSides.LeftBorder);
                break;
            case 4:
                line.SetSide(BorderSides.RightBorder);
                break;
            case 5:
                line.SetSide(BorderSides.TopBorder);
                break;
            }
            this.Edges[i] = line;
        }
    }
    internal CellFormat GetOwner()
    {
        return this.owner;
    }
    /// <summary>
    /// Unlike the indexer, this returns slot 6 as it stands, which may be null.
    /// </summary>
    internal BorderLine GetHorizontal()
    {
        return this.Edges[6];
    }
    internal void SetHorizontal(BorderLine line)
    {
        this.Edges[6] = line;
    }
    internal BorderLine GetVertical()
    {
        return this.Edges[7];
    }
    internal void SetVertical(BorderLine line)
    {
        this.Edges[7] = line;
    }
    /// <summary>
    /// Horizontal and Vertical are created on first read, so this indexer never returns null for
    /// them; any key outside the eight listed returns null.
    /// </summary>
    public BorderLine this[BorderSides key]
    {
        get
        {
            switch (key)
            {
            case BorderSides.BottomBorder:
                return this.Edges[0];
            case BorderSides.DiagonalDown:
                return this.Edges[1];
            case BorderSides.DiagonalUp:
                return this.Edges[2];
            case BorderSides.LeftBorder:
                return this.Edges[3];
            case BorderSides.RightBorder:
                return this.Edges[4];
            case BorderSides.TopBorder:
                return this.Edges[5];
            case BorderSides.Horizontal:
                if (this.Edges[6] == null)
                {
                    this.Edges[6] = new BorderLine(this, BorderSides.Horizontal);
                }
                return this.Edges[6];
            case BorderSides.Vertical:
                if (this.Edges[7] == null)
                {
                    this.Edges[7] = new BorderLine(this, BorderSides.Vertical);
                }
                return this.Edges[7];
            default:
                return null;
            }
        }
    }
    /// <summary>
    /// A line style of 0 counts as no line; the two optional slots are checked for null first
    /// because they may never have been created.
    /// </summary>
    internal bool HasAnyBorder()
    {
        return this.Edges[0].GetLineStyle() != 0 || this.Edges[1].GetLineStyle() != 0 || this.Edges[2].GetLineStyle() != 0 || this.Edges[3].GetLineStyle() != 0 || this.Edges[4].GetLineStyle() != 0 || this.Edges[5].GetLineStyle() != 0 || (this.Edges[6] != null && this.Edges[6].GetLineStyle() != 0) || (this.Edges[7] != null && this.Edges[7].GetLineStyle() != 0);
    }
    /// <summary>
    /// Compares only the six fixed edges. A null other style matches only when this one has no
    /// border at all. Colour is compared only when the style is non-zero, so two bottom edges with
    /// style 0 and different colours still count as the same.
    /// </summary>
    internal bool SameAs(CellBorders style, HeaderOptions cache, HeaderOptions contextCache)
    {
        if (style == null)
        {
            return !this.HasAnyBorder();
        }
        for (int i = 0; i < 6; i++)
        {
            BorderLine line = this.Edges[i];
            BorderLine other = style.Edges[i];
            if (line.GetLineStyle() != other.GetLineStyle())
            {
                return false;
            }
            if (line.GetLineStyle() != 0 && line.LineColor.DiffersFrom(other.LineColor, cache, contextCache))
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Skips slots 1 and 2, so only the four outer edges get the style and colour and the diagonals
    /// keep theirs.
    /// </summary>
    internal void SetStyleAndColor(BorderLineStyle lineType, Color color)
    {
        for (int i = 0; i < 6; i++)
        {
            if (i != 1 && i != 2)
            {
                BorderLine line = this.Edges[i];
                line.SetLineStyle(lineType);
                line.SetColor(color);
            }
        }
    }
    /// <summary>
    /// Unlike SetStyleAndColor, this and SetAllStyle also change both diagonals.
    /// </summary>
    public void SetAllColor(Color color)
    {
        for (int i = 0; i < 6; i++)
        {
            this.Edges[i].SetColor(color);
        }
    }
    public void SetAllStyle(BorderLineStyle lineType)
    {
        for (int i = 0; i < 6; i++)
        {
            this.Edges[i].SetLineStyle(lineType);
        }
    }
    public Color GetDiagonalColor()
    {
        if (this.Edges[2].GetLineStyle() != 0)
        {
            return this.Edges[2].GetColor();
        }
        return this.Edges[1].GetColor();
    }
    /// <summary>
    /// An empty colour or pure black is stored as automatic; any other colour is stored as RGB from
    /// its ARGB value, and both diagonals receive the same colour info.
    /// </summary>
    public void ApplyDiagonalColor(Color color)
    {
        LineColorInfo colorInfo = new LineColorInfo(false);
        if (ColorUtil.IsEmpty(color) || color == Color.Black)
        {
            colorInfo.SetAutomatic(true);
        }
        else
        {
            colorInfo.SetColor(ColorKind.Rgb, color.ToArgb());
        }
        this.Edges[1].LineColor = colorInfo;
        this.Edges[2].LineColor = colorInfo;
    }
    internal LineColorInfo GetDiagonalStyle()
    {
        if (this.Edges[2].GetLineStyle() != 0)
        {
            return this.Edges[2].LineColor;
        }
        return this.Edges[1].LineColor;
    }
    public BorderLineStyle GetEdgeStyle()
    {
        if (this.Edges[2].GetLineStyle() != 0)
        {
            return this.Edges[2].GetLineStyle();
        }
        return this.Edges[1].GetLineStyle();
    }
    public void SetDiagonalStyle(BorderLineStyle lt)
    {
        this.Edges[1].SetLineStyle(lt);
        this.Edges[2].SetLineStyle(lt);
    }
    /// <summary>
    /// Returns a two-bit code: 1 for down only, 2 for up only, 3 for both, 0 for neither; for
    /// example, a styled down diagonal with an unstyled up diagonal gives 1.
    /// </summary>
    internal byte GetDiagonalKind()
    {
        BorderLine down = this[BorderSides.DiagonalDown];
        BorderLine up = this[BorderSides.DiagonalUp];
        if (down.GetLineStyle() != 0)
        {
            if (up.GetLineStyle() != 0)
            {
                return 3;
            }
            return 1;
        }
        if (up.GetLineStyle() != 0)
        {
            return 2;
        }
        return 0;
    }
    /// <summary>
    /// Copies one side's style and colour; for Horizontal or Vertical the indexer creates the line
    /// on either object if it is still null.
    /// </summary>
    internal void CopyEdge(CellBorders style, BorderSides cell)
    {
        BorderSides key = cell;
        this[key].SetLineStyle(style[cell].GetLineStyle());
        this[cell].LineColor.CopyFrom(style[cell].LineColor);
    }
    internal void CopyFrom(CellBorders style, NodeState hide)
    {
        for (int i = 0; i < 6; i++)
        {
            BorderLine line = style.Edges[i];
            this.Edges[i].CopyFrom(line);
        }
        // An optional slot is replaced with a fresh copy only when the source has one; if the
        // source slot is null, the line already held here is left as it is.
        for (int i = 6; i < 8; i++)
        {
            if (style.Edges[i] != null)
            {
                this.Edges[i] = new BorderLine(this);
                this.Edges[i].CopyFrom(style.Edges[i]);
            }
        }
    }
}
