/*
 * Applies a grpprl, a packed run of sprm codes and operands, by copying it into a reusable memory
 * buffer and reading one sprm at a time. For each sprm it reads a one-byte code (wide mode, looked
 * up through SprmCatalog) or a two-byte code, then works out the operand size, reading a length
 * prefix when the size is stored with the operand. Indirect sprms give an offset into the parent
 * stream, and the block found there is applied by a lazily created nested reader. Every other sprm
 * goes to IRecordReader.ReadRecord, and afterwards the stream position is checked against the
 * expected operand end. SetInTable must be called before ApplySprms when the PTableProps rule
 * should change.
 */
using System;
using System.IO;
using ZenbeMex.XAttr;

/// <summary>
/// Parses and processes grpprl - a compact repository for changed attributes in the document.
/// </summary>
internal sealed class SprmReader
{
	internal SprmReader(IRecordReader document, BinaryReader wordDocumentStream, CompatSettings compatSettings)
	{
		// The buffer starts 1024 bytes long and is overwritten from position 0 on every call; a
		// longer grpprl makes the MemoryStream grow.
		MemoryStream stream = new MemoryStream();
		stream.SetLength(1024);
		mReader = new BinaryReader(stream);

		mDocument = document;
		mParentStream = wordDocumentStream;
		mCompatSettings = compatSettings;
	}

	private bool IsIndirectSprm(SprmCode sprmById, int itemIndex)
	{
		// && binds tighter than ||: PHugePapx is indirect only as the first sprm, PTableProps only
		// while mIsParentStyleSprm is set, and PRunProps always.
		return sprmById == SprmCode.PHugePapx && itemIndex == 0 || sprmById == SprmCode.PTableProps && mIsParentStyleSprm || sprmById == SprmCode.PRunProps;
	}

	/// <summary>
	/// Parse and execute a single grpprl sequence.
	/// </summary>
	/// <param name="grpprl">Array of Word prls.</param>
	/// <returns>False in case of an error.</returns>
	internal bool ApplySprms(byte[] grpprl)
	{
		// Null or empty input counts as success with nothing applied.
		if (grpprl == null || grpprl.Length == 0)
			return true;

		Stream stream = mReader.BaseStream;
		stream.Position = 0;
		stream.Write(grpprl, 0, grpprl.Length);
		stream.Position = 0;

		SprmCode sprm;
		int operandSize;
		bool o = true;

		int itemIndex = 0;

		// The bound is grpprl.Length, not the stream length, because the buffer is at least 1024
		// bytes and may hold bytes from an earlier, longer grpprl.
		while (stream.Position < grpprl.Length)
		{
			int bytesToRead = (CompatHelper.IsWide(mCompatSettings) ? 1 : 2);
			if (StreamUtil.CanRead(mReader, bytesToRead) == false) return false;
			int opStart = (int)(stream.Position);

			SprmType sprmType;
			if (CompatHelper.IsWide(mCompatSettings))
			{
				byte sprmBits = mReader.ReadByte();
				sprmType = SprmCatalog.dixr((int) (sprmBits));
				sprm = SprmCatalog.dixs(sprmBits);
			}
			else
			{
				sprm = (SprmCode) (mReader.ReadUInt16());
				// Bits 10-12 give the type; for example 0x2403 & 0x1C00 = 0x0400, and shifting
				// right by 10 gives 1.
				sprmType = (SprmType) (((int) sprm & 7168) >> 10);
			}

			// Any length prefix is consumed here, so positions taken after this call point at the
			// operand itself.
			operandSize = ReadSprmOperandBytesCount(mReader, sprm);

			if (traceEnabled)
			{
				byte[] sprmBytes = new byte[operandSize];
				long savePos = stream.Position;
				StreamUtil.ReadExactly(stream, sprmBytes, 0, operandSize);
				// Restoring the saved position lets the handler below read the operand from its
				// start.
				stream.Position = savePos;
			}

			if (IsIndirectSprm(sprm, itemIndex))
			{
				// A negative offset is ignored, and only the four offset bytes are consumed.
				int sprmBlockOffset = mReader.ReadInt32();
				if (sprmBlockOffset >= 0)
				{
					OperandValue sprmBlock = DocumentInfo.ereu(mParentStream, sprmBlockOffset);
					// The nested reader is created once and reused, and it takes on this reader's
					// PTableProps setting.
					if (mMainProcessor == null) mMainProcessor = new SprmReader(mDocument, mParentStream, mCompatSettings);
					mMainProcessor.SetInTable(mIsParentStyleSprm);
					// When a non-empty block applies without error, the position jumps to the end,
					// so any sprms after this one in the sequence are not processed.
					if (sprmBlock.cdsw().Length != 0 && mMainProcessor.ApplySprms(sprmBlock.cdsw()))
						stream.Position = grpprl.Length;
				}
			}
			else
			{
				int opEnd = (int) (stream.Position);
				int dataEnd = opEnd + operandSize;

				// A handler failure is remembered in the result, but parsing goes on.
				if (mDocument.ReadRecord(sprm, sprmType, operandSize, mReader) == false)
				{
					o = false;
				}
				// If the handler read nothing, the operand is skipped. If it read a different
				// amount, the mismatch is tolerated only for variable-length sprms, which keep the
				// position the handler left.
				if (stream.Position != dataEnd)
				{
					if (stream.Position == opEnd)
						stream.Position = dataEnd;
					else if (IsVariableLengthSprm(sprm)==false)
					{
						throw new InvalidOperationException(String.Format("The SPRM with id 0x{0:X} and operand size {1} was read incorrectly ({2} bytes read).", (int) sprm, operandSize, stream.Position - opEnd));
					}
				}
			}
			itemIndex++;
		}
		return o;
	}

