/*
 * Takes the next item from the sequence as an IGlyphEntry and either returns it directly or passes
 * it to avco's SelectNode; Convert leaves entries unchanged.
 */
using System;

internal sealed class SerializedValueWrapper : SequenceReader<IGlyphEntry>
{
	public object GetBoxedValue()
	{
		IObjectAccessor accessor = avco;
		object value = accessor.SelectNode((IGlyphEntry)NextItem());
		return value;
	}

	public IGlyphEntry GetValue()
	{
		IGlyphEntry entry = (IGlyphEntry)NextItem();
		return entry;
	}

	protected override object Convert(IGlyphEntry entry)
	{
		return entry;
	}
}
