/// <summary>
/// Keeps the canvas only through a TypedWeakReference, and GetValue returns whatever that reference
/// yields. The owner drawable is an ordinary field, set after construction.
/// </summary>
internal sealed class ResourceHolder9
	{
		private readonly TypedWeakReference<RasterCanvas> canvasReference;
		private DrawableBase3 owner;
		public ResourceHolder9(RasterCanvas canvas)
		{
			canvasReference = new TypedWeakReference<RasterCanvas>(canvas);
		}
		public RasterCanvas GetValue()
		{
			return canvasReference.Get();
		}
		public DrawableBase3 GetOwner()
		{
			return owner;
		}
		public void SetOwner(DrawableBase3 value)
		{
			owner = value;
		}
	}
