/*
 * Reads and writes the EMF header record. ReadMetafileHeader parses the fixed 88-byte body and
 * then as many extensions as the available room allows, returning the most derived header type it
 * filled. TryReadLegacyHeader walks the same layout but keeps only the description count and
 * offset after checking the signature and version. Both count offsets from 8 bytes before the
 * reader's entry position, which is the record start. WriteRecord emits the fields in the order
 * ReadMetafileHeader reads them.
 */
using System;
using System.IO;
using System.Text;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Emf.Emf.Objects;
using SelneNo.FileFormats.Emf.Emf.Records;

internal sealed class EmfHeaderCodec : EmfRecordHandler2 {
	public EmfHeaderCodec() {
	}

	/// <summary>
	/// On success the parsed header replaces record. On a null result record is left unchanged and
	/// the method returns false.
	/// </summary>
	public override bool TryReadRecord(ref EmfRecord record, BinaryReader reader, EmfPlusObjectState state)
	{
		EmfMetafileHeader header = ReadMetafileHeader(record, reader);
		if (header != null)
		{
			record = header;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns null when Size is under 88 or when any read or check throws, because every exception
	/// is caught here.
	/// </summary>
	public static EmfMetafileHeader ReadMetafileHeader(EmfRecord record, BinaryReader reader)
	{
		try
		{
			// length limits which extensions can be read. It is the record size, or the
			// description offset when the description lies inside the record.
			int length = 0;
			if (record.Size >= 88)
			{
				length = record.Size;
				// Record start, used as the base for the description offset and for the
				// end-of-record check.
				long start = reader.BaseStream.Position - 8;
				EmfMetafileHeader header = new EmfMetafileHeader(record);
				Rectangle bounds = new Rectangle();
				bounds.Left = reader.ReadInt32();
				bounds.Top = reader.ReadInt32();
				bounds.Right = reader.ReadInt32();
				bounds.Bottom = reader.ReadInt32();
				Rectangle frame = new Rectangle();
				frame.Left = reader.ReadInt32();
				frame.Top = reader.ReadInt32();
				frame.Right = reader.ReadInt32();
				frame.Bottom = reader.ReadInt32();
				EmfHeaderObject headerObject = new EmfHeaderObject();
				headerObject.Bounds = bounds;
				headerObject.Frame = frame;
				headerObject.RecordSignature = (EmfFormatSignature) reader.ReadInt32();
				headerObject.Version = reader.ReadInt32();
				headerObject.Bytes = reader.ReadInt32();
				headerObject.Records = reader.ReadInt32();
				headerObject.Handles = reader.ReadInt16();
				headerObject.Reserved = reader.ReadInt16();
				headerObject.NDesription = reader.ReadInt32();
				headerObject.OffDescription = reader.ReadInt32();
				headerObject.NPalEntries = reader.ReadInt32();
				headerObject.Device = new Size(reader.ReadInt32(), reader.ReadInt32());
				headerObject.Millimeters = new Size(reader.ReadInt32(), reader.ReadInt32());
				// Worked example: Size 120, OffDescription 108 and NDesription 6 give 108+12=120,
				// which is at most 120, so length becomes 108 and both extensions are read. With
				// OffDescription 100, only the first extension is read.
				if (headerObject.OffDescription >= 88 && headerObject.OffDescription + (headerObject.NDesription * 2) <= record.Size)
				{
					length = headerObject.OffDescription;
				}
				if (length >= 100)
				{
					// Each extension wraps the header built so far, so header ends as the widest
					// type that length allows.
					EmfMetafileHeaderExtension1 extension1 = new EmfMetafileHeaderExtension1(header);
					header = extension1;
					extension1.EmfHeaderExtension1.CbPixelFormat = reader.ReadInt32();
					extension1.EmfHeaderExtension1.OffPixelFormat = reader.ReadInt32();
					extension1.EmfHeaderExtension1.BOpenGl = reader.ReadInt32();
					if (length >= 108)
					{
						EmfMetafileHeaderExtension2 extension2 = new EmfMetafileHeaderExtension2(extension1);
						header = extension2;
						extension2.EmfHeaderExtension2.MicrometersX = reader.ReadInt32();
						extension2.EmfHeaderExtension2.MicrometersY = reader.ReadInt32();
					}
					if (headerObject.NDesription > 0)
					{
						// The description holds NDesription UTF-16 characters of two bytes each,
						// read from its offset relative to the record start.
						reader.BaseStream.Seek(start + headerObject.OffDescription, SeekOrigin.Begin);
						byte[] description = reader.ReadBytes(headerObject.NDesription * 2);
						header.EmfDescription = Encoding.Unicode.GetString(description);
					}
				}
				// Bytes left in the record after reading. A positive gap is skipped so the next
				// record starts at its boundary. A negative gap means the reads ran past the
				// record; the exception it throws is caught, so the method returns null.
				int remaining = (int) (start + record.Size - reader.BaseStream.Position);
				if (remaining > 0)
				{
					reader.BaseStream.Seek(remaining, SeekOrigin.Current);
				}
				else if (remaining < 0)
				{
					throw new EmfException(StringTable.GetString(1522683512));
				}
				header.EmfHeader = headerObject;
				return header;
			}
		}
		catch (Exception)
		{
		}
		return null;
	}

	/// <summary>
	/// Validates a header without keeping its geometry. It requires the signature and a version of
	/// 65536 and stores only the description count and offset. It skips the same byte ranges that
	/// ReadMetafileHeader reads, but it does not move the reader to the record's end.
	/// </summary>
	public static EmfMetafileHeader TryReadLegacyHeader(EmfRecord record, BinaryReader reader)
	{
		try
		{
			int length = 0;
			if (record.Size >= 88)
			{
				length = record.Size;
				long start = reader.BaseStream.Position - 8;
				EmfMetafileHeader header = new EmfMetafileHeader(record);
				EmfHeaderObject headerObject = new EmfHeaderObject();
				// The 32 bytes are the bounds and frame rectangles, four Int32 values each.
				reader.BaseStream.Seek(32, SeekOrigin.Current);
				headerObject.RecordSignature = (EmfFormatSignature) reader.ReadInt32();
				if (headerObject.RecordSignature != EmfFormatSignature.ENHMETA_SIGNATURE)
				{
					return null;
				}
				if (reader.ReadInt32() != 65536)
				{
					return null;
				}
				// The 12 bytes cover Bytes, Records, Handles and Reserved (4+4+2+2).
				reader.BaseStream.Seek(12, SeekOrigin.Current);
				headerObject.NDesription = reader.ReadInt32();
				headerObject.OffDescription = reader.ReadInt32();
				// The 20 bytes cover NPalEntries and the Device and Millimeters size pairs.
				reader.BaseStream.Seek(20, SeekOrigin.Current);
				if (headerObject.OffDescription >= 88 && headerObject.OffDescription + (headerObject.NDesription * 2) <= record.Size)
				{
					length = headerObject.OffDescription;
				}
				if (length >= 100)
				{
					// The extensions are 12 and 8 bytes long, which is why the thresholds are
					// 88+12=100 and 100+8=108.
					reader.BaseStream.Seek(12, SeekOrigin.Current);
					if (length >= 108)
					{
						reader.BaseStream.Seek(8, SeekOrigin.Current);
					}
					if (headerObject.NDesription > 0)
					{
						reader.BaseStream.Seek(start + headerObject.OffDescription, SeekOrigin.Begin);
						reader.BaseStream.Seek(headerObject.NDesription * 2, SeekOrigin.Current);
					}
				}
				// Only an overrun rejects the header; leftover bytes are neither skipped nor
				// checked.
				if ((int) (start + record.Size - reader.BaseStream.Position) < 0)
				{
					return null;
				}
				header.EmfHeader = headerObject;
				return header;
			}
		}
		catch (Exception)
		{
		}
		return null;
	}

	/// <summary>
	/// Writes only the fields that follow the record type and size. record must be an
	/// EmfMetafileHeader, because its EmfHeader is read without a null check.
	/// </summary>
	public override void WriteRecord(EmfRecord record, BinaryWriter writer, RecordWriteContext context)
	{
		EmfMetafileHeader header = record as EmfMetafileHeader;
		EmfHeaderObject headerObject = header.EmfHeader;
		Rectangle bounds = headerObject.Bounds;
		writer.Write(bounds.Left);
		writer.Write(bounds.Top);
		writer.Write(bounds.Right);
		writer.Write(bounds.Bottom);
		Rectangle frame = headerObject.Frame;
		writer.Write(frame.Left);
		writer.Write(frame.Top);
		writer.Write(frame.Right);
		writer.Write(frame.Bottom);
		writer.Write((int) headerObject.RecordSignature);
		writer.Write(headerObject.Version);
		writer.Write(headerObject.Bytes);
		writer.Write(headerObject.Records);
		writer.Write(headerObject.Handles);
		writer.Write(headerObject.Reserved);
		writer.Write(headerObject.NDesription);
		writer.Write(headerObject.OffDescription);
		writer.Write(headerObject.NPalEntries);
		writer.Write(headerObject.Device.Width);
		writer.Write(headerObject.Device.Height);
		writer.Write(headerObject.Millimeters.Width);
		writer.Write(headerObject.Millimeters.Height);
		EmfMetafileHeaderExtension1 extension1 = header as EmfMetafileHeaderExtension1;
		if (extension1 != null)
		{
			writer.Write(extension1.EmfHeaderExtension1.CbPixelFormat);
			writer.Write(extension1.EmfHeaderExtension1.OffPixelFormat);
			writer.Write(extension1.EmfHeaderExtension1.BOpenGl);
			EmfMetafileHeaderExtension2 extension2 = extension1 as EmfMetafileHeaderExtension2;
			if (extension2 != null)
			{
				writer.Write(extension2.EmfHeaderExtension2.MicrometersX);
				writer.Write(extension2.EmfHeaderExtension2.MicrometersY);
			}
			// The description is written only when the header carries at least the first
			// extension, and it comes directly after the extension fields.
			if (headerObject.NDesription > 0)
			{
				// Writes two bytes per character, as the reader takes them.
				byte[] bytes = Encoding.Unicode.GetBytes(header.EmfDescription);
				writer.Write(bytes);
			}
		}
	}
}
