/*
 * Save checks the first 12 bytes of a stream for either of two resource-string prefixes, then
 * either stores a nested StreamFormatDetector3 for Clone to return or outputs a CompositeReader as
 * the loader.
 */
using ZenviNor;

internal sealed class FormatDetector7 : IStreamSerializable
{
    private IStreamSerializable detector;

    public IStreamSerializable Clone()
    {
        return detector;
    }

    private void SetDetector(IStreamSerializable value)
    {
        detector = value;
    }

    public void Save(StreamContainer container, out IImageLoader loader)
    {
        loader = null;
        // Clearing first means a rejected or unreadable stream leaves Clone returning null.
        SetDetector(null);
        if (container == null || container.Stream == null || !container.CanRead)
        {
            return;
        }
        int headerLength = 12;
        byte[] header = new byte[headerLength];
        if (container.Read(header, 0, header.Length) >= header.Length)
        {
            string text = ByteArrayReader2.ReadCString(header, 0);
            if (text.StartsWith(ResourceStrings2.GetString(-923393673)) || text.StartsWith(ResourceStrings2.GetString(-923393670)))
            {
                long position = container.Position;
                // A byte of 80 after the header rewinds to the header's start for the nested
                // detector; any other byte restores the position just past the header, un-reading
                // that byte for the reader.
                if (container.ReadByte() == 80)
                {
                    container.Position = position - headerLength;
                    SetDetector(new StreamFormatDetector3());
                }
                else
                {
                    container.Position = position;
                    loader = new CompositeReader(text, new StreamWrapper2(container.Stream));
                }
            }
        }
    }
}
