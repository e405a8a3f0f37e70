/*
 * Reads an icon header, then as many directory records as the header's image count, in stream
 * order, and wraps them in an IcoImage.
 */
using SelneNo;
using SelneNo.FileFormats.Ico;

internal sealed class IcoLoader : IImageLoader
{
    public IcoLoader()
    {
    }

    public Image Load(StreamContainer a, LoadOptions b)
    {
        IconHeader header = IconHeader.ReadHeader(a);
        RecordHeader4[] array = new RecordHeader4[(int)header.GetImageCount()];
        for (int i = 0; i < header.GetImageCount(); i++)
        {
            array[i] = RecordHeader4.FromStream(a);
        }
        return new IcoImage(array);
    }
}
