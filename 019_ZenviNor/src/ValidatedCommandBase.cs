/*
 * Draws each node as an arc between its secondary and tertiary points with the primary's
 * transform; processes only unclipped contexts.
 */
using ZenviNor.FileFormats.Cad.CadObjects;

internal abstract class ValidatedCommandBase : ArcDrawerBase
{
	public override void ProcessNode(FileCacheKey a, DeviceContext b)
	{
		CacheKey2 obj = (CacheKey2)a;
		DrawArc(obj.Secondary().GetPoint(), obj.Tertiary().GetPoint(), obj.Primary().GetTransform(), b);
	}

	internal override bool TryProcess(FileCacheKey a, DeviceContext b)
	{
		return !b.HasClipRegion();
	}
}
