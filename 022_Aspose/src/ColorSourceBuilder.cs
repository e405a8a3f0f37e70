/// <summary>
/// Builds an ImageDataSettings object once, during construction, feeding it values obtained through
/// agsw, three required entries looked up with arip, and an optional color-space value. Each
/// required entry must be a ColorSpaceType2, else AiFormatException is thrown and no builder is
/// returned.
/// </summary>
internal sealed class ColorSourceBuilder : ColorSettingsBase
{
    private ResourceRegistry registry;
    private ImageDataSettings pipeline;

    public ColorSourceBuilder(GlyphTable glyphs, ResourceRegistry registry) : base(glyphs)
    {
        this.registry = registry;
        // Build runs here, so GetPipeline returns a non-null object on every constructed instance.
        this.Build();
    }

    public ImageDataSettings GetPipeline()
    {
        return this.pipeline;
    }

    private void SetPipeline(ImageDataSettings value)
    {
        this.pipeline = value;
    }

    private void Build()
    {
        this.SetPipeline(new ImageDataSettings());
        // oni receives several values in turn, starting with this one, while onj and onk each take
        // one of the required entries.
        this.GetPipeline().oni(this.agsw().wus());
        ColorSpaceType2 item = this.agsw().wur().arip(StringTable.DecodeString(2109501807)) as ColorSpaceType2;
        if (item != null) {
            this.GetPipeline().oni(item.oog());
        } else {
            throw new AiFormatException(StringTable.DecodeString(2109501592));
        }
        item = this.agsw().wur().arip(StringTable.DecodeString(2109501654)) as ColorSpaceType2;
        if (item != null) {
            this.GetPipeline().onj(item.oog());
        } else {
            throw new AiFormatException(StringTable.DecodeString(2109501634));
        }
        item = this.agsw().wur().arip(StringTable.DecodeString(2109501703)) as ColorSpaceType2;
        if (item != null) {
            this.GetPipeline().onk(item.oog());
        } else {
            throw new AiFormatException(StringTable.DecodeString(2109501467));
        }
        // Optional: an IndexPairKey is resolved through the registry, a StringValueHolder is
        // wrapped directly, and any other value adds nothing and raises no error.
        TextBase colorSpace = this.agsw().wur().arip(StringTable.DecodeString(2109498543));
        if (colorSpace is IndexPairKey) {
            this.GetPipeline().oni(new ColorSpaceHandler(this.registry.Resolve((colorSpace as IndexPairKey).ToKey()).arxm(), this.registry));
        }
        if (colorSpace is StringValueHolder) {
            this.GetPipeline().oni(new ColorSpaceHandler(colorSpace as StringValueHolder));
        }
        this.GetPipeline().oni(this.agsw().asco());
        this.GetPipeline().oni(this.agsw().wur().arip(StringTable.DecodeString(2109501535)));
    }
}
