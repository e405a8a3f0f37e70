/// <summary>
/// Adds header and trailer extras: ShadowMode as a small int, written as 0 when it is null, and
/// Unknown1 as one byte.
/// </summary>
internal class ShadowModeWriter : Ole2FrameWriter2
{
    protected override void WriteFrameHeaderExtras()
    {
        WriteSmallInt((short)ole2Frame.ShadowMode.GetValueOrDefault());
    }

    protected override void WriteFrameTrailerExtras()
    {
        WriteByte(ole2Frame.Unknown1);
    }
}
