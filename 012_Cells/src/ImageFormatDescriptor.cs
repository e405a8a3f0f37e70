/// <summary>
/// Pairs a document format, kept in the inherited barr field, with a RenderOptions5 whose image
/// format code is derived from that format. The constructor maps Tiff and Svg directly, and sends
/// Emf, Gif and values 261 to 263 through ToImageFormatCode, also passing CodecHelper.kdi(). Other
/// values with bit 256 set use their low byte as the code, and the rest fall back to Tiff.
/// ToImageFormatCode throws FormulaException for unlisted formats. UpdateFormatFromCodec maps the
/// code back, turning EmfPlus into Emf and unknown codes into Jpg. Wrap returns an existing
/// descriptor or builds one from basg().
/// </summary>
internal class ImageFormatDescriptor : SaveOptions
{
    private RenderOptions5 options;

    private ColorProfile profile;

    public ImageFormatDescriptor()
    {
        this.barr = DocumentFormat.Tiff;
        this.options = new RenderOptions5();
        this.options.bnef(ImageFormatCode.Tiff);
    }

    public ImageFormatDescriptor(DocumentFormat format)
    {
        this.barr = format;
        this.options = new RenderOptions5();
        switch (format)
        {
            case DocumentFormat.Tiff:
                this.options.bnef(ImageFormatCode.Tiff);
                return;
            case DocumentFormat.Emf:
            case DocumentFormat.Gif:
                this.options.bnef(ImageFormatDescriptor.ToImageFormatCode(format));
                this.options.bnef(CodecHelper.kdi());
                return;
            case DocumentFormat.Svg:
                this.options.bnef(ImageFormatCode.Svg);
                this.options.bnef(CodecHelper.kdi());
                return;
        }
        int num = (int)format;
        if (num >= 261 && num <= 263)
        {
            this.options.bnef(ImageFormatDescriptor.ToImageFormatCode(format));
            this.options.bnef(CodecHelper.kdi());
            return;
        }
        if ((num & 256) != 0)
        {
            this.options.bnef((ImageFormatCode)(num & 255));
            return;
        }
        this.options.bnef(ImageFormatCode.Tiff);
    }

    internal override SaveOptions CreateEmpty()
    {
        return new ImageFormatDescriptor();
    }

    private static ImageFormatCode ToImageFormatCode(DocumentFormat format)
    {
        switch (format)
        {
            case DocumentFormat.Tiff:
                return ImageFormatCode.Tiff;
            case DocumentFormat.Svg:
                return ImageFormatCode.Svg;
            case DocumentFormat.Bmp:
                return ImageFormatCode.Bmp;
            case DocumentFormat.Emf:
                return ImageFormatCode.Emf;
            case DocumentFormat.Jpg:
                return ImageFormatCode.Jpeg;
            case DocumentFormat.Png:
                return ImageFormatCode.Png;
            case DocumentFormat.Gif:
                return ImageFormatCode.Gif;
            default:
                throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187855987) + format + StringPool.Lookup(-187855969));
        }
    }

    internal void UpdateFormatFromCodec()
    {
        ImageFormatCode code = this.GetOptions().bneq();
        switch (code)
        {
            case ImageFormatCode.Emf:
            case ImageFormatCode.EmfPlus:
                this.barr = DocumentFormat.Emf;
                return;
            case ImageFormatCode.Jpeg:
                this.barr = DocumentFormat.Jpg;
                return;
            case ImageFormatCode.Png:
                this.barr = DocumentFormat.Png;
                return;
            case ImageFormatCode.Bmp:
                this.barr = DocumentFormat.Bmp;
                return;
            case ImageFormatCode.Gif:
                this.barr = DocumentFormat.Gif;
                return;
            case ImageFormatCode.Tiff:
                this.barr = DocumentFormat.Tiff;
                return;
            case ImageFormatCode.Svg:
                this.barr = DocumentFormat.Svg;
                return;
            default:
                this.barr = DocumentFormat.Jpg;
                return;
        }
    }

    public RenderOptions5 GetOptions()
    {
        return this.options;
    }

    public ColorProfile GetProfile()
    {
        return this.profile;
    }

    public void SetProfile(ColorProfile value)
    {
        this.profile = value;
    }

    internal void CopyFrom(ImageFormatDescriptor source)
    {
        base.mgi(source);
        this.options = source.options;
    }

    internal static ImageFormatDescriptor Wrap(SaveOptions saveOptions)
    {
        ImageFormatDescriptor descriptor = saveOptions as ImageFormatDescriptor;
        if (descriptor != null)
        {
            return descriptor;
        }
        return new ImageFormatDescriptor(saveOptions.basg());
    }
}
