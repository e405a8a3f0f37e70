using System;
using System.Drawing;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Handles one picture group while control words are parsed. ReadProperty records sizes, goal
/// sizes, scales, crops and bitmap fields by name, and loads the image bytes. Nested picture words
/// are counted in nestingDepth, so ApplyPending finishes only at the outermost picture. Finishing
/// sets the shape's size, then stores crop fractions in the drawing defaults, and pops the parent
/// group when this handler owns it. One constructor stores the bytes as a drawing property; the
/// others set the shape's image. LoadImage reads fields such as hasBitmapData and the picture and
/// goal sizes, so those properties must come before the image bytes.
/// </summary>
internal class ImageShapeHandler : ControlWordHandler
{
    private readonly Shape shape;
    
    private readonly int propertyId;

    /// <summary>
    /// False means the bytes are stored under propertyId in the drawing defaults, not set as the
    /// shape's image. In that mode ApplyPending does nothing.
    /// </summary>
    private readonly bool setsImageData;
    
    private readonly bool ownsGroup;

    /// <summary>
    /// Starts true and turns false only when the shape rejects the image bytes. IsIncomplete
    /// reports it.
    /// </summary>
    private bool isComplete;
    
    private bool hasBitmapData;
    
    private int bitsPerPixel;
    
    private int planeCount;
    
    private int widthBytes;
    
    private int pictureWidth;
    
    private int pictureHeight;
    
    private int goalWidth;
    
    private int goalHeight;

    private int scaleX;

    private int scaleY;

    private int cropLeft;

    private int cropRight;

    private int cropTop;

    private int cropBottom;

    private readonly ShapePropertyReader propertyReader;

    private bool isConvertedMetafile;

    private ImageFormat3 imageFormat;

    /// <summary>
    /// Counts Picture words opened inside this picture group. NextHandler raises it and
    /// ApplyPending lowers it, so only the outermost end does the sizing.
    /// </summary>
    private int nestingDepth;
    
    /// <summary>
    /// Property mode: the image bytes go under the given property id, and ownsGroup keeps its
    /// default of false.
    /// </summary>
    internal ImageShapeHandler(ParserContext context, Shape target, int property) : base(context)
    {
        shape = target;
        propertyId = property;
        setsImageData = false;
        propertyReader = new ShapePropertyReader(context);
        isConvertedMetafile = false;
        isComplete = true;
    }

    internal ImageShapeHandler(ParserContext context, Shape target) : this(context, target, false)
    {
    }

    /// <summary>
    /// Image mode: the bytes become the shape's image. When ownsParentGroup is true, the parent
    /// group is popped once the picture is finished.
    /// </summary>
    internal ImageShapeHandler(ParserContext context, Shape target, bool ownsParentGroup) : base(context)
    {
        shape = target;
        ownsGroup = ownsParentGroup;
        setsImageData = true;
        propertyReader = new ShapePropertyReader(context);
        isComplete = true;
    }
    
    internal override void ApplyPending()
    {
        if (GetCurrentWord().GetKind() != NodeKind4.Picture)
        {
            return;
        }
        if (!setsImageData)
        {
            return;
        }
        // The end of a nested picture only undoes its NextHandler increment.
        if (nestingDepth > 0)
        {
            nestingDepth--;
            return;
        }
        // Size is set before crop. Both read the goal sizes and crop values gathered by
        // ReadProperty.
        ApplySize();
        ApplyCrop();
        if (ownsGroup)
        {
            GetParser().PopGroup();
        }
        isComplete = true;
    }

    private static readonly ImageFormat3[] scaledFormats = new ImageFormat3[]
    {
        ImageFormat3.Pict
    };

    private bool ShouldDefaultScale()
    {
        // Default scaling is skipped only for a converted metafile that has no goal size and no
        // picture size. Scales of 0 then make ComputeSize return a zero size.
        if (isConvertedMetafile)
        {
            if (goalWidth <= 0 || goalHeight <= 0)
            {
                return pictureWidth > 0 && pictureHeight > 0;
            }
        }
        return true;
    }

