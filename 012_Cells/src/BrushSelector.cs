using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Provides background brush properties internally.
/// </summary>
internal sealed class BrushSelector
{
    FillType brushKind;
    GradientCapableBrush hatchBrush;
    FillRenderer solidProvider;
    ImageEffect textureProvider;

    internal FillRenderer GetSolidProvider()
    {
        if (solidProvider == null)
        {
            solidProvider = new FillRenderer();
        }
        return solidProvider;
    }

    internal ImageEffect GetTextureProvider()
    {
        if (textureProvider == null)
        {
            textureProvider = new ImageEffect();
        }
        return textureProvider;
    }

    internal FillType GetBrushKind() {
        return this.brushKind;
    }

    internal void SetBrushKind(FillType kind)
    {
        this.brushKind = kind;
    }

    /// <summary>
    /// Switches to pattern fill. The hatch colours are fixed here and scaled when a brush is made.
    /// </summary>
    internal void SetHatch(System.Drawing.Color color1, System.Drawing.Color color2, HatchStyle hatchStyle)
    {
        brushKind = FillType.PatternFillType;
        this.hatchBrush = new GradientCapableBrush(hatchStyle, color1, color2);
    }

    /// <summary>
    /// Returns <see cref="System.Drawing.Brush"/> object according to area.
    /// </summary>
    /// <param name="format">Format object.</param>
    /// <param name="area">Area to fill.</param>
    /// <param name="scaleX">Scale with x-axis.</param>
    /// <param name="scaleY">Scale with y-axis.</param>
    /// <returns><see cref="System.Drawing.Brush"/> object.</returns>
    public Brush CreateBrush(CellFormat4 format, System.Drawing.Drawing2D.GraphicsPath area, float scaleX, float scaleY) {
        switch (brushKind) {
            case FillType.GradientFillType:
                // Uses GetSolidProvider, so the provider is created when it does not exist yet.
                return GetSolidProvider().CreateBrush(format, area, scaleX, scaleY);
            case FillType.TextureFillType:
            case FillType.PatternFillType:
                return CreatePathBrush(area, false, 1);
        }
        // Kinds not handled above fall back to white.
        return new SolidBrush(Color.White);
    }

    /// <summary>
    /// Returns <see cref="System.Drawing.Brush"/> object according to area.
    /// </summary>
    /// <param name="rect">The Object Rectangle.</param>
    /// <returns><see cref="System.Drawing.Brush"/> object.</returns>
    public Brush CreateRectBrush(System.Drawing.RectangleF rect)
    {
        System.Drawing.Drawing2D.GraphicsPath area = new System.Drawing.Drawing2D.GraphicsPath();
        area.AddRectangle(rect);
        return CreatePathBrush(area, false, 1);
    }

    /// <summary>
    /// Returns Brush object according to area.
    /// </summary>
    /// <param name="graphicsPath">Object area.</param>
    /// <param name="opacity">Indicates opacity.</param>
    /// <param name="opacityScale">Indicates scale with opacity.</param>
    /// <returns>Returns Brush object according to area.</returns>
    public Brush CreatePathBrush(System.Drawing.Drawing2D.GraphicsPath graphicsPath, bool opacity, float opacityScale) {
        return CreateContextBrush(graphicsPath, null, opacity, opacityScale);
    }

    /// <summary>
    /// Returns Brush object according to area.
    /// </summary>
    /// <param name="graphicsPath">Areas of background shape.</param>
    /// <param name="outline">The outline pen.</param>
    /// <param name="opacity">Indicates opacity.</param>
    /// <param name="opacityScale">Indicates scale with opacity.</param>
    /// <returns>Returns Brush object according to area.</returns>
    public Brush CreateContextBrush(System.Drawing.Drawing2D.GraphicsPath graphicsPath, OutlinePen outline, bool opacity, float opacityScale) {
        switch (brushKind) {
            case FillType.GradientFillType:
                return GetSolidProvider().CreateBrush(graphicsPath, null, opacity, opacityScale);
            case FillType.PatternFillType:
                // Only RGB is scaled by opacityScale and alpha is kept. For example, R 200 at 0.5
                // becomes 100. A scale above 1 can push a channel past 255, which FromArgb
                // rejects.
                Color color1 = hatchBrush.GetForeColor();
                Color color2 = hatchBrush.GetBackColor();
                Color c1 = Color.FromArgb(color1.A, (int)(color1.R * opacityScale), (int)(color1.G * opacityScale), (int)(color1.B * opacityScale));
                Color c2 = Color.FromArgb(color2.A, (int)(color2.R * opacityScale), (int)(color2.G * opacityScale), (int)(color2.B * opacityScale));
                return new GradientCapableBrush(hatchBrush.GetHatchStyle(), c1, c2);
            case FillType.TextureFillType:
                return GetTextureProvider().CreateBrush(graphicsPath, opacityScale);
        }
        return new SolidBrush(Color.White);
    }
}
