/*
 * Reads the OLE2 frame's shadow mode from a short, and reads a trailing byte into Unknown1.
 */
using ZenviNor.FileFormats.Cad.CadConsts;

internal class Ole2FrameProperties : Ole2FrameEntity
{
    protected override void ReadExtraHeader()
    {
        this.ole2Frame.ShadowMode = (CadShadowMode?)ReadShort();

        return;
    }

    protected override void ReadTrailer()
    {
        this.ole2Frame.Unknown1 = ReadByteValue();
    }
}
