/// <summary>
/// A plain holder that links a PropertyMap and two index fields to the MemoryOptimizer given at
/// construction.
/// </summary>
internal sealed class PropertyOwner {
	[ZenbeMex.XAttr.LinkAttribute]
	internal PropertyMap propertyMap;

	internal int firstIndex;

	internal int lastIndex;

	[ZenbeMex.XAttr.LinkAttribute]
	private readonly MemoryOptimizer source;

	internal PropertyOwner(MemoryOptimizer source) {
		this.source = source;
	}

	internal MemoryOptimizer GetSource() {
		return source;
	}
}
