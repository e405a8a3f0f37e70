internal sealed partial class ItemSequence : RecordList
{
	/// <summary>
	/// Both factories return this shared instance when xgz() is below 1, so every empty result is
	/// the same object.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	public static readonly ItemSequence Empty = new ItemSequence();

	public static ItemSequence Create(ElementCollection items)
	{
		if (items.xgz() < 1)
		{
			return Empty;
		}
		return new ItemSequence(items);
	}

	internal static ItemSequence CreateFlagged(ElementCollection items, bool flag)
	{
		if (items.xgz() < 1)
		{
			return Empty;
		}
		return new ItemSequence(items, flag);
	}

	internal override void WriteTo(TaggedWriter writer)
	{
		// These writers get a SET tag, 49 (0x31), and 128, which opens an indefinite length. Then
		// each item follows, and two zero end-of-contents bytes close it. Other writers use the
		// base encoding.
		if (writer is Asn1ObjectWriter || writer is UndefinedMarker)
		{
			writer.WriteByte((byte)49);
			writer.WriteByte((byte)128);
			foreach (SerializableBase item in this)
			{
				writer.WriteEntity(item);
			}
			writer.WriteByte((byte)0);
			writer.WriteByte((byte)0);
			return;
		}
		base.WriteTo(writer);
	}
}
