/*
 * Holds one stream-name element for a binary record. WriteValue keeps an element whose payload is
 * PrintCommand.StreamName and ignores others. WriteMarker writes that element, then the byte 95,
 * the same number GetName formats.
 */
using System.Collections.Generic;

internal sealed class StreamNameRecord : RecordBase4
{
	private ElementHolder2 streamName;

	public override System.Collections.Generic.IList<IBinaryRecord> AsList()
	{
		return null;
	}

	public override string GetName()
	{
		return RecordBase4.ToHexString(95);
	}

	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		RecordBase4.WriteObject(streamName, writer);
		writer.WriteByte(95);
	}

	protected internal override void WriteValue(ElementHolder2 element)
	{
		if (element.GetPayload() == PrintCommand.StreamName)
		{
			streamName = element;
		}
	}

	public ElementHolder2 GetStreamName()
	{
		return streamName;
	}

	public void SetStreamName(ElementHolder2 element)
	{
		streamName = element;
	}
}