	private static bool IsVariableLengthSprm(SprmCode sprm)
	{
		switch (sprm)
		{
			case SprmCode.PIstdPermute:
			case SprmCode.PChgTabs:
			case SprmCode.CShdEx:
			case SprmCode.TDefTableShd:
			case SprmCode.TDefTableShdRaw:
				return true;
			case SprmCode.CFtcBi60:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Returns the size of an operand for specified sprm ID.
	/// </summary>
	/// <param name="sprm">Sprm ID.</param>
	/// <returns>
	/// The size of operand in bytes, or 0 when the size is stored with the operand.
	/// </returns>
	internal static int GetOperandSize(SprmCode sprm)
	{
		// The top three bits index OperandByteCounts; for example 0x6412 & 0xE000 = 0x6000,
		// shifted right by 13 gives 3, which means 4 bytes.
		int spra = ((int) (sprm)&57344) >> 13;
		return OperandByteCounts[spra];
	}

	/// <summary>
	/// A zero result makes the caller read the size from the stream; codes not listed here throw.
	/// </summary>
	static int GetLegacyOperandSize(SprmCode sprmId)
	{
		switch (sprmId)
		{
			case SprmCode.TSetBrc60:
				return 5;
			case SprmCode.TTableBorders60:
				return 12;
			case SprmCode.PBrcTop60:
			case SprmCode.PBrcLeft60:
			case SprmCode.PBrcBottom60:
			case SprmCode.PBrcRight60:
			case SprmCode.PBrcBetween60:
			case SprmCode.PBrcBar60:
			case SprmCode.CFtc:
			case SprmCode.CCondHyhen:
				return 2;
			case SprmCode.CFBoldBi60:
				return 1;
			case SprmCode.CChse:
				return 3;
			case SprmCode.PFBiDi60:
			case SprmCode.CPicLocation60:
			case SprmCode.CSymbol60:
			case SprmCode.CFBiDi60:
			case SprmCode.CFtcBi60:
			case SprmCode.CHpsBi60:
			case SprmCode.SOlstAnm:
			case SprmCode.SFBiDi60:
			case SprmCode.TDefTableShd60:
				return 0;
			default:
				throw new InvalidOperationException(String.Format("The Word 2007 SPRM with id 0x{0:X} is unknown or reserved SPRM.", sprmId));
		}
	}

	/// <summary>
	/// Get SPRMs operand size, works depending on Word 2007/ Word 97-2003.
	/// </summary>
	/// <param name="rd">Reads document body.</param>
	/// <param name="sprm">SPRM ID.</param>
	/// <returns>The size of operand in bytes.</returns>
	int ReadSprmOperandBytesCount(BinaryReader rd, SprmCode sprm)
	{
		// SprmCode.None has a fixed size and no length prefix: 0 bytes in wide mode, 1 otherwise.
		if (sprm == SprmCode.None)
			return (CompatHelper.IsWide(mCompatSettings) ? 0 : 1);

		int spra;
		if (CompatHelper.IsWide(mCompatSettings) && SprmCatalog.dixr(sprm))
			spra = GetLegacyOperandSize(sprm);
		else
			spra = GetOperandSize(sprm);

		// TDefTable sprms store a two-byte length that counts one extra byte, so a stored 10 gives
		// 9. A tab length byte of 255 is rejected, and all other sprms use a single length byte.
		if (spra == 0)
		{
			switch (sprm)
			{
				case SprmCode.TDefTable10:
				case SprmCode.TDefTable:
					spra = (int) (rd.ReadUInt16()) - 1;
					break;
				case SprmCode.PChgTabsWithTolerance:
					int b = rd.ReadByte();
					if (b == 255)
						throw new InvalidOperationException("Unsupported operand size of the tab SPRM.");
					spra = b;
					break;
				default:
					spra = rd.ReadByte();
					break;
			}
		}

		return spra;
	}

	/// <summary>
	/// Controls whether PTableProps is indirect; the field starts as true.
	/// </summary>
	internal void SetInTable(bool parentStyle)
	{
		mIsParentStyleSprm = parentStyle;
	}

	private readonly BinaryReader mReader;
	[LinkAttribute]
	private readonly IRecordReader mDocument;
	private readonly BinaryReader mParentStream;
	private readonly CompatSettings mCompatSettings;
	private bool mIsParentStyleSprm = true;
	private SprmReader mMainProcessor;

	/// <summary>
	/// Byte counts of sprms operand, shifted by 13 bits and used as index into this array.
	/// </summary>
	private static readonly byte[] OperandByteCounts = { 1, 1, 2, 4, 2, 2, 0, 3 };

	/// <summary>
	/// Static, so it affects every instance at once.
	/// </summary>
	internal static bool traceEnabled = false;
}
