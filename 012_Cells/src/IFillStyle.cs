/*
 * Disposable fill description with pen and shape settings, hatch setup, and fore and back
 * CellColor accessors.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

internal interface IFillStyle : IDisposable
{
    IPenSettings GetPenSettings();
    IShapeStyle GetShapeStyle();
    /// <summary>
    /// SetHatch takes System.Drawing Color values, while the fore and back accessors use CellColor.
    /// </summary>
    void SetHatch(Color foreColor, Color backColor, HatchStyle style);
    CellColor GetForeColor();
    void SetForeColor(CellColor color);
    CellColor GetBackColor();
    void SetBackColor(CellColor color);

    [Toggle(true)]
    void Reset();
}
