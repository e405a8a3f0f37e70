/*
 * An effect that does nothing: Apply changes no state, and CreatePath returns a null brush.
 */
using Aspose.Rendering;

internal sealed class NullPathRenderer : EffectBase {
	public NullPathRenderer() {
	}

	public override void Apply(GraphicsState state) {
	}

	protected override BrushBase CreatePath(GraphicsState state, GarmenixPath garmenixPath) {
		return null;
	}
}
