/*
 * Draws a stamp's bounding rectangle, taken from the sign options, and offers a helper that crops
 * an image to a circle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Options;

internal sealed class StampRenderer : IStampRenderer
{
    private Rectangle bounds;

    public StampRenderer(StampSignOptions options)
    {
        SetBounds(new Rectangle(options.Left, options.Top, options.Width, options.Height));
    }

    public Rectangle GetBounds()
    {
        return bounds;
    }

    public void SetBounds(Rectangle value)
    {
        bounds = value;
    }

    public void Draw(Graphics graphics)
    {
        using (Pen pen = new Pen(Color.Black))
        {
            graphics.DrawRectangle(pen, GetBounds());
        }
    }

    /// <summary>
    /// Returns a new bitmap with the source's size and pixel format. The whole area is filled with
    /// background, then the source is drawn clipped to the inscribed ellipse, so the corners keep
    /// the background. The caller owns and must dispose the result. Graphics.FromImage throws for
    /// indexed pixel formats.
    /// </summary>
    public static Image ClipToCircle(Image source, Color background)
    {
        Image image = new Bitmap(source.Width, source.Height, source.PixelFormat);
        Graphics graphics = Graphics.FromImage(image);
        Brush brush = new SolidBrush(background);
        try
        {
            graphics.FillRectangle(brush, 0, 0, image.Width, image.Height);
        }
        finally
        {
            brush.Dispose();
        }

        using (GraphicsPath graphicsPath = new GraphicsPath())
        {
            graphicsPath.AddEllipse(0, 0, image.Width, image.Height);
            graphics.SetClip(graphicsPath);
            graphics.DrawImage(source, 0, 0);
        }
        graphics.Dispose();
        return image;
    }

    public StampLine Stamp()
    {
        return null;
    }

    public GraphicsPath OutlinePath(Rectangle rectangle)
    {
        return new GraphicsPath();
    }
}
