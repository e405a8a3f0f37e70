/*
 * Reading here only calls SaveState on the third argument and ignores the record and the reader.
 */
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.Overrides.Dimensions;
internal sealed class CadObjectApplier : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 context, RenderBridge reader, DeviceContext2 logger)
    {
        logger.SaveState();
    }
}
