/*
 * Holds a shape's text-frame margins, wrap, anchor and line weight, read from an export context,
 * and exposes them through getters. Load fills seven of these values through the Read methods,
 * then validates them with HasGeometry. A shape whose four margins and wrap are all zero is
 * rejected with an ArgumentException. The getters only return meaningful values after Load has
 * run, since the fields otherwise keep their defaults.
 */
using System;
using Aspose.Slides;

internal sealed partial class ShapeFormatLoader
{
    private readonly ExportContext2 context;

    private float marginLeft;

    private float marginTop;

    /// <summary>
    /// A non-zero wrap value alone is enough to make HasGeometry return true.
    /// </summary>
    private int wrap;

    private float marginRight;

    private float marginBottom;

    private Aspose.Slides.TextAnchorType anchor;

    private float lineWeight;

    private Aspose.Slides.FillType fillKind;

    private System.Drawing.Color lineColor;

    private double transparency;

    private Aspose.Slides.LineDashStyle dashStyle;

    internal ShapeFormatLoader(ExportContext2 context)
    {
        this.context = context;
    }

    internal float GetMarginLeft()
    {
        return marginLeft;
    }

    private void SetMarginLeft(float value)
    {
        marginLeft = value;
    }

    internal float GetMarginTop()
    {
        return marginTop;
    }

    private void SetMarginTop(float value)
    {
        marginTop = value;
    }

    internal int GetWrap()
    {
        return wrap;
    }

    private void SetWrap(int value)
    {
        wrap = value;
    }

    internal float GetMarginRight()
    {
        return marginRight;
    }

    private void SetMarginRight(float value)
    {
        marginRight = value;
    }

    internal float GetMarginBottom()
    {
        return marginBottom;
    }

    private void SetMarginBottom(float value)
    {
        marginBottom = value;
    }

    internal TextAnchorType GetAnchor()
    {
        return anchor;
    }

    private void SetAnchor(TextAnchorType value)
    {
        anchor = value;
    }

    internal float GetLineWeight()
    {
        return lineWeight;
    }

    private void SetLineWeight(float value)
    {
        lineWeight = value;
    }

    internal FillType GetFillKind()
    {
        return fillKind;
    }

    private void SetFillKind(FillType value)
    {
        fillKind = value;
    }

    internal System.Drawing.Color GetLineColor()
    {
        return lineColor;
    }

    private void SetLineColor(System.Drawing.Color value)
    {
        lineColor = value;
    }

    internal double GetTransparency()
    {
        return transparency;
    }

    private void SetTransparency(double value)
    {
        transparency = value;
    }

    internal LineDashStyle GetDashStyle()
    {
        return dashStyle;
    }

    private void SetDashStyle(LineDashStyle value)
    {
        dashStyle = value;
    }

    /// <summary>
    /// Returns true if any margin is non-zero, and otherwise only if wrap is non-zero. For example,
    /// all margins 0 with wrap 1 gives true, and all margins 0 with wrap 0 gives false.
    /// </summary>
    internal bool HasGeometry()
    {
        if (GetMarginTop() != 0f
            || GetMarginLeft() != 0f
            || GetMarginBottom() != 0f
            || GetMarginRight() != 0f)
        {
            return true;
        }

        return GetWrap() != 0;
    }

    internal ShapeFormatLoader Load()
    {
        SetMarginLeft(ReadMarginLeft(context));
        SetMarginTop(ReadMarginTop(context));
        SetWrap(ReadWrap(context));
        SetMarginRight(ReadMarginRight(context));
        SetMarginBottom(ReadMarginBottom(context));
        SetAnchor(ReadAnchor(context));
        SetLineWeight(ReadLineWeight(context));
        // The check runs after every read. Anchor and line weight are read but play no part in it,
        // so a shape with zero margins and zero wrap fails whatever its line weight is.
        if (!HasGeometry())
        {
            throw new ArgumentException(
                "File is corrupted. The size (width/height) and position (x/y) of the shape can not be 0.",
                "ShapeFormat");
        }

        // Returns the same instance, so a call such as new ShapeFormatLoader(ctx).Load() can be
        // used directly.
        return this;
    }
}
