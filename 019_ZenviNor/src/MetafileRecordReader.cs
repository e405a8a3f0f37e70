/*
 * Reads the extended data block of an entity whose revision value is at least 88, using that value
 * as the block size in bytes counted from eight bytes before the current position. Fixed fields
 * fill a LabeledDataEntry, which is upgraded to CompositeKey4 and then SettingsRecord as the
 * section size allows. A UTF-16 label follows, the stream then moves to the block end, and the
 * result replaces entity by ref.
 */
#define TRACE
using System;
using System.IO;
using System.Text;

internal sealed class MetafileRecordReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey entity, Stream stream)
    {
        const bool isHandleDefaultValue = false;

        try
        {
            BinaryReader binaryReader = new BinaryReader(stream);
            uint currdatasectsize = 0;
            // Below 88, neither the entity nor the stream is touched.
            if (entity.GetRevision() >= 88)
            {
                currdatasectsize = (uint)entity.GetRevision();
                long filedpos = stream.Position - 8;
                LabeledDataEntry attdef = new LabeledDataEntry(entity);
                // Fields are read in layout order: 8 + 32 + 4 + 12 + 4 + 12 + 16 bytes ends the
                // fixed part exactly 88 bytes after filedpos, which matches the guard above.
                attdef.GetMetadata().axkv().dzoo(binaryReader.ReadInt32());
                attdef.GetMetadata().axkv().dzoq(binaryReader.ReadInt32());
                attdef.GetMetadata().axkv().dzos(binaryReader.ReadInt32());
                attdef.GetMetadata().axkv().dzou(binaryReader.ReadInt32());
                attdef.GetMetadata().axkx().dzoo(binaryReader.ReadInt32());
                attdef.GetMetadata().axkx().dzoq(binaryReader.ReadInt32());
                attdef.GetMetadata().axkx().dzos(binaryReader.ReadInt32());
                attdef.GetMetadata().axkx().dzou(binaryReader.ReadInt32());
                attdef.GetMetadata().axla((MetafileSignature)binaryReader.ReadInt32());
                attdef.GetMetadata().axlc(binaryReader.ReadUInt32());
                attdef.GetMetadata().axle(binaryReader.ReadUInt32());
                attdef.GetMetadata().axlg(binaryReader.ReadUInt32());
                attdef.GetMetadata().axli(binaryReader.ReadUInt16());
                attdef.GetMetadata().axlk(binaryReader.ReadUInt16());
                attdef.GetMetadata().axlm(binaryReader.ReadUInt32());
                attdef.GetMetadata().axlo(binaryReader.ReadUInt32());
                attdef.GetMetadata().axlq(binaryReader.ReadUInt32());
                attdef.GetMetadata().axlr().fddj(binaryReader.ReadUInt32());
                attdef.GetMetadata().axlr().fddl(binaryReader.ReadUInt32());
                attdef.GetMetadata().axlt().fddj(binaryReader.ReadUInt32());
                attdef.GetMetadata().axlt().fddl(binaryReader.ReadUInt32());

                // verify size
                if (attdef.GetMetadata().axln() >= 88u
                    && attdef.GetMetadata().axln() + attdef.GetMetadata().axll() * 2u <= entity.GetRevision())
                {
                    // axln is taken as the section size only if it is at least 88 and its label of
                    // axll two-byte units ends within the block. With revision 120, axln 100 and
                    // axll 10, 100 + 20 = 120, so the size becomes 100; otherwise the revision
                    // stays the size.
                    currdatasectsize = attdef.GetMetadata().axln();
                }

                // 100 is 88 plus three UInt32 fields and 108 adds two more; each wrapper takes the
                // previous object, so later steps use the most derived one.
                if (currdatasectsize >= 100)
                {
                    CompositeKey4 attdef2010 = new CompositeKey4(attdef);
                    attdef = attdef2010;
                    attdef2010.GetOptions().bshl(binaryReader.ReadUInt32());
                    attdef2010.GetOptions().bshn(binaryReader.ReadUInt32());
                    attdef2010.GetOptions().bshp(binaryReader.ReadUInt32());

                    if (currdatasectsize >= 108)
                    {
                        SettingsRecord attdef2013 = new SettingsRecord(attdef2010);
                        attdef = attdef2013;
                        attdef2013.GetSettings().ebpb(binaryReader.ReadUInt32());
                        attdef2013.GetSettings().ebpd(binaryReader.ReadUInt32());
                    }
                }

                if (attdef.GetMetadata().axln() > 0)
                {
                    // Text is read as axll() two-byte units and decoded as UTF-16.
                    stream.Seek(filedpos + attdef.GetMetadata().axln(), SeekOrigin.Begin);
                    byte[] bytesTextStr = binaryReader.ReadBytes((int)attdef.GetMetadata().axll() * 2);
                    attdef.SetLabel(Encoding.Unicode.GetString(bytesTextStr));
                }
                else
                {
                    attdef.SetLabel(string.Empty);
                }

                // Distance from the current position to the block end: filedpos 1000, revision 120
                // and position 1110 skip 10 bytes; a negative value means reads ran past the
                // block, and it throws.
                int streamshift = (int)(filedpos + entity.GetRevision() - stream.Position);
                if (streamshift > 0)
                {
                    stream.Seek(streamshift, SeekOrigin.Current);
                }
                else if (streamshift < 0)
                {
                    throw new CorruptDataException("Attdef entity, check is invalid.");
                }

                entity = attdef;
            }
        }
        catch (Exception exp)
        {
            // Every exception, the CorruptDataException above included, is rethrown as a plain
            // Exception with a fixed message; the original message reaches only Trace output,
            // which the TRACE define enables.
            System.Diagnostics.Trace.WriteLine("Error has occured: " + exp.Message);
            throw new Exception("DWG_ExceptionText.AttdefEntityInvalid");
        }

        // Always false; success shows only in entity being replaced.
        return isHandleDefaultValue;
    }
}
