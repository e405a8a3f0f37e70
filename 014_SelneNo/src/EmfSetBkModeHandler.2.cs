/*
 * Reads and writes the body of an EMF set-background-mode record, which is a single 32-bit
 * integer.
 */
using System.IO;

internal sealed class EmfSetBkModeHandler : EmfRecordHandler2
{
    public override bool pml(ref SelneNo.FileFormats.Emf.Emf.Records.EmfRecord a, BinaryReader b, EmfPlusObjectState c)
    {
        // The generic record is replaced through the ref parameter by a typed record built from
        // it.
        a = new SelneNo.FileFormats.Emf.Emf.Records.EmfSetBkMode(a)
        {
            BackgroundMode = (SelneNo.FileFormats.Emf.Emf.Consts.EmfBackgroundMode)b.ReadInt32()
        };
        return true;
    }

    public override void pmm(SelneNo.FileFormats.Emf.Emf.Records.EmfRecord a, BinaryWriter b, RecordWriteContext c)
    {
        SelneNo.FileFormats.Emf.Emf.Records.EmfSetBkMode emfSetBkMode = a as SelneNo.FileFormats.Emf.Emf.Records.EmfSetBkMode;
        b.Write((int)emfSetBkMode.BackgroundMode);
    }
}
