using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

internal sealed class ContextProvider : SceneRenderStage
{
	private readonly RecordHandlerBase2 target;

	public ContextProvider()
	{
		// The target is made with a reference back to this stage.
		target = new RasterOperation2(this);
	}

	public override RecordHandlerBase2 GetTarget()
	{
		return target;
	}
}
