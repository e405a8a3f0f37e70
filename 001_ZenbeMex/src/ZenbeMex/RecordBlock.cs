/*
 * Builds a block from reader fields (a position, a size and an optional ShapeParser2 source),
 * which ResolveValue turns into a value.
 */
namespace ZenbeMex;

internal sealed class RecordBlock
{
	private int position;

	private int size;

	private ShapeParser2 source;

	public RecordBlock()
	{
	}

	internal static RecordBlock Read(JsonReader reader)
	{
		RecordBlock @this = new RecordBlock();
		// Reads field names until the reader returns null, and each recognized name consumes its
		// own value.
		for (string text = reader.ReadString(); text != null; text = reader.ReadString())
		{
			if (text == StringTable2.Lookup(-2076743443))
			{
				@this.SetPosition(reader.ReadIntField());
				continue;
			}
			if (text == StringTable2.Lookup(-2076742893))
			{
				@this.SetSize(reader.ReadIntField());
				continue;
			}
			// An unknown name is pushed back with Rewind so the caller can read it; fields set so
			// far are kept.
			if (text != StringTable2.Lookup(-2076749395))
			{
				reader.Rewind();
				return @this;
			}
			@this.SetSource(ShapeParser2.Parse(reader));
		}
		return @this;
	}

	internal ValueHandle ResolveValue()
	{
		// With no parsed source, the result is ValueHandle.None, not null.
		if (GetSource() == null)
		{
			return ValueHandle.None;
		}
		return GetSource().ToBlock();
	}

	internal int GetPosition()
	{
		return position;
	}

	private void SetPosition(int value)
	{
		position = value;
	}

	internal int GetSize()
	{
		return size;
	}

	private void SetSize(int value)
	{
		size = value;
	}

	internal ShapeParser2 GetSource()
	{
		return source;
	}

	private void SetSource(ShapeParser2 value)
	{
		source = value;
	}
}
