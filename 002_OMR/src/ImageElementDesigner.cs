using Aspose.OMR.Generation;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Generation.MovementVectors;
using System.Drawing;

/// <summary>
/// Image element designer.
/// </summary>
internal sealed class ImageElementDesigner : BaseElementDesigner
{
    #region private fields

    /// <summary>
    /// <see cref="ImageConfig"/> object.
    /// </summary>
    private readonly ImageConfig imageConfig;

    /// <summary>
    /// <see cref="Graphics"/> object.
    /// </summary>
    private readonly Graphics graphics;

    /// <summary>
    /// <see cref="TemplateCreator"/> object.
    /// </summary>
    private readonly TemplateCreator templateCreator;

    /// <summary>
    /// <see cref="DefaultSetter"/> object.
    /// </summary>
    private readonly DefaultSetter defaultSetter;

    /// <summary>
    /// <see cref="ImageDrawer"/> object.
    /// </summary>
    private readonly ImageDrawer imageDrawer;

    #endregion

    #region constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageElementDesigner"/> class.
    /// </summary>
    /// <param name="movementVectors"><see cref="BaseMovementVector"/> object.</param>
    /// <param name="imageConfig"><see cref="ImageConfig"/> object.</param>
    /// <param name="graphics">Reference <see cref="Graphics"/> object.</param>
    /// <param name="templateBuilder">Reference <see cref="TemplateCreator"/> object.</param>
    /// <param name="defaultSetter"><see cref="DefaultSetter"/> object.</param>
    /// <param name="imageDrawer"><see cref="ImageDrawer"/> object.</param>
    public ImageElementDesigner(BaseMovementVector movementVectors, ImageConfig imageConfig, Graphics graphics, TemplateCreator templateBuilder, DefaultSetter defaultSetter, ImageDrawer imageDrawer) : base(movementVectors)
    {
        this.imageConfig = imageConfig;
        this.graphics = graphics;
        this.templateCreator = templateBuilder;
        this.defaultSetter = defaultSetter;
        this.imageDrawer = imageDrawer;
    }

    #endregion

    #region internal methods

    /// <summary>
    /// Makes allocation for image element.
    /// </summary>
    /// <param name="graphic"><see cref="CoordinateMap"/> object.</param>
    /// <returns><see cref="CoordinateMap"/> object.</returns>
    internal override CoordinateMap Allocate(CoordinateMap graphic)
    {
        Current = graphic;

        Image img = this.GetImage();
        CoordinateRectangle pictureRectangle;
        
        // The image is resized only when both width and height are set. A zero in either keeps its
        // native size.
        if (this.imageConfig.Height != 0 && this.imageConfig.Width != 0)
        {
            GrayscaleConverter converter = new GrayscaleConverter(-1, -1, -1);
            // The cast assumes the loaded image is a bitmap.
            Image original = img;
            img = converter.Resize((Bitmap)img, this.imageConfig.Width, this.imageConfig.Height);
            original.Dispose();
        }

        Rectangle q = MovementVector.GetStartCursor(Current.GetMaxSize());
        Rectangle rect = q;
        rect.Size = img.Size;
        // The image is aligned across the secondary axis within the starting cursor strip of the
        // current area.
        rect = MovementVector.AlignChildSecondary(q, rect, this.imageConfig.ImageAlign);
        // A non-negative position overrides alignment on that axis, in absolute coordinates. A
        // negative value means the aligned value is kept.
        if (this.imageConfig.XPosition >= 0)
        {
            rect.X = this.imageConfig.XPosition;
        }

        if (this.imageConfig.YPosition >= 0)
        {
            rect.Y = this.imageConfig.YPosition;
        }

        pictureRectangle = Current.AddGraphic("PICTURE", rect, -1);
        // Drawing is deferred until the rectangle passes validation. The local function captures
        // img, which is the resized image when resizing happened.
        pictureRectangle.OnSuccessfullValidation += DrawPicture;

        void DrawPicture(Rectangle arg)
        {
            this.graphics.DrawImage(img, arg);
        }

        return Current;
    }

    #endregion

    #region private methods

    /// <summary>
    /// Obtains image whether from file path
    /// or from memory stream if naming exists in <see cref="ImageDrawer.Images"/>.
    /// </summary>
    /// <returns><see cref="Image"/> object obtained from file path
    /// or from memory stream if naming exists in <see cref="ImageDrawer.Images"/></returns>
    private Image GetImage()
    {
        // An in-memory image registered under the config's name takes priority over the file path.
        // The path is used only when there is no such entry or the image drawer or its image table
        // is null.
        if (
            this.imageDrawer != null &&
            this.imageDrawer.Images != null &&
            this.imageDrawer.Images.TryGetValue(this.imageConfig.Name, out var stream))
        {
            return Image.FromStream(stream);
        }

        return Image.FromFile(this.imageConfig.Path);
    }

    #endregion
}
