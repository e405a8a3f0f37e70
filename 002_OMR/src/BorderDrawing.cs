using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Attributes;
using Aspose.OMR.Generation.Config.Enums;

/// <summary>
/// Extension methods that draw a form element's border as plain lines or as short corner arcs, one
/// pen per side.
/// </summary>
internal static class BorderDrawing
{
    internal static void DrawBorder(this Graphics g, Rectangle bounds, BorderAttributes ba)
    {
        // A null attribute set, or BorderType None with no side enabled, draws nothing.
        if (IsAllDisable(ba))
            return;

        // Underline mode draws only the bottom edge with the shared colour and size, ignoring
        // per-side styles and BorderType.
        if (ba.IsUnderlineOnly)
        {
            using (Pen bp = CreatePen(ba))
            {
                var p1 = new Point(bounds.X, bounds.Bottom);
                var p2 = new Point(bounds.Right, bounds.Bottom);
                g.DrawLine(bp, p1, p2);
                return;
            }
        }

        // BorderType None still reaches the square path, but IsDrawBorder is false for every side
        // under None, so nothing is drawn.
        if (ba.BorderType == BorderType.Square || ba.BorderType == BorderType.None) 
			DrawSquareBorder(g, bounds, ba);
        else 
			DrawRoundedBorder(g, bounds, ba);
    }

    /// <summary>
    /// Each enabled side gets two 45-degree arcs, one at each of its corners, rather than a full
    /// rounded rectangle.
    /// </summary>
    private static void DrawRoundedBorder(Graphics g, Rectangle bounds, BorderAttributes ba)
    {
        // One rectangle is reused for every arc, so each arc moves it before use.
        var arcRect = GetArcRectangle(bounds);

        // LeftStyle
        if (IsDrawBorder(ba, ba.LeftStyle))
        {
            using GraphicsPath leftArcs = new GraphicsPath();
            arcRect.Location = new Point(bounds.Left, bounds.Top);
            // A negative sweep runs clockwise on screen, from 225 back to 180 degrees, along the
            // upper-left corner's left half.
            leftArcs.AddArc(arcRect, 225, -45);
            arcRect.Location = new Point(bounds.Left, bounds.Bottom - arcRect.Height);
            leftArcs.AddArc(arcRect, 180, -45);
            using Pen p = CreatePen(ba.LeftStyle, ba);
            g.DrawPath(p, leftArcs);
        }

        // TopStyle
        if (IsDrawBorder(ba, ba.TopStyle))
        {
            using GraphicsPath topArcs = new GraphicsPath();
            arcRect.Location = new Point(bounds.Left, bounds.Top);
            // Starting at 225 and sweeping +45 ends at 270, so the left and top arcs meet at the
            // corner's midpoint.
            topArcs.AddArc(arcRect, 225, 45);
            arcRect.Location = new Point(bounds.Right - arcRect.Width, bounds.Top);
            topArcs.AddArc(arcRect, 270, 45);
            using Pen p = CreatePen(ba.TopStyle, ba);
            g.DrawPath(p, topArcs);
        }

        // RightStyle
        if (IsDrawBorder(ba, ba.RightStyle))
        {
            using GraphicsPath rightArcs = new GraphicsPath();
            arcRect.Location = new Point(bounds.Right - arcRect.Width, bounds.Top);
            rightArcs.AddArc(arcRect, 315, 45);
            arcRect.Location = new Point(bounds.Right - arcRect.Width, bounds.Bottom - arcRect.Height);
            rightArcs.AddArc(arcRect, 0, 45);
            using Pen p = CreatePen(ba.RightStyle, ba);
            g.DrawPath(p, rightArcs);
        }

        // BottomStyle
        if (IsDrawBorder(ba, ba.BottomStyle))
        {
            using GraphicsPath bottomArcs = new GraphicsPath();
            arcRect.Location = new Point(bounds.Right - arcRect.Width, bounds.Bottom - arcRect.Height);
            bottomArcs.AddArc(arcRect, 45, 45);
            arcRect.Location = new Point(bounds.Left, bounds.Bottom - arcRect.Height);
            bottomArcs.AddArc(arcRect, 90, 45);
            using Pen p = CreatePen(ba.BottomStyle, ba);
            g.DrawPath(p, bottomArcs);
        }
    }

