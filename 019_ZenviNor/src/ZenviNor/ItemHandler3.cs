/*
 * Handles a geometry group by copying each item's point into an array, then giving the array to
 * the context's clip region if one is set, or else to the subclass's ProcessPoints.
 */
namespace ZenviNor
{
	internal abstract class ItemHandler3 : ForwardingVisitorBase
	{
		protected abstract void ProcessPoints(IntPoint[] points, DeviceContext context);

		public override void ProcessNode(FileCacheKey key, DeviceContext context)
		{
			GeometryGroup group = (GeometryGroup)key;
			// GetVersion supplies the point count, so the array has that many slots.
			IntPoint[] array = new IntPoint[group.GetVersion()];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = group.GetItems()[i].bmeu();
			}
			if (context.HasClipRegion())
			{
				context.GetClipRegion().ehqj(array);
			}
			else
			{
				ProcessPoints(array, context);
			}
		}

		internal override bool TryProcess(FileCacheKey key, DeviceContext context)
		{
			return !context.HasClipRegion();
		}
	}
}
