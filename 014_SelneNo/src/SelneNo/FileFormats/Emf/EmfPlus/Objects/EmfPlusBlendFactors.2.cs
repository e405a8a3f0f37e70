/*
 * Adds a float factor array beside the inherited positions, with no length check.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public sealed class EmfPlusBlendFactors : EmfPlusBlendBase
	{
		private float[] blendFactors;

		public float[] BlendFactors
		{
			get
			{
				return blendFactors;
			}
			set
			{
				blendFactors = value;
			}
		}
	}
}
