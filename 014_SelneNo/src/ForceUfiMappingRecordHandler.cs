/*
 * Handles the EMF force-UFI-mapping record. Reading replaces the generic record with an
 * EmfForceUfiMapping that carries a font id read from the stream; writing puts no bytes on the
 * writer and only sets the context value to ContextState.Emf.
 */
using System.IO;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class ForceUfiMappingRecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord element, BinaryReader reader, ReadContext context)
    {
        var item = new EmfForceUfiMapping(element)
        {
            Ufi = UniversalFontIdSerializer.ReadUniversalFontId(reader)
        };
        element = item;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder context)
    {
        context.Value = ContextState.Emf;
    }
}
