/*
 * Record of type BLOCKLINEARPARAMETER holding a list of value descriptors. Visitors dispatch to it
 * through the override, and GetItems returns the live list itself.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed class BlockLinearParametersRecord : MarkerShapeBase
{
	private List<ValueDescriptorBase> items;

	public BlockLinearParametersRecord()
	{
		SetStyleRef(ObjectType.BLOCKLINEARPARAMETER);
		items = new List<ValueDescriptorBase>();
	}

	public List<ValueDescriptorBase> GetItems()
	{
		return items;
	}

	public void SetItems(List<ValueDescriptorBase> value)
	{
		items = value;
	}

	internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
	{
		visitor.__n4d84bcea28c2b4e4f1a409c3(this);
	}
}
