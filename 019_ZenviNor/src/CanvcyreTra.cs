/*
 * Builds a layer image from a rectangle. The chunk list opens with a solid or dashed source and
 * continues with default items, and the image gets its edges, size, name, full opacity and four
 * blank channel buffers. CreateCanvas runs CreateChunks, stores the chunks on a new image, then
 * calls InitializePlanes on that same instance.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class CanvcyreTra
{
    internal static int GetFormatSignature()
    {
        return 0x3842494D;
    }

    internal static ImageSource CreateCanvas(int count, PsdLayerInfo layerInfo, string name, ZenviNor.Rectangle bounds, bool dashed)
    {
        var tmpArr = CreateChunks(count, bounds, dashed);
        var tmpBmp = new ImageSource();
        tmpBmp.SetChunks(tmpArr);
        var fill = tmpBmp;
        // fill is the same reference as tmpBmp, so the planes are set on the image that is
        // returned.
        InitializePlanes(fill, name, bounds);
        return tmpBmp;
    }

    internal static void InitializePlanes(ImageSource image, string name, ZenviNor.Rectangle bounds)
    {
        image.SetTop(bounds.Top);
        image.SetLeft(bounds.Left);
        image.SetBottom(bounds.Bottom);
        image.SetRight(bounds.Right);
        image.GetSize().SetWidth(bounds.Width);
        image.GetSize().SetHeight(bounds.Height);
        image.SetObjectKind(ObjectKind3.Layer);
        image.SetName(name);
        image.SetOpacity(255);
        image.SetVisible(true);
        int total = bounds.Width * bounds.Height;
        var channels = new PsdChannelInfo[4];
        for (int i = 0; i < channels.Length; i++)
        {
            var channel = new PsdChannelInfo();
            // Channel ids run -1, 0, 1, 2. Each channel owns separate data and extra-data buffers
            // of width * height bytes, so 10 x 4 bounds give two 40-byte arrays per channel.
            channel.SetChannelId((short)(i - 1));
            channel.SetData(new byte[total]);
            channel.SetExtraData(new byte[total]);
            channels[i] = channel;
        }
        image.SetChannels(channels);
    }

    private static ChunkDescriptor[] CreateChunks(int count, ZenviNor.Rectangle bounds, bool dashed)
    {
        FormatSignature2 first;
        if (!dashed)
            first = ValueFactory3.WrapSource(ResourceKind.Solid);
        else
            first = ValueFactory3.WrapSource(ResourceKind.Dash);

        // The chosen solid or dash source always comes first, followed by count default items.
        var lst = new System.Collections.Generic.List<ChunkDescriptor>() { first };
        lst.AddRange(ValueFactory3.CreateDefaultItems(count));
        return lst.ToArray();
    }
}
