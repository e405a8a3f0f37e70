/// <summary>
/// Maps a packet type number to a new packet built on the given stream and datatype: 0 through 6
/// and 11 each select one class, and any other number returns null. CreateStandard always builds
/// the same ReferenceNode class as type 1.
/// </summary>
internal sealed class KhpFactory
{
	public static KhpFactory CreateFactory()
	{
		return new KhpFactory();
	}

	public IPacket Create(short typeNo, ExecutionScope2 stream, IPacket datatype)
	{
		switch (typeNo)
		{
		case 0:
			return new NamedObject(stream, datatype);
		case 1:
			return new ReferenceNode(stream, datatype);
		case 2:
			return new TextLabel3(stream, datatype);
		case 3:
			return new Reference(stream, datatype);
		case 4:
			return new NodeSection(stream, datatype);
		case 5:
			return new FontFaceRule(stream, datatype);
		case 6:
			return new ChildSection(stream, datatype);
		default:
			if (typeNo != 11)
			{
				return null;
			}
			return new IRootWriter(stream, datatype);
		}
	}

	public IReferenceHolder CreateStandard(ExecutionScope2 stream, IPacket datatype)
	{
		return new ReferenceNode(stream, datatype);
	}
}
