/*
 * Takes the handle derived from a keyed holder's key, transforms it by the context matrix
 * multiplied with the world matrix, and stores the result as the host bounds.
 */
namespace ZenviNor
{
	internal sealed class ResponseBuilder : ElementOperation
	{
		protected override void ApplyTo(FileCacheKey key, DeviceContext context)
		{
			StoreHandle handle = new StoreHandle(((KeyedHolder)key).GetKeyValue().dzox());
			AffineMatrix8 matrix = context.__ncbda10c0fb9ed7250f655d10();
			matrix.Multiply(context.BuildWorldMatrix());
			handle.Apply(matrix);
			context.GetHostBounds().Set(handle);
		}
	}
}
