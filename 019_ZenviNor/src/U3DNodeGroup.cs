/// <summary>
/// Node-group block: tagged NodeGroupU3D at construction; WriteCore reads a string into deoa, then
/// counted NamedMatrixEntry attributes.
/// </summary>
internal sealed class U3DNodeGroup : TreeNode9
{
	public U3DNodeGroup(U3dScene u3DContext)
		: base(u3DContext)
	{
		SetInfo(U3dBlockType.NodeGroupU3D);
	}

	protected override void WriteCore(ArithmeticBitReader reader)
	{
		reader.ReadString(out var d);
		deoa = d;
		reader.ReadUInt32(out var value);
		for (; value > 0; value--)
		{
			var item = new NamedMatrixEntry();
			item.Read(reader);
			GetAttributes().Add(item);
		}
	}
}
