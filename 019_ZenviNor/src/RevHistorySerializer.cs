/*
 * Reads revision-history values from raw bytes into a RevHistoryData, then passes the result to
 * the document reader. The reading constructor takes the CAD version from the reader's header, and
 * ReadBody uses that version to decide how many values to read.
 */
using System;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.Dwg.RevHistory;

internal sealed class RevHistorySerializer : BitStreamReader
{
	private RevHistoryData revHistory;

	private readonly byte[] data;

	private CadDocument2 reader;

	public RevHistoryData GetRevHistory()
	{
		return revHistory;
	}

	public void SetRevHistory(RevHistoryData value)
	{
		revHistory = value;
	}

	public override void ReadBody()
	{
		// AC1018 and earlier versions read three values, AC1021 through AC1032 read four, and any
		// other version throws.
		switch (revHistory.CadVersion)
		{
		default:
			throw new ArgumentOutOfRangeException();
		case CadAcadVersion.None:
		case CadAcadVersion.AC1006:
		case CadAcadVersion.AC1009:
		case CadAcadVersion.AC1012:
		case CadAcadVersion.AC1014:
		case CadAcadVersion.AC1015:
		case CadAcadVersion.AC1018:
			ReadBasicValues();
			break;
		case CadAcadVersion.AC1021:
		case CadAcadVersion.AC1024:
		case CadAcadVersion.AC1027:
		case CadAcadVersion.AC1032:
			ReadExtendedValues();
			break;
		}
		// The filled record is handed back to the reader given to the constructor.
		reader.SetRevHistory(revHistory);
	}

	private void ReadExtendedValues()
	{
		revHistory.Val1 = ReadUInt32();
		revHistory.Val2 = ReadUInt32();
		revHistory.Val3 = ReadUInt32();
		revHistory.Val4 = ReadUInt32();
	}

	private void ReadBasicValues()
	{
		revHistory.Val1 = ReadUInt32();
		revHistory.Val2 = ReadUInt32();
		revHistory.Val3 = ReadUInt32();
	}

	/// <summary>
	/// Reads at the current position and moves it on by 4, so each call takes the next four bytes;
	/// from position 0 it reads bytes 0 to 3 and leaves position at 4.
	/// </summary>
	protected uint ReadUInt32()
	{
		uint result = (uint)ByteConverter.ReadInt32At(data, (int)position);
		position += 4L;
		return result;
	}

	internal RevHistorySerializer(byte[] data, CadDocument2 dwgStreamReader)
	{
		revHistory = new RevHistoryData();
		this.data = data;
		revHistory.CadVersion = dwgStreamReader.GetHeader().AcadVersion;
		reader = dwgStreamReader;
	}

	/// <summary>
	/// This constructor only stores the given record; it sets neither a byte source nor a reader.
	/// </summary>
	internal RevHistorySerializer(RevHistoryData value)
		: base(new DimensionData())
	{
		revHistory = value;
	}
}
