/*
 * Static lookup tables that map pen styles to dash styles and horizontal alignments to string
 * alignments, plus black as the default color. Only five pen styles and three alignments have
 * entries, so indexing with any other key throws KeyNotFoundException. BuildPenDashStyles returns
 * a new dictionary on each call, while PenDashStyles keeps the one built at type initialization.
 */
using SelneNo;
using GalnoRas.Annotation.Models;
using System.Collections.Generic;

internal static class ShapeStyleMaps
{
    public static readonly Color DefaultColor = Color.Black;
    public static readonly Dictionary<PenStyle, DashStyle> PenDashStyles = BuildPenDashStyles();
    public static readonly Dictionary<HorizontalAlignment, StringAlignment> TextAlignments = new Dictionary<HorizontalAlignment, StringAlignment>
    {
        { HorizontalAlignment.Left,  StringAlignment.Near   },
        { HorizontalAlignment.Center,StringAlignment.Center },
        { HorizontalAlignment.Right, StringAlignment.Far    }
    };
    public static Dictionary<PenStyle, DashStyle> BuildPenDashStyles()
    {
        return new Dictionary<PenStyle, DashStyle> { { PenStyle.Solid, DashStyle.Solid }, { PenStyle.Dash, DashStyle.Dash }, { PenStyle.Dot, DashStyle.Dot }, { PenStyle.DashDot, DashStyle.DashDot }, { PenStyle.DashDotDot, DashStyle.DashDotDot } };
    }
}
