/*
 * Writes the loader's payload to a page output stream, either directly when a resource flag is set
 * or through a BitmapEncoder wrapper built with a text setting.
 */
#nullable disable

internal sealed class ContentStreamWriter : PngViewBase
{
    private readonly ViewInfoLoader2 loader;

    private ViewInfoLoader2 GetLoader()
    {
        return loader;
    }

    protected internal override void WritePageStream(int pageNumber, System.IO.Stream output)
    {
        if (ResourceLoader.ReadFlagOne())
        {
            GetLoader().Payload().WriteTo(output);
            return;
        }
        // The using block disposes the encoder once it has written to output.
        using (BitmapEncoder encoder = StreamFactory.WrapStream(GetLoader().Payload(), ResourceLoader.ReadTextSetting()))
        {
            encoder.WriteTo(output);
        }
    }
}
