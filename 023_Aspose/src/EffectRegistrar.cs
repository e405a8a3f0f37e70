/// <summary>
/// Registers six codec and format providers with CodecRegistry2 in a fixed order; the class holds
/// no state and its constructor does nothing.
/// </summary>
internal sealed class EffectRegistrar
{
    public EffectRegistrar()
    {
    }
    internal static void RegisterAll()
    {
        CodecRegistry2.Register(new PngCodecFactory());
        CodecRegistry2.Register(new JpegImageFormat());
        CodecRegistry2.Register(new TiffFormat2());
        CodecRegistry2.Register(new PluginFour());
        CodecRegistry2.Register(new PluginFive());
        CodecRegistry2.Register(new DefaultProvider());
    }
}
