/// <summary>
/// Packs LZW codes most-significant-bit first. efgs holds the pending bits, efgt counts them, and
/// full bytes go into the 255-byte block efgv. Each time efgv fills, it is flushed to the buffer
/// processor and replaced with a new block. For example, with a 9-bit code one byte is emitted and
/// 1 bit stays pending. EmitPrefix writes the end code, flushes, pads any leftover bits into a
/// final high-aligned byte, calls FinishRows and resets the state. ComputeCodeMask returns
/// codeLimit−1, so 256 gives 255.
/// </summary>
internal sealed class BitPackWriter : LzwEncoder
{
	public BitPackWriter(ZenviNor.IAdvancedBufferProcessor processor, int codeSize) : base(processor, codeSize, (BitWriter3) 2)
	{
		efgv = new byte[255];
	}

	public override void EmitPrefix(int rowCount)
	{
		base.EmitPrefix(rowCount);
		WriteCode(GetEndCode());
		if (efgu > 0)
		{
			FlushBuffer(efgu);
		}

		efgu = 0;
		if (efgt > 0)
		{
			efgv[efgu++] = (byte)(efgs << 8 - efgt);
		}

		GetBufferProcessor().ProcessBuffer(efgv, efgu);
		GetBufferProcessor().FinishRows(rowCount);
		efgt = 0;
		efgu = 0;
		efgs = 0;
	}

	protected override int ComputeCodeMask(int codeLimit)
	{
		int value = codeLimit;
		return --value;
	}

	protected override void __nbf22d352ad9ca62eb44abbf9(int code)
	{
		efgs = efgs << GetCodeSize() | code;
		efgt += GetCodeSize();
		for (; efgt >= 8; efgt -= 8)
		{
			efgv[efgu++] = (byte) (efgs >> efgt - 8);
			if (efgu != efgv.Length)
			{
				continue;
			}

			FlushBuffer(efgu);
			efgv = new byte[255];
			efgu = 0;
		}
	}

	private void FlushBuffer(byte count)
	{
		GetBufferProcessor().ProcessBuffer(efgv, count);
	}
}
