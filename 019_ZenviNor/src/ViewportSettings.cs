/*
 * Reads and writes a viewport's grid frequency and lighting settings, with the same buffering as
 * ViewportLockSettings: the buffer is cleared before reading, and writing is bracketed by
 * StartNewBuffer and CommitBuffer. The overrides for snap spacing and circle sides write rather
 * than read, mirroring field for field what snap base point and lens length read.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ViewportSettings : ViewportShadeSync
{
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    public override void Process(BitWriter5 writer)
    {
        StartNewBuffer();
        base.Process(writer);
        CommitBuffer();
    }

    internal override string ReadText()
    {
        return ReadString();
    }

    internal override void WriteText(string value)
    {
        WriteString(value);
    }

    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        ResetHandleBase();
        base.WriteFields(writer);
    }

    protected override void ReadSnapBasePoint()
    {
        CadViewport viewport = GetViewport();
        viewport.GridFrequency = ReadShort();
    }

    protected override void ReadSnapSpacing()
    {
        // An unset grid frequency is written as 0.
        reader.WriteSmallInt(GetViewport().GridFrequency.GetValueOrDefault());
    }

    protected override void ReadLensLength()
    {
        CadViewport viewport = GetViewport();
        // The fields are read in a fixed order: flag bit, type byte, brightness, contrast, ambient
        // color. ReadCircleSides writes them in the same order, writing any unset value as its
        // default.
        viewport.DefaultLigtingFlag = ReadBit();
        viewport.DefaultLigtingType = (short)ReadByteValue();
        viewport.ViewBrigtness = ReadDoubleField();
        viewport.ViewContrast = ReadDoubleField();
        viewport.AmbientElement1 = ReadColorIndex();
    }

    protected override void ReadCircleSides()
    {
        CadViewport viewport = GetViewport();
        reader.WriteFlag(viewport.DefaultLigtingFlag.GetValueOrDefault());
        // An unset lighting type is written as 0.
        reader.WriteByte((byte)viewport.DefaultLigtingType.GetValueOrDefault());
        reader.WriteDouble(viewport.ViewBrigtness.GetValueOrDefault());
        reader.WriteDouble(viewport.ViewContrast.GetValueOrDefault());
        reader.WriteColor(viewport.AmbientElement1.GetValueOrDefault());
    }
}
