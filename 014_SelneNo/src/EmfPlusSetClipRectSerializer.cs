/*
 * Reads and writes the clip rectangle of an EMF+ set-clip-rect record. On read it wraps the
 * generic record; on write it emits only the RectangleF.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.EmfPlus.Objects;
using SelneNo.FileFormats.Emf.EmfPlus.Records;

internal sealed class EmfPlusSetClipRectSerializer : EmfPlusRecordSerializer
{
    public EmfPlusSetClipRectSerializer() : base()
		{
		}

    public override bool pml(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState state)
		{
			EmfPlusSetClipRect emfPlusSetClipRect = new EmfPlusSetClipRect(record);
			emfPlusSetClipRect.ClipRect = RectangleFIo.ReadRectangleF(reader);
			// The caller's record is replaced, through the ref parameter, by the typed record.
			record = emfPlusSetClipRect;
			return true;
		}

		public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext context)
		{
			// Only an EmfPlusSetClipRect works here; any other record makes the as cast null and
			// this line throws.
			RectangleFIo.WriteRectangleF((record as EmfPlusSetClipRect).ClipRect, writer);
		}
    }
