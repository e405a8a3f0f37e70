using System;
using SelneNo;

internal sealed class ColorShape : ColorRendererBase, IGraphicsRenderer
{
    #region Methods
    
    public override void Draw(SelneNo.Image image)
    {
        if (image == null)
        {
            throw new ArgumentNullException("image");
        }
        if (!(image.GetOriginalImageContainer(null) is RasterImage cached))
        {
            throw new SelneNo.CoreExceptions.ImageException("Image support images only");
        }
        int x;
        Rectangle rect = cached.Bounds;
        int[] buffer = new int[rect.Width * rect.Height];
        var arg = GetFillColor().ToArgb();
        if (GetFillColor().A == 0)
        {
            arg = 0;
        }
        if (arg != 0)
        {
            for (x = 0; x < buffer.Length; x++)
            {
                buffer[x] = arg;
            }
        }
        cached.SaveArgb32Pixels(rect, buffer);
    }

    protected override void DrawWithColor(System.Drawing.Graphics graphics, System.Drawing.Color backColor)
    {
        graphics.Clear(backColor);
    }
    
    public void Render(SelneNo.Graphics graphics)
    {
        graphics.GetRootCanvas().ClearChildren();
        graphics.SetCurrentCanvas(graphics.GetRootCanvas());
    }

    #endregion

}
