/*
 * Holds a workbook and its page loader for reading a stream, and decodes one tagged style record
 * from a byte array. ParseRecord reads a flag byte and a tag string, then an optional index table
 * (bit 0) and an optional anchor list (bit 1), remaps stored indexes through jumpTablePair, and
 * picks the result type by which parts were present.
 */
using System;
using System.IO;
using System.Collections;

/// <summary>
///记录读取器
/// </summary>
internal sealed class RecordReader6
{
	#region 私有变量
	[TrackedAttribute]
	private Workbook workbook;
	private BinaryReader reader;
	[TrackedAttribute]
	private PageLoader3 pageLoader;
	#endregion
	#region 构造函数
	internal RecordReader6(PageLoader3 chartColorSys)
	{
		this.pageLoader = chartColorSys;
		this.workbook = chartColorSys.bwaq;
	}
	#endregion
	#region 常规函数
	internal void SetStream(Stream stream)
	{
		this.reader = new BinaryReader(stream);
	}
	#endregion
	#region 静态函数
	internal static CellStyleRef ParseRecord(byte[] inData, int tagPos, Hashtable jumpTablePair)
	{
		int pos = tagPos;
		bool tagProp1 = (inData[pos] & 0x1) > 0;
		bool tagProp2 = (inData[pos] & 0x2) > 0;
		pos++;
		string tag = null;
		tag = BinaryCodec.ReadString(inData, ref pos);
		byte[] index = null;
		if (tagProp1)
		{
			int len = BitConverter.ToInt32(inData, pos);
			// The count must fit in the bytes after its own four-byte field; e.g. 30 bytes with
			// pos 10 allow at most 4 entries.
			if (len < 0 || len > (inData.Length - pos - 4) / 4)
			{
				throw new InvalidDataException();
			}
			index = new byte[len * 4];
			pos += 4;
			for (int i = 0; i < len; ++i)
			{
				Array.Copy(inData, pos, index, i * 4, 4);
				// Bytes 2 and 3 of each entry hold an index; an index below the table's count is
				// replaced in the copy by its mapped value.
				int jumpIndex = BitConverter.ToUInt16(inData, pos + 2);
				if (jumpIndex < jumpTablePair.Count)
				{
					Array.Copy(BitConverter.GetBytes((ushort)(int)jumpTablePair[jumpIndex]), 0, index, i * 4 + 2, 2);
				}
				pos += 4;
			}
		}
		DataBlock2 anchorLinkToolTipInfo = null;
		if (tagProp2)
		{
			anchorLinkToolTipInfo = new DataBlock2();
			anchorLinkToolTipInfo.wre = new ede();
			string sId = BinaryCodec.ReadString(inData, ref pos);
			int len = BitConverter.ToInt32(inData, pos);
			pos += 4;
			for (int i = 0; i < len && pos < inData.Length; pos += 12, i++)
			{
				RangeEntry2 anchor = new RangeEntry2();
				int nOffset = BitConverter.ToUInt16(inData, pos);
				if (pos + 12 >= inData.Length)
				{
					anchor.agjb = sId.Substring(nOffset);
				}
				else
				{
					int nEndOffset = BitConverter.ToUInt16(inData, pos + 12);
					// Each anchor's text runs from its offset to the next entry's offset
					// inclusive; the last entry in the data takes the rest of sId.
					anchor.agjb = sId.Substring(nOffset, nEndOffset - nOffset + 1);
				}
				anchor.agiz = BitConverter.ToUInt16(inData, pos + 2);
				anchor.agja = BitConverter.ToUInt16(inData, pos + 4);
				// Only the first entry supplies the remapped index (wrd) and the byte at offset 8
				// (wrc).
				if (i == 0)
				{
					int si = BitConverter.ToUInt16(inData, pos + 6);
					if (si < jumpTablePair.Count)
					{
						si = (int)jumpTablePair[si];
					}
					anchorLinkToolTipInfo.wrd = si;
					anchorLinkToolTipInfo.wrc = inData[pos + 8];
				}
			}
		}
		CellStyleRef JumpItem;
		if (anchorLinkToolTipInfo != null)
		{
			JumpItem = new ExtendedRecord(tag, index, anchorLinkToolTipInfo);
		}
		else if (index != null)
		{
			JumpItem = new RelocatableSection(tag, index, 0);
		}
		else
		{
			JumpItem = new CellStyleRef(tag, 0);
		}
		return JumpItem;
	}
	#endregion
}
