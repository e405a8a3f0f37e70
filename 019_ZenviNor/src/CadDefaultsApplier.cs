/*
 * Overrides the reactor header step so that it writes a single true flag.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbEntities;
internal class CadDefaultsApplier : CloningFlagsWriter
{
    protected override void WriteReactorHeader()
    {
        WriteFlag(true);
    }
}
