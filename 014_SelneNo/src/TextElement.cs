/*
 * Collects bytes into a list as the base class appends them, and on Complete stores them as an
 * array in the output state with source kind DE. TryReadTile reports a tile with empty data at any
 * index where NumberParser sees a number.
 */
using System.Collections.Generic;

internal sealed class TextElement : ExceptionWrappingBase
{
	private CompressionState output;

	private System.Collections.Generic.List<byte> bytes;

	public TextElement(CodecOptions options, ExceptionWrappingBase parent)
		: base(options, parent)
	{
		this.bnfa = new byte[0][];
		this.bnez = new byte[][] {
			System.Text.Encoding.ASCII.GetBytes(StringTable.GetString(1522878537))
		};
	}

	public CompressionState GetOutput()
	{
		return this.output;
	}

	public void SetOutput(CompressionState value)
	{
		this.output = value;
	}

	/// <summary>
	/// Must run before AppendByte or Complete, since the constructor leaves the byte list and the
	/// output unset.
	/// </summary>
	public override void Reset()
	{
		this.output = new CompressionState();
		this.bytes = new System.Collections.Generic.List<byte>();
		base.Reset();
	}

	protected override bool TryReadTile(int index, out byte[] data, out int tileIndex)
	{
		tileIndex = -1;
		data = null;
		bool result;
		if (NumberParser.IsNumericAt(this.bnfc, index))
		{
			tileIndex = index;
			data = new byte[0];
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	protected override void AppendByte(int index)
	{
		this.bytes.Add(this.bnfc[index]);
		base.AppendByte(index);
	}

	protected override void Complete()
	{
		byte[] array = this.bytes.ToArray();
		this.output.SetBuffer(array);
		this.output.SetSource(ValueKind.DE);
		base.bnfq(false);
		base.Complete();
	}

}
