/*
 * Reads and writes the body of an EMF SetROP2 record as one 32-bit integer holding the binary
 * raster operation mode.
 */
using System.IO;

using SelneNo.FileFormats.Emf.Emf.Records;
using SelneNo.FileFormats.Wmf.Consts;

internal sealed class Rop2RecordHandler : EmfRecordHandlerBase
{
    public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, ReadContext context)
    {
        EmfSetRop2 setRop2 = new EmfSetRop2(record);
        int mode = reader.ReadInt32();
        setRop2.Rop2Mode = (WmfBinaryRasterOperation)mode;
        // The ref parameter lets the caller's generic record be replaced by the typed record built
        // from it.
        record = setRop2;
        return true;
    }

    public override void WriteRecord(EmfRecord record, BinaryWriter writer, ConfigHolder config)
    {
        EmfSetRop2 setRop2 = record as EmfSetRop2;
        int mode = (int)setRop2.Rop2Mode;
        writer.Write(mode);
    }
}
