/*
 * Handles REGION entities on top of the ACIS converter base. It links plane surface nodes to the
 * region being built and picks a default transform from the first TransformBlock reached through a
 * NameProvider2 node's indices. It collects a region's points by running a conversion and
 * returning the gathered points sorted by angle.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class RegionEntityConverter : AcisEntityConverter, IEntityCollector, ICadEntityHandler
{
	[SpecialName]
	public override CadEntityTypeName GetEntityType()
	{
		return CadEntityTypeName.REGION;
	}

	protected override void PrepareObject(ValueNode node, CadEntityBase entity)
	{
		// Exact type test, so subclasses of PlaneSurfaceEntity are not linked to the region.
		if (node.GetType() == typeof(PlaneSurfaceEntity))
		{
			(node as PlaneSurfaceEntity).SetRegion((CadRegion)entity);
		}
	}

	protected override Matrix4 CreateDefaultTransform(Dictionary<int, ValueNode> nodes)
	{
		NameProvider2 nameProvider = null;
		foreach (KeyValuePair<int, ValueNode> item in nodes)
		{
			if (item.Value.GetType() != typeof(NameProvider2))
			{
				continue;
			}
			nameProvider = item.Value as NameProvider2;
			// The first index that leads to a TransformBlock wins; if none does, the loop moves on
			// to the next NameProvider2 node and in the end falls back to the base transform.
			for (int i = 0; i < nameProvider.GetIndices().Count; i++)
			{
				if (nodes.ContainsKey(nameProvider.GetIndices()[i]) && nodes[nameProvider.GetIndices()[i]] is TransformBlock)
				{
					return (nodes[nameProvider.GetIndices()[i]] as TransformBlock).ComputeMatrix();
				}
			}
		}
		return base.CreateDefaultTransform(nodes);
	}

	public List<Vector3D2> CollectEntities(CadEntityBase entity, CadRenderer renderer, Matrix4 transform, bool option)
	{
		CadRegion region = (CadRegion)entity;
		Vector3D2[] array;
		// The lock covers clearing, the conversion and the copy of CollectedPoints together, so
		// two callers working on one region do not mix their points.
		lock (region)
		{
			region.CollectedPoints.Clear();
			// A null conversion result means there is nothing to collect, so an empty list is
			// returned.
			if ((ShapeGroup)Convert(entity, renderer, null) == null)
			{
				return new List<Vector3D2>();
			}
			array = new Vector3D2[region.CollectedPoints.Count];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = region.CollectedPoints[i];
			}
		}
		// Sorting works on the copied array, outside the lock.
		return AngularSorter.SortByAngle(array);
	}
}