    private void ApplySize()
    {
        int num = 0;
        int num2 = 0;
        // Sources are tried in order: goal size, then picture size (Pict images only), then the
        // image's pixel size. If none applies, width and height stay 0.
        if (goalWidth > 0 && goalHeight > 0)
        {
            num = goalWidth;
            num2 = goalHeight;
        }
        else if (UsesPictureSize())
        {
            // The picture size is divided by 100 before conversion, so a pictureWidth of 2540
            // passes 25.4.
            num = UnitConverter.FromHundredthsMm((double)pictureWidth / 100.0);
            num2 = UnitConverter.FromHundredthsMm((double)pictureHeight / 100.0);
        }
        else if (shape.HasImage())
        {
            ImageSize imageSize = shape.ImageData.ImageSize;
            if (imageSize.GetPixelWidth() > 0 && imageSize.GetPixelHeight() > 0)
            {
                num = imageSize.GetPixelWidth();
                num2 = imageSize.GetPixelHeight();
            }
        }
        if (ShouldDefaultScale())
        {
            if (scaleX <= 0)
            {
                scaleX = 100;
            }
            if (scaleY <= 0)
            {
                scaleY = 100;
            }
        }
        // Crops are subtracted in the units of the size chosen above. A goal width of 2000 with
        // left and right crops of 100 leaves 1800.
        num = num - cropLeft - cropRight;
        num2 = num2 - cropTop - cropBottom;
        SizeF sizeF = ComputeSize(num, num2);
        if (shape.IsTopLevel)
        {
            // Only top-level shapes have the size adjusted for their rotation.
            sizeF = ShapeRecord3.RotateSize(sizeF, shape.Rotation);
        }
        shape.SetWidth(sizeF.Width);
        shape.SetHeight(sizeF.Height);
        shape.UpdateSize();
    }

    private SizeF ComputeSize(int width, int height)
    {
        double num = UnitConverter.ToPoints(width);
        double num2 = UnitConverter.ToPoints(height);
        // 1638 points is the ceiling. A WMF with either side over it gets the default image size
        // on both sides.
        if (imageFormat == ImageFormat3.Wmf)
        {
            if (num > 1638.0 || num2 > 1638.0)
            {
                num = (double)ZenbeMex.Drawing.ShapeBase.DefaultImageSize;
                num2 = (double)ZenbeMex.Drawing.ShapeBase.DefaultImageSize;
            }
        }
        else if (goalWidth > 0 && goalHeight > 0)
        {
            // With a goal size, an oversized side is replaced by the image's own point size and
            // then halved until it fits. For example, 4000 becomes 2000 and then 1000.
            while (num2 > 1638.0)
            {
                num2 = shape.ImageData.ImageSize.HeightPoints;
                while (num2 > 1638.0)
                {
                    num2 /= 2.0;
                }
            }
            while (num > 1638.0)
            {
                num = shape.ImageData.ImageSize.WidthPoints;
                while (num > 1638.0)
                {
                    num /= 2.0;
                }
            }
        }
        else
        {
            // Otherwise both sides are halved together, which keeps the ratio. For example, 4000
            // by 1000 becomes 2000 by 500 and then 1000 by 250.
            while (num > 1638.0 || num2 > 1638.0)
            {
                num /= 2.0;
                num2 /= 2.0;
            }
        }
        // Scales are percentages, so scaleX 50 halves the width.
        num = (double)scaleX * num / 100.0;
        num2 = (double)scaleY * num2 / 100.0;
        return new SizeF((float)num, (float)num2);
    }

    private bool UsesPictureSize()
    {
        bool result = false;
        if (pictureWidth > 0 && pictureHeight > 0 && shape.HasImage())
        {
            // Only formats listed in scaledFormats (just Pict) use the stored picture size.
            foreach (ImageFormat3 format in scaledFormats)
            {
                if (imageFormat == format)
                {
                    result = true;
                }
            }
        }
        return result;
    }

    private void ApplyCrop()
    {
        if (!shape.HasImage())
        {
            return;
        }
        ImageSize imageSize = shape.ImageData.ImageSize;
        if (!imageSize.HasSize())
        {
            return;
        }
        // Crops become fractions of the goal size, or of the pixel size when no goal is set. A
        // left crop of 200 against a goal width of 2000 passes 0.1 to ToFixedPoint. Left and right
        // divide by width; top and bottom divide by height.
        int num = ((goalWidth != 0) ? goalWidth : imageSize.GetPixelWidth());
        int num2 = ((goalHeight != 0) ? goalHeight : imageSize.GetPixelHeight());
        if (cropLeft != 0)
        {
            GetDefaults().SetValue(258, UnitConverter.ToFixedPoint((double)cropLeft / (double)num));
        }
        if (cropRight != 0)
        {
            GetDefaults().SetValue(259, UnitConverter.ToFixedPoint((double)cropRight / (double)num));
        }
        if (cropTop != 0)
        {
            GetDefaults().SetValue(256, UnitConverter.ToFixedPoint((double)cropTop / (double)num2));
        }
        if (cropBottom != 0)
        {
            GetDefaults().SetValue(257, UnitConverter.ToFixedPoint((double)cropBottom / (double)num2));
        }
    }

