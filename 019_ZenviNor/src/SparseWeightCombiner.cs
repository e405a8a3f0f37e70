/*
 * Combines two sparse weight keyframes by calling fxck with the arguments reversed, second before
 * first.
 */
using ZenviNor.FileFormats.GLB.Transforms;
internal sealed class SparseWeightCombiner : KeyframeCurveBase<ZenviNor.FileFormats.GLB.Transforms.SparseWeight8>
{
	protected override ZenviNor.FileFormats.GLB.Transforms.SparseWeight8 Interpolate(ZenviNor.FileFormats.GLB.Transforms.SparseWeight8 first, ZenviNor.FileFormats.GLB.Transforms.SparseWeight8 second)
	{
		return SparseWeight8.fxck(in second, in first);
	}
}
