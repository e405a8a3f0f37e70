/*
 * Compresses bytes with LZW in TIFF order. The dictionary is a trie stored as
 * first-child/next-sibling links, and codes are packed most significant bit first into an
 * 8192-byte buffer that is flushed to outputProcessor. ProcessBuffer can be called many times;
 * Configure must come last to close the stream.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class PredictorBufferProcessor : LzwEncoderBase
{
	/// <summary>
	/// A link of 0 means none. New entries start after EoiCode, so 0 is never a real child.
	/// </summary>
	internal struct DictionaryEntry2
	{
		public ushort FirstChild;

		public ushort NextSibling;

		public byte Value;
	}

	private readonly SelneNo.IAdvancedBufferProcessor outputProcessor;

	private readonly DictionaryEntry2[] dictionary;

	/// <summary>
	/// Gets index shift for buffer
	/// </summary>
	public override int IndexShift => 1;

	public PredictorBufferProcessor(SelneNo.IAdvancedBufferProcessor advancedBufferProcessor, int initialCodeSize = 8)
		: base(initialCodeSize, EncoderKind.Tiff)
	{
		// One entry per 12-bit code.
		dictionary = new DictionaryEntry2[4096];
		if (advancedBufferProcessor == null)
		{
			throw new ArgumentNullException(StringDecoder.DecodeString(312531079));
		}
		outputProcessor = advancedBufferProcessor;
		DataBuffer = new byte[8192];
		BufferLength = DataBuffer.Length;
	}

	/// <summary>
	/// Processes piece of data and outputs into underlaying advanced buffer processor
	/// </summary>
	/// <param name="dataBuffer">Input data buffer.</param>
	/// <param name="validBytes">Amount of valid bytes in input buffer.</param>
	public override void ProcessBuffer(byte[] dataBuffer, int validBytes)
	{
		if (validBytes == 0)
		{
			return;
		}
		int num = 0;
		// A PrefixCode of -1 marks the start of the stream: a clear code goes out first and the
		// first byte becomes the prefix.
		if (PrefixCode == -1)
		{
			WriteCode(ClearCode);
			PrefixCode = dataBuffer[0];
			num++;
		}
		for (int i = num; i < validBytes; i++)
		{
			byte a = dataBuffer[i];
			AddByte(a);
		}
	}

	/// <summary>
	/// Finish buffer processing.
	/// </summary>
	public override void Configure(int rowsCount)
	{
		if (PrefixCode >= 0)
		{
			WriteCode(PrefixCode);
		}
		WriteCode(EoiCode);
		// A zero code follows pending bits so they fill a whole byte and get written.
		if (BitCount > 0)
		{
			WriteCode(0);
		}
		FlushOutput(0);
		outputProcessor.FinishRows(rowsCount);
		Flush();
	}

	protected override void ClearTable()
	{
		ArrayUtils2.ClearArray<DictionaryEntry2>(dictionary, 0, NextCode);
		// Only entries below NextCode were used, so clearing stops there.
		NextCode = EoiCode + 1;
	}

	protected override void EmitCode(int code)
	{
		WriteCode(code);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private void WriteCode(int code)
	{
		int num = GetCodeSize();
		// Example: code 0x100 at 9 bits with no bits held writes byte 0x80 and keeps 1 bit.
		int num2 = (BitAccumulator << num) | code;
		BitCount += num;
		while (BitCount >= 8)
		{
			int num3 = BitCount - 8;
			DataBuffer[BufferPosition++] = (byte)(num2 >> num3);
			if (BufferPosition == BufferLength)
			{
				FlushOutput(0);
			}
			BitCount = num3;
		}
		BitAccumulator = num2;
	}

	private void FlushOutput(int minBytes)
	{
		if (BufferPosition > minBytes)
		{
			// Only the filled bytes are passed on, then the buffer restarts at 0.
			outputProcessor.ProcessBuffer(DataBuffer, BufferPosition);
			BufferPosition = 0;
		}
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private void AddByte(byte value)
	{
		int num;
		DictionaryEntry2[] array = dictionary;
		int num2 = PrefixCode;
		int num3 = NextCode;
		ref DictionaryEntry2 reference = ref array[num2];
		num = reference.FirstChild;
		int num4;
		if (num == 0)
		{
			reference.FirstChild = (ushort)num3;
			array[num3] = new DictionaryEntry2 { Value = value };
		}
		else
		{
			num4 = 0;
			// Walks the prefix's child chain; a match extends the prefix with no output.
			while (num != 0)
			{
				ref DictionaryEntry2 reference2 = ref array[num];
				if (reference2.Value == value)
				{
					PrefixCode = num;
					return;
				}
				num4 = num;
				num = reference2.NextSibling;
			}
			// With no match, the new entry is linked, the old prefix is emitted and the byte
			// starts a new prefix.
			array[num4].NextSibling = (ushort)num3;
			array[num3] = new DictionaryEntry2 { Value = value };
		}
		WriteCode(num2);
		PrefixCode = value;
		NextCode++;
		CheckCodeSize();
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	private void CheckCodeSize()
	{
		if (NextCode <= GetMaxCode())
		{
			return;
		}
		// At 12 bits the code size cannot grow, so the table restarts after a clear code.
		if (GetCodeSize() == 12)
		{
			WriteCode(ClearCode);
			ResetTable();
		}
		else
		{
			IncreaseCodeSize();
		}
	}
}
