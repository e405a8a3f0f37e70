/*
 * Groups rendering settings as internal fields, each marked Serialized under an opt-in
 * Configuration attribute. Fields without an initializer start at their type defaults, so Opacity
 * and Zoom begin at 0.
 */
using System.Drawing;

[Configuration(FormatKind.OptIn)]
internal sealed partial class RenderOptions2
{
    [Serialized]
    internal TextFillMode Mode;

    [Serialized]
    internal string Caption = "Arial";

    [Serialized]
    internal bool IsEnabled;

    [Serialized]
    internal bool IsVisible;

    [Serialized]
    internal float FontSize = 12.001f;

    [Serialized]
    internal bool IsFilled;

    [Serialized]
    internal bool IsClosed;

    [Serialized]
    internal float Opacity;

    [Serialized]
    internal float Zoom;

    /// <summary>
    /// Color.Empty is not equal to Color.Transparent or to any other color value in System.Drawing
    /// comparisons.
    /// </summary>
    [Serialized]
    internal Color BorderColor = Color.Empty;

    [Serialized]
    internal float LineWidth = 1;

    [Serialized]
    internal Color ForeColor = Color.Black;

    [Serialized]
    internal bool ShowLabels;

    [Serialized]
    internal bool IsLocked;

    [Serialized]
    internal bool Snap;

    [Serialized]
    internal float Tolerance = 0.001f;
}
