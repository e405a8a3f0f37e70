/*
 * Parses a byte stream through three child readers, numeric, ASCII text and ByteCodec2, and
 * records what they deliver in a shared CompressionState and a stack of numbers. The constructor
 * sets seven primary byte patterns and one secondary one; FindPattern tags the state by the
 * pattern found, and Handle turns each record into a pushed number or a new state buffer before
 * passing it on to the base.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

internal sealed class ByteTokenParser : ExceptionWrappingBase, IDoubleStack
{
	/// <summary>
	/// These three are created together in ResetState; the stack and the state can also be replaced
	/// through their setters.
	/// </summary>
	private CompressionState state;

	private List<byte> consumedBytes;

	private Stack<double> values;

	[SpecialName]
	public Stack<double> GetStack()
	{
		return values;
	}

	[SpecialName]
	public void SetStack(Stack<double> value)
	{
		values = value;
	}

	public CompressionState GetState()
	{
		return state;
	}

	public void SetState(CompressionState value)
	{
		state = value;
	}

	public override void ResetState()
	{
		values = new Stack<double>();
		state = new CompressionState();
		consumedBytes = new List<byte>();
		base.ResetState();
	}

	protected override byte[] FindPattern(int nSize, out int nRealSize)
	{
		byte[] found = base.FindPattern(nSize, out nRealSize);
		if (found != null)
		{
			// The four strings tested here are the first four primary patterns; any other found
			// pattern marks the state Unmatched, and a null result leaves it as it was.
			if (!ScannerUtils.Matches(found, System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522878515))) && !ScannerUtils.Matches(found, System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522878522))) && !ScannerUtils.Matches(found, System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522878509))) && !ScannerUtils.Matches(found, System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522878487))))
			{
				state.SetSource(ValueKind.Unmatched);
			}
			else
			{
				state.SetSource(ValueKind.Matched);
			}
		}
		return found;
	}

	protected override void AdvanceCounter(int nSize)
	{
		consumedBytes.Add(input[nSize]);
		base.AdvanceCounter(nSize);
	}

	public override void Handle(object record)
	{
		NumericTokenReader numericReader;
		if ((numericReader = record as NumericTokenReader) != null)
		{
			// int.MinValue means no value yet, so only the first number read is kept as the last
			// value, truncated toward zero by the cast; every number is pushed.
			if (state.GetLastValue() == int.MinValue)
			{
				state.SetLastValue((int)numericReader.GetParsedValue());
			}
			GetStack().Push(numericReader.GetParsedValue());
		}
		else
		{
			ByteCodec2 codec;
			if ((codec = record as ByteCodec2) != null)
			{
				state.SetBuffer(codec.GetOutput());
			}
			else
			{
				AsciiTextReader textReader;
				if ((textReader = record as AsciiTextReader) != null)
				{
					state.SetBuffer(System.Text.Encoding.ASCII.GetBytes(textReader.GetText()));
				}
			}
		}
		// Every record reaches the base handler, whatever its type.
		base.Handle(record);
	}

	public ByteTokenParser(CodecOptions imageLoadOptions, ExceptionWrappingBase loader)
		: base(imageLoadOptions, loader)
	{
		secondaryPatterns = new byte[][] { System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1523040305)) };
		primaryPatterns = new byte[][]
		{
			System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522878515)),
			System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522878522)),
			System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522878509)),
			System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522878487)),
			System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522878489)),
			System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522878466)),
			System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1523040381))
		};
		SetChildren(new BytePatternNode[]
		{
			new NumericTokenReader(this, imageLoadOptions.GetData()),
			new AsciiTextReader(this, imageLoadOptions.GetData()),
			new ByteCodec2(imageLoadOptions, this)
		});
	}
}
