/// <summary>
/// Writes the DER form of the content without its leading header bytes, or each list element's full
/// encoding when the content is an argument list.
/// </summary>
internal sealed class ContentWriter3 : IStreamLoader
{
    private readonly ResourceKey2 source;
    private readonly NodeBase2 content;

    public ContentWriter3(ResourceKey2 source, NodeBase2 content)
    {
        this.source = source;
        this.content = content;
    }

    public ResourceKey2 Source()
    {
        return this.source;
    }

    public NodeBase2 Content()
    {
        return this.content;
    }

    public void ReadInto(System.IO.Stream stream)
    {
        ArgumentList list = ArgumentList.FromElement(this.Content());
        // Each list element is written with its own full encoding, so no outer header is written.
        if (list != null)
        {
            foreach (NodeBase2 item in list)
            {
                item.WriteEncoded(stream, StringTable2.Lookup(-2077904491));
            }
        }
        else
        {
            byte[] bytes = this.Content().GetEncoded(StringTable2.Lookup(-2077904491));
            int num = 1;
            // Skips byte 0, then byte 1 and, when its high bit is set, the number of length bytes its low bits give. Example: 30 05 …
            // gives num = 2, so writing starts at index 2.
            if ((bytes[num] & 128) != 0)
            {
                num += bytes[num] & 127;
            }
            num++;
            stream.Write(bytes, num, bytes.Length - num);
        }
    }

    public object AsObject()
    {
        return this.Content();
    }
}
