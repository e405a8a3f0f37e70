/*
 * Writes a link object to a binary stream and reads it back, delegating the bounds rectangle and
 * the destination string to serializers taken from FormatterRegistry. ReadObject must read the
 * fields in exactly the order WriteObject writes them, and a leading boolean marks a null object.
 */
using System.Drawing;
using Aspose.Rendering;

internal sealed class JumpPointSerializer : IBinarySerializer
{
	public JumpPointSerializer() {}

	#region Public Methods

	/// <summary>
	/// Writes the link data to the writer.
	/// </summary>
	/// <param name="o">Object containing serializable values.</param>
	/// <param name="writer">Serialization writer.</param>
	public void WriteObject(object o, System.IO.BinaryWriter writer)
	{
		// A false flag alone stands for null, and ReadObject returns null when it reads one.
		writer.Write(!ReferenceEquals(o, null));

		if(ReferenceEquals(o,null))
			return;

		IBinarySerializer conv1 = FormatterRegistry.Resolve(typeof(RectangleF));
		IBinarySerializer conv2 = FormatterRegistry.Resolve(typeof(string));

		JumpLink item = (JumpLink)o;
		conv1.WriteObject(item.GetBounds(), writer);
		conv2.WriteObject(item.GetDestination(), writer);
		writer.Write((int)item.GetKind());
		writer.Write((int)item.GetJumpType());
		writer.Write(item.GetPageNumber());
		writer.Write(item.IsInternal());
	}

	/// <summary>
	/// Reads serialized data from the reader.
	/// </summary>
	/// <param name="r">Serialization reader.</param>
	/// <returns>Deserialized value.</returns>
	public object ReadObject(System.IO.BinaryReader r)
	{
		bool val = r.ReadBoolean();
		if (!val)
			return null;

		IBinarySerializer conv1 = FormatterRegistry.Resolve(typeof(RectangleF));
		IBinarySerializer conv2 = FormatterRegistry.Resolve(typeof(string));

		RectangleF rectF = (RectangleF)conv1.ReadObject(r);
		string url = (string)conv2.ReadObject(r);
		// Kind, jump type, page number and internal flag are read for every link, even when the
		// kind ignores them, so the stream position stays aligned.
		JumpKind linkType = (JumpKind)r.ReadInt32();
		GarmenixJumpType jumpType = (GarmenixJumpType)r.ReadInt32();
		int pageNum = r.ReadInt32();
		bool isInternal = r.ReadBoolean();
		switch (linkType)
		{
			case JumpKind.Hyperlink:
				return new JumpLink(rectF, url);
			case JumpKind.Web:
				if (isInternal)
				{
					// For an internal web link, a fixed prefix from the string table is placed
					// before the stored destination.
					url = StringTable.DecodeString(2109583750) + url;
				}
				return new JumpLink(rectF, url);
			default:
				// For the remaining kinds, a page number of -1 means the link is built from the
				// jump type instead.
				if (pageNum == -1)
				{
					return new JumpLink(rectF, jumpType);
				}
				return new JumpLink(rectF, pageNum);
		}
	}
	#endregion
}
