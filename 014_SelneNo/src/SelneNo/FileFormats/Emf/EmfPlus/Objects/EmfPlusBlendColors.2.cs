/*
 * Adds a color array to the inherited blend positions; nothing keeps the two lengths equal.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public sealed class EmfPlusBlendColors : EmfPlusBlendBase
	{
		private int[] blendArgb32Colors;

		public int[] BlendArgb32Colors
		{
			get
			{
				return blendArgb32Colors;
			}
			set
			{
				blendArgb32Colors = value;
			}
		}
	}
}
