/// <summary>
/// A raster image entity variant that adds buffer steps around the base read and write. It clears
/// the buffer before reading the body, and it starts a new buffer before processing and commits it
/// afterward. Reading the tail first seeks to the owner handle, and writing fields first resets the
/// handle base. Text uses the string helpers, and the clip boundary flag is a single bit.
/// </summary>
internal class OverlayEntity : RasterImageEntity
{
    public override void ReadBody()
    {
        this.ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer)
    {
        this.StartNewBuffer();
        base.Process(writer);
        this.CommitBuffer();
    }

    internal override string ReadText()
    {
        return this.ReadString();
    }

    internal override void WriteText(string value)
    {
        this.WriteString(value);
    }

    protected override void ReadTail()
    {
        this.SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        this.ResetHandleBase();
        base.WriteFields(writer);
    }

    protected override bool HasClipBoundary()
    {
        return this.ReadBit();
    }

    protected override void __n1644a95c044b1ebce2d43867(bool value)
    {
        this.reader.WriteFlag(value);
    }
}
