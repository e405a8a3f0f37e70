using System.IO;

internal sealed class SkipOffsetWriter : SkipWriterBase
{
    public SkipOffsetWriter()
    {
    }

    protected override bool vUSiFv(IEntryStore d, BinaryWriter v)
    {
        // if data shifted we have to add same value to current position
        if (d.itp() != 0)
        {
            v.BaseStream.Seek(d.itp(), SeekOrigin.Current);
        }

        // Always reports success; a zero shift leaves the stream position where it was.
        return true;
    }
}