    internal override void ReadProperty(ByteBuffer3 property)
    {
        ImageData imageData = shape.ImageData;
        string name = property.GetName();
        // A null name skips all the named cases and goes straight to the shared property reader.
        if (name != null)
        {
            if (name == StringTable2.Lookup(-2076633665))
            {
                LoadImage(property.GetBytes());
                return;
            }
            if (name == StringTable2.Lookup(-2076634453))
            {
                // Points the context's border list at all four image borders in left, right, top,
                // bottom order, so the border words that follow apply to each of them. The cases
                // further down point it at a single border.
                Context.GetBorders().Clear();
                Context.GetBorders().Add(imageData.Borders[BorderType.Left]);
                Context.GetBorders().Add(imageData.Borders[BorderType.Right]);
                Context.GetBorders().Add(imageData.Borders[BorderType.Top]);
                Context.GetBorders().Add(imageData.Borders[BorderType.Bottom]);
                return;
            }
            if (name == StringTable2.Lookup(-2076633676))
            {
                pictureWidth = property.GetInt();
                return;
            }
            if (name == StringTable2.Lookup(-2076633696))
            {
                pictureHeight = property.GetInt();
                return;
            }
            if (name == StringTable2.Lookup(-2076634068))
            {
                cropBottom = property.GetInt();
                return;
            }
            // Two property names both set goalWidth. The next pair both set goalHeight.
            if (name == StringTable2.Lookup(-2076633636) || name == StringTable2.Lookup(-2076633652))
            {
                goalWidth = property.GetInt();
                return;
            }
            if (name == StringTable2.Lookup(-2076633604) || name == StringTable2.Lookup(-2076633620))
            {
                goalHeight = property.GetInt();
                return;
            }
            if (name == StringTable2.Lookup(-2076634084))
            {
                cropLeft = property.GetInt();
                return;
            }
            if (name == StringTable2.Lookup(-2076634100))
            {
                cropRight = property.GetInt();
                return;
            }
            if (name == StringTable2.Lookup(-2076634052))
            {
                cropTop = property.GetInt();
                return;
            }
            if (name == StringTable2.Lookup(-2076633998))
            {
                planeCount = property.GetInt();
                return;
            }
            if (name == StringTable2.Lookup(-2076634020))
            {
                scaleX = property.GetInt();
                return;
            }
            if (name == StringTable2.Lookup(-2076634045))
            {
                scaleY = property.GetInt();
                return;
            }
            if (name == StringTable2.Lookup(-2076634015))
            {
                SetBlipFormat(property.GetInt());
                return;
            }
            if (name == StringTable2.Lookup(-2076633966))
            {
                // Only the value 0 is accepted. It marks the bytes as raw bitmap data for
                // LoadImage; any other value throws.
                if (property.GetInt() != 0)
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2076633894));
                }
                hasBitmapData = true;
                return;
            }
            if (name == StringTable2.Lookup(-2076634837))
            {
                Context.GetBorders().Clear();
                Context.GetBorders().Add(imageData.Borders[BorderType.Bottom]);
                return;
            }
            if (name == StringTable2.Lookup(-2076631346))
            {
                Context.GetBorders().Clear();
                Context.GetBorders().Add(imageData.Borders[BorderType.Left]);
                return;
            }
            if (name == StringTable2.Lookup(-2076631321))
            {
                Context.GetBorders().Clear();
                Context.GetBorders().Add(imageData.Borders[BorderType.Right]);
                return;
            }
            if (name == StringTable2.Lookup(-2076634862))
            {
                Context.GetBorders().Clear();
                Context.GetBorders().Add(imageData.Borders[BorderType.Top]);
                return;
            }
            if (name == StringTable2.Lookup(-2076633981))
            {
                bitsPerPixel = property.GetInt();
                return;
            }
            if (name == StringTable2.Lookup(-2076633929))
            {
                widthBytes = property.GetInt();
                return;
            }
        }
        // Names not handled above go to the shared shape property reader, and to HandleUnknown
        // only if that reader does not take them.
        if (!propertyReader.TryRead(property))
        {
            HandleUnknown(property);
        }
    }

    private void SetBlipFormat(int value)
    {
        // Values from 1 through 254 are cast to the format enum. 0, 255 and anything outside that
        // range store Unknown.
        if (value > 0 && value < 255)
        {
            GetDefaults().SetValue(4122, (ImageFormat2)value);
        }
        else
        {
            GetDefaults().SetValue(4122, ImageFormat2.Unknown);
        }
    }

    private void LoadImage(byte[] data)
    {
        // Empty data leaves the shape and the defaults untouched.
        if (data.Length == 0)
        {
            return;
        }
        imageFormat = ImageCodecHelper.DetectFormat(data);
        if (imageFormat == ImageFormat3.Icon)
        {
            // For an icon, only the entry at frameCount - 1 is kept.
            int frameCount = ImageHolder.ReadFrameCount(data);
            data = ImageHolder.ReadIconEntry(data, frameCount - 1);
        }
        if (hasBitmapData)
        {
            // The goal and picture sizes must already be read when hasBitmapData is set. If the
            // bitmap builder returns null, nothing is stored.
            int num2 = (int)(56692.913385826774 / (double)goalWidth * (double)pictureWidth);
            int num3 = (int)(56692.913385826774 / (double)goalHeight * (double)pictureHeight);
            data = ImageCodecHelper.BuildBitmapData(pictureWidth, pictureHeight, num2, num3, planeCount, bitsPerPixel, widthBytes, data);
            if (data == null)
            {
                return;
            }
        }
        else if (ShouldConvertMetafile(data))
        {
            data = ImageCodecHelper.ReencodeBytes(data);
        }
        else if (ImageCodecHelper.IsIconOrWmf(data) || ImageCodecHelper.HasEmfHeader(data))
        {
            // Icon, WMF or EMF bytes are rendered. A non-null result replaces the data and sets
            // isConvertedMetafile, which ShouldDefaultScale checks later.
            GeometryBounds geometry = new GeometryBounds(data);
            byte[] array = geometry.Render();
            if (array != null)
            {
                data = array;
                isConvertedMetafile = true;
            }
        }
        // The header test runs on the bytes as they are after any conversion above.
        if (ImageCodecHelper.HasIconHeader(data))
        {
            ImageInfo2 info = CreateHeaderInfo();
            data = ImageCodecHelper.PrependHeader(data, info);
        }
        if (setsImageData)
        {
            if (!shape.IsWordArt)
            {
                // WordArt shapes never get image bytes, so isComplete stays as it was.
                isComplete = shape.ImageData.TrySetImageBytes(data);
            }
        }
        else
        {
            GetDefaults().SetValue(propertyId, data);
        }
    }

    private bool ShouldConvertMetafile(byte[] data)
    {
        return Context.GetLoadOptions().ConvertMetafilesToPng && ImageCodecHelper.IsJpegFormatBytes(data);
    }

    private ImageInfo2 CreateHeaderInfo()
    {
        ImageInfo2 result;
        // A scale over 100 on either axis uses the raw picture size with 2540.0. Otherwise the
        // picture size divided by 100 is converted to pixels, paired with 96.0.
        if (scaleX > 100 || scaleY > 100)
        {
            result = ImageInfo2.Create(pictureWidth, pictureHeight, 2540.0);
        }
        else
        {
            result = ImageInfo2.Create(UnitConverter.ToPixels((double)pictureWidth / 100.0), UnitConverter.ToPixels((double)pictureHeight / 100.0), 96.0);
        }
        return result;
    }

    internal override ControlWordHandler NextHandler(ControlWord word)
    {
        switch (word.GetKind())
        {
            case NodeKind4.PictureGroup:
                return this;
            case NodeKind4.Picture:
                // A Picture word that opens directly inside a PictureGroup is kept by this handler
                // and counted as nested. ApplyPending matches each increment with a decrement.
                if (GetGroup().GetControlWord().GetKind() == NodeKind4.PictureGroup)
                {
                    nestingDepth++;
                    return this;
                }
                return null;
            case NodeKind4.PictureProperties:
                // Outside a shape group, the properties handler receives the inverse of ownsGroup.
                // Inside one, it always receives false.
                if (Context.GetState().GetCurrentGroup().GetControlWord().GetKind() != NodeKind4.ShapeGroup)
                {
                    return new ShapePropertiesHandler(Context, shape, !ownsGroup);
                }
                return new ShapePropertiesHandler(Context, shape, false);
            case NodeKind4.BlipId:
                return new BlipIdHandler(Context);
            default:
                return null;
        }
    }

    internal override bool IsWrapping()
    {
        return true;
    }

    internal Shape GetShape()
    {
        return shape;
    }

    private DrawingDefaults GetDefaults()
    {
        return shape.GetDrawingDefaults();
    }

    internal bool IsIncomplete()
    {
        return !isComplete;
    }
}
