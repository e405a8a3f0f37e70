/*
 * Abstract base that holds the blend position array shared by color blends and factor blends; it
 * is null until set.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public abstract class EmfPlusBlendBase : EmfPlusStructureObjectType
	{
		private float[] blendPositions;

		protected EmfPlusBlendBase()
		{
		}

		public float[] BlendPositions
		{
			get
			{
				return blendPositions;
			}
			set
			{
				blendPositions = value;
			}
		}
	}
}
