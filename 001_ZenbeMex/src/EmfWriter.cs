/*
 * Writes an EMF-format record stream through a BinaryWriter and back-patches sizes once contents
 * are known. BeginRecord writes the type and a zero size and remembers where the record starts.
 * EndRecord seeks back to store the record's byte length, then returns to the end. WriteHeader
 * must come first and WriteEndOfFile last, since the latter fills the header's total-size and
 * record-count fields.
 */
using System.Drawing;
using System.IO;

internal sealed partial class EmfWriter
{
	private readonly BinaryWriter writer;

	private long recordStart;

	private bool inRecord;

	private BuiltinStyleCode recordType;

	private int recordCount;

	private long headerStart;

	private long sizeFieldPosition;

	public EmfWriter(BinaryWriter writer)
	{
		this.writer = writer;
	}

	/// <summary>
	/// Offsets from the record start: type and size at 0 and 4, efbq/efbr at 16 and 20, efbs/efbt
	/// at 32 and 36, total size at 48 and record count at 52, efbu–efbx at 72–84, and efby/efbz at
	/// 100 and 104. PatchHeader relies on these offsets.
	/// </summary>
	public void WriteHeader(SizeF size, float resolutionX, float resolutionY)
	{
		this.headerStart = this.writer.BaseStream.Position;
		this.BeginRecord(BuiltinStyleCode.ahvp);
		EmfWriter.EmfHeaderInfo headerInfo = EmfWriter.EmfHeaderInfo.efbq(size, resolutionX, resolutionY);
		this.writer.Write(0);
		this.writer.Write(0);
		this.writer.Write(headerInfo.efbq());
		this.writer.Write(headerInfo.efbr());
		this.writer.Write(0);
		this.writer.Write(0);
		this.writer.Write(headerInfo.efbs());
		this.writer.Write(headerInfo.efbt());
		this.writer.Write(1179469088);
		this.writer.Write(65536);
		this.sizeFieldPosition = this.writer.BaseStream.Position;
		this.writer.Write(0);
		this.writer.Write(0);
		this.writer.Write(1);
		this.writer.Write(0);
		this.writer.Write(0);
		this.writer.Write(0);
		this.writer.Write(headerInfo.efbu());
		this.writer.Write(headerInfo.efbv());
		this.writer.Write(headerInfo.efbw());
		this.writer.Write(headerInfo.efbx());
		this.writer.Write(0);
		this.writer.Write(0);
		this.writer.Write(0);
		this.writer.Write(headerInfo.efby());
		this.writer.Write(headerInfo.efbz());
		this.EndRecord();
	}

	/// <summary>
	/// Rewrites the size-dependent fields at absolute offsets 24, 72 and 100, so the header must
	/// start at offset 0 of stream. efbq and efbr at 16 and 20 are left as first written.
	/// </summary>
	public static void PatchHeader(Stream stream, SizeF size, float resolutionX, float resolutionY)
	{
		EmfWriter.EmfHeaderInfo headerInfo = EmfWriter.EmfHeaderInfo.efbq(size, resolutionX, resolutionY);
		BinaryWriter binaryWriter = new BinaryWriter(stream);
		stream.Position = 24L;
		binaryWriter.Write(0);
		binaryWriter.Write(0);
		binaryWriter.Write(headerInfo.efbs());
		binaryWriter.Write(headerInfo.efbt());
		stream.Position = 72L;
		binaryWriter.Write(headerInfo.efbu());
		binaryWriter.Write(headerInfo.efbv());
		binaryWriter.Write(headerInfo.efbw());
		binaryWriter.Write(headerInfo.efbx());
		stream.Position = 100L;
		binaryWriter.Write(headerInfo.efby());
		binaryWriter.Write(headerInfo.efbz());
	}

	public void WriteEndOfFile()
	{
		this.BeginRecord(BuiltinStyleCode.aivp);
		this.writer.Write(0);
		this.writer.Write(16);
		this.writer.Write(20);
		this.EndRecord();
		long position = this.writer.BaseStream.Position;
		this.writer.BaseStream.Position = this.sizeFieldPosition;
		this.writer.Write((uint)(position - this.headerStart));
		this.writer.Write(this.recordCount);
		this.writer.BaseStream.Position = position;
	}

	/// <summary>
	/// Leaves the record open: the caller writes the payload through GetWriter and must call
	/// EndRecord.
	/// </summary>
	public void WriteEmfPlusComment()
	{
		this.BeginRecord(BuiltinStyleCode.ajep);
		this.writer.Write(0);
		this.writer.Write(726027589);
	}

	private void BeginRecord(BuiltinStyleCode type)
	{
		// While a record is open, another BeginRecord is ignored and not counted.
		if (this.inRecord)
		{
			return;
		}
		this.inRecord = true;
		this.recordStart = this.writer.BaseStream.Position;
		this.recordType = type;
		int num = this.recordCount;
		this.recordCount = num + 1;
		this.writer.Write((int)type);
		this.writer.Write(0);
	}

	public void EndRecord()
	{
		if (!this.inRecord)
		{
			return;
		}
		this.inRecord = false;
		long position = this.writer.BaseStream.Position;
		int num = (int)(position - this.recordStart);
		this.writer.BaseStream.Position = this.recordStart + 4L;
		this.writer.Write(num);
		// For ajep records, the int after the size gets the size minus 12 (type, size and that
		// int). For example, 4 identifier bytes plus 20 payload bytes give 36 and 24.
		if (this.recordType == BuiltinStyleCode.ajep)
		{
			this.writer.Write(num - 12);
		}
		this.writer.BaseStream.Position = position;
	}

	public BinaryWriter GetWriter()
	{
		return this.writer;
	}
}
