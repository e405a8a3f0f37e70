/*
 * Draws a black outline around an image's bounds, with the pen width taken from the optional
 * "border" parameter and defaulting to 1.
 */
using SelneNo;
using System.Collections.Generic;
internal sealed class BorderRenderer : ImageTransform
{
    private int borderWidth = 1;
    public BorderRenderer(System.Collections.Generic.Dictionary<string, string> parameters) : base(parameters)
    {
        bool flag = parameters.ContainsKey("border");
        if (flag)
        {
            // int.TryParse writes 0 when parsing fails, so a non-numeric "border" value gives
            // width 0 rather than keeping 1.
            int.TryParse(parameters["border"], out this.borderWidth);
        }
    }
    internal override void Apply(SelneNo.Image image, SelneNo.Graphics graphics)
    {
        SelneNo.Pen pen = new SelneNo.Pen(SelneNo.Color.Black, (float)this.borderWidth);
        graphics.DrawRectangle(pen, image.Bounds);
    }
}
