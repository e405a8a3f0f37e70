/// <summary>
/// Record with an empty value body that uses byte 132 both as its hex-formatted name and as its
/// single marker byte, and lists one new CounterNode numbered 1.
/// </summary>
internal sealed class ItemProvider2 : RecordBase4
{
	protected internal override void WriteValue(ElementHolder2 holder)
	{
	}

	public override System.Collections.Generic.IList<IBinaryRecord> AsList()
	{
		System.Collections.Generic.List<IBinaryRecord> list = new System.Collections.Generic.List<IBinaryRecord>();
		CounterNode counterNode = new CounterNode();
		counterNode.SetNumber(1);
		list.Add(counterNode);
		return list;
	}

	public override string GetName()
	{
		return RecordBase4.ToHexString(132);
	}

	public override void WriteMarker(ExtendedBinaryWriter writer)
	{
		ExtendedBinaryWriter output = writer;
		output.WriteByte(132);
	}
}
