/*
 * Holds a raw data buffer, a display rectangle and an optional linked transform, and writes them
 * out through an offset table writer. WriteFields emits the base fields, fixed key-value entries,
 * the display rectangle, the linked object when one is set, and then the feature flags. WriteBody
 * emits the buffered bytes before the base body.
 */
using System.IO;

internal sealed class PropertyBagBlock : XObjectKindProvider
{
	private MemoryStream dataBuffer;

	private FloatRect displayMode = FloatRect.Empty;

	private Transform2 linkedObject;

	public PropertyBagBlock(ConversionContext context)
		: base(context)
	{
	}

	internal override void WriteFields(OffsetTableWriter writer)
	{
		base.WriteFields(writer);
		writer.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922786559));
		writer.WriteEntry(ResourceStrings2.GetString(-922785159), ResourceStrings2.GetString(-922786542));
		writer.WriteEntry(ResourceStrings2.GetString(-922786074), 1);
		writer.WriteEntry(ResourceStrings2.GetString(-922786058), displayMode);
		if (linkedObject != null)
		{
			writer.WriteEntry(ResourceStrings2.GetString(-922786054), linkedObject);
		}
		FeatureFlags2.GetInstance().WriteTo(writer, ResourceStrings2.GetString(-922786100));
	}

	public override void WriteBody(OffsetTableWriter writer)
	{
		// Only the first Length bytes are copied, since GetBuffer can return a larger array. The
		// buffer must be set beforehand, or this throws NullReferenceException.
		WriteByteRange(dataBuffer.GetBuffer(), 0, (int)dataBuffer.Length);
		base.WriteBody(writer);
	}

	internal FloatRect GetDisplayMode()
	{
		return this.displayMode;
	}

	internal void SetDisplayMode(FloatRect value)
	{
		displayMode = value;
	}

	internal Transform2 GetLinkedObject()
	{
		return this.linkedObject;
	}

	internal void SetLinkedObject(Transform2 value)
	{
		linkedObject = value;
	}

	internal MemoryStream GetDataBuffer()
	{
		return this.dataBuffer;
	}

	internal void SetDataBuffer(MemoryStream value)
	{
		dataBuffer = value;
	}
}
