/// <summary>
/// Run-length codes the first count entries of the lengths array into byte pairs in output and
/// returns the number of pairs written, so output must be large enough. Zero runs become literal
/// zeros below 3, (17, n−3) for 3–10, (18, n−11) for 11–138, and repeated (18, 127) per 138 beyond
/// that. A non-zero run first writes its length literally when it differs from the last non-zero
/// length, which starts at 8. It then covers the rest with literals below 3, (16, n−3) for 3–6, or
/// (16, 3) per 6. E.g. 5,5,5,5,0,0,0,0 yields (5,0), (16,0), (17,1) and returns 3.
/// </summary>
internal sealed class CodeLengthEncoder
{
	public int GetCount()
	{
		return this.count;
	}

	public void SetCount(int value)
	{
		this.count = value;
	}

	public byte[] GetLengths()
	{
		return this.lengths;
	}

	public void SetLengths(byte[] value)
	{
		this.lengths = value;
	}

	public short[] GetCodes()
	{
		return this.codes;
	}

	public void SetCodes(short[] value)
	{
		this.codes = value;
	}

	public int EncodeLengths(BytePair2[] output, int reserved)
	{
		int total = this.GetCount();
		int previous = 8;
		int index = 0;
		int result = 0;
		while (index < total)
		{
			ushort length = (ushort)this.GetLengths()[index];
			int end;
			for (end = index + 1; end < total && this.GetLengths()[end] == (byte)length; end++)
			{
			}
			int runLength = end - index;
			if (length == 0)
			{
				result = this.EncodeZeroRun(runLength, output, result);
			}
			else
			{
				result = this.EncodeRun(runLength, output, result, (int)length, previous);
				previous = (int)length;
			}
			index += runLength;
		}
		return result;
	}

	private int EncodeRun(int runLength, BytePair2[] output, int position, int length, int previous)
	{
		if (length != previous)
		{
			output[position].SetFirstByte((byte)length);
			output[position].SetSecondByte(0);
			position++;
			runLength--;
		}
		while (runLength >= 1)
		{
			if (runLength < 3)
			{
				for (int j = 0; j < runLength; j++)
				{
					output[position].SetFirstByte((byte)length);
					output[position].SetSecondByte(0);
					position++;
				}
				break;
			}
			else if (runLength < 7)
			{
				output[position].SetFirstByte(16);
				output[position].SetSecondByte((byte)(runLength - 3));
				position++;
				break;
			}
			else
			{
				output[position].SetFirstByte(16);
				output[position].SetSecondByte(3);
				position++;
				runLength -= 6;
			}
		}
		return position;
	}

	private int EncodeZeroRun(int runLength, BytePair2[] output, int position)
	{
		while (runLength > 0)
		{
			if (runLength < 3)
			{
				for (int i = 0; i < runLength; i++)
				{
					output[position].SetFirstByte(0);
					output[position].SetSecondByte(0);
					position++;
				}
				break;
			}
			if (runLength < 11)
			{
				output[position].SetFirstByte(17);
				output[position].SetSecondByte((byte)(runLength - 3));
				position++;
				break;
			}
			if (runLength < 139)
			{
				output[position].SetFirstByte(18);
				output[position].SetSecondByte((byte)(runLength - 11));
				position++;
				break;
			}
			output[position].SetFirstByte(18);
			output[position].SetSecondByte(127);
			position++;
			runLength -= 138;
		}
		return position;
	}

	private int count;

	private byte[] lengths;

	private short[] codes;
}
