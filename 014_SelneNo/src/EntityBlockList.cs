/*
 * Holds one set of edges read by EntityReader.ReadEdges, with the edge-type entries in GetItems2
 * and the edge objects in the inherited list.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed class EntityBlockList : ObjectListContainer
{
	private List<CadShortEntry> items;

	private CadInt32EntityProperty capacityCounter;

	public EntityBlockList()
	{
		items = new List<CadShortEntry>();
		// The expected edge count is kept as a Cad093 property.
		capacityCounter = new CadInt32EntityProperty(CadEntityAttribute.Cad093);
	}

	public int GetCapacity()
	{
		return capacityCounter.GetValue52();
	}

	public void SetCapacity(int value)
	{
		capacityCounter.SetValue(value);
	}

	public List<CadShortEntry> GetItems2()
	{
		return items;
	}

	/// <summary>
	/// Replaces the list reference, so GetItems2 then returns the caller's list.
	/// </summary>
	public void SetItems2(List<CadShortEntry> value)
	{
		items = value;
	}
}
