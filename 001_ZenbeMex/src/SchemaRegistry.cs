/// <summary>
/// Creates either a ShapeRenderer5 from two SurfaceSamples built from the options' first and second
/// color, alpha and position, or an empty PenHolder.
/// </summary>
internal static class SchemaRegistry {
	internal static IShapeLayout CreateWrapper(EffectOptions options, bool enabled, ContextOptions2 contextOptions) {
		return new ShapeRenderer5(new SurfaceSample[] { new SurfaceSample(options.GetFirstColor(), options.GetFirstAlpha(), options.GetFirstPosition()), new SurfaceSample(options.GetSecondColor(), options.GetSecondAlpha(), options.GetSecondPosition()) }, options, enabled, contextOptions);
	}

	internal static IShapeLayout CreateEmpty() {
		return new PenHolder();
	}
}
