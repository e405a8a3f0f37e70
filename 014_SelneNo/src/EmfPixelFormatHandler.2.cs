/*
 * Handles the EmfPixelFormat record. Reading wraps the generic record in an EmfPixelFormat, fills
 * its Pfd from the reader through EmfPixelFormatSerializer and hands the new record back through
 * the ref parameter. Writing serializes that Pfd again.
 */
using System.IO;
using SelneNo;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfPixelFormatHandler :  EmfRecordHandler2
	{
		public EmfPixelFormatHandler()
		{
		}

		public override bool ReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
		{
			EmfPixelFormat pixelFormat = new EmfPixelFormat(record);
			pixelFormat.Pfd = EmfPixelFormatSerializer.Read(reader);
			record = pixelFormat;
			return true;
		}

		public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
		{
			// The record must be an EmfPixelFormat; any other type gives null here.
			EmfPixelFormat emfPixelFormat = record as EmfPixelFormat;
			EmfPixelFormatSerializer.Write(writer, emfPixelFormat.Pfd);
		}
	}
