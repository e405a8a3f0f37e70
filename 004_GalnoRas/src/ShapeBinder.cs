/// <summary>
/// Binds two shapes by running a series of guarded steps.
/// </summary>
internal static partial class ShapeBinder
{
	/// <summary>
	/// Runs every binding step for the given pair of shapes.
	/// </summary>
	internal static void BindShapes(global::Aspose.Slides.IShape first, global::Aspose.Slides.IShape second)
	{
		// One pair instance holds both shapes, and all fourteen steps are bound as delegates on
		// this same instance.
		ShapePair pair = new ShapePair();
		pair.FirstShape = first;
		pair.SecondShape = second;
		// Each step gets its own RunSafely call, and the steps run one at a time in the order
		// listed.
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.aqgq));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.aqgr));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.aqgs));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.aqgt));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.aqgu));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.aqgv));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.aqgw));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.aqgx));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.aqgy));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.aqgz));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.aqha));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.aqhb));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.aqhc));
		BoolArrays.RunSafely(new BoolArrays.SafeAction(pair.aqhd));
	}

	private sealed partial class ShapePair
	{
		/// <summary>
		/// Both fields are set before the first step runs and are not changed again in this method.
		/// </summary>
		public global::Aspose.Slides.IShape FirstShape;

		public global::Aspose.Slides.IShape SecondShape;
	}
}