    /// <summary>
    /// Each side joins the corner points directly, so adjacent sides share their end pixels.
    /// </summary>
    private static void DrawSquareBorder(Graphics g, Rectangle bounds, BorderAttributes ba)
    {
        var topLeft = new Point(bounds.Left, bounds.Top);
        var topRight = new Point(bounds.Right, bounds.Top);
        var bottomLeft = new Point(bounds.Left, bounds.Bottom);
        var bottomRight = new Point(bounds.Right, bounds.Bottom);

        // TopStyle
        if (IsDrawBorder(ba, ba.TopStyle))
        {
            using Pen p1 = CreatePen(ba.TopStyle, ba);
            g.DrawLine(p1, topLeft, topRight);
        }

        // LeftStyle
        if (IsDrawBorder(ba, ba.LeftStyle))
        {
            using Pen p2 = CreatePen(ba.LeftStyle, ba);
            g.DrawLine(p2, topLeft, bottomLeft);
        }

        // BottomStyle
        if (IsDrawBorder(ba, ba.BottomStyle))
        {
            using Pen p3 = CreatePen(ba.BottomStyle, ba);
            g.DrawLine(p3, bottomLeft, bottomRight);
        }

        // RightStyle
        if (IsDrawBorder(ba, ba.RightStyle))
        {
            using Pen p4 = CreatePen(ba.RightStyle, ba);
            // The right edge runs bottom to top, so a dash pattern would start from the bottom.
            g.DrawLine(p4, bottomRight, topRight);
        }
    }

    private static bool IsAllDisable(BorderAttributes ba)
    {
        if (ba == null)
            return true;

        var isAnyDrawn = IsDrawBorder(ba, ba.TopStyle)
			|| IsDrawBorder(ba, ba.LeftStyle)
			|| IsDrawBorder(ba, ba.BottomStyle)
			|| IsDrawBorder(ba, ba.RightStyle);
        
		if (isAnyDrawn)
			return false;

        return ba.BorderType == BorderType.None;
    }

    /// <summary>
    /// A side with no style of its own follows BorderType alone; a style it has can only switch it
    /// off.
    /// </summary>
    private static bool IsDrawBorder(BorderAttributes baParams, BorderStyle bsParams) => bsParams == null
		? baParams.BorderType != BorderType.None
		: !bsParams.Disable && baParams.BorderType != BorderType.None;

    private static Pen CreatePen(BorderAttributes ba)
    {
        // The colour goes by its enum name, so only names that System.Drawing knows give a visible
        // colour.
        Color c = Color.FromName(ba.BorderColor.ToString());
        return new Pen(c, ba.BorderSize);
    }

    private static Pen CreatePen(BorderStyle bs, BorderAttributes baStorage)
    {
        if (bs == null)
            return CreatePen(baStorage);

        // Zero size or a default colour on a side falls back to the shared attribute value.
        var c = bs.BorderColor != default ? bs.BorderColor : baStorage.BorderColor;
        Color cc = Color.FromName(c.ToString());
        var bz = bs.BorderSize != default ? bs.BorderSize : baStorage.BorderSize;
        return new Pen(cc, bz);
    }

    private static Rectangle GetArcRectangle(Rectangle bounds)
    {
        // Arc diameter is half the height, capped at 40; for a height of 30 this gives 15x15 and
        // for 200 gives 40x40.
        var arcSize = Math.Min(bounds.Height / 2, 40); // arc size is limited to 40x40
        var size = new Size(arcSize, arcSize);
        return new Rectangle(bounds.Location, size);
    }
}
