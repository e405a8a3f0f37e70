/*
 * Image effect holding a blur radius and an edge-expansion flag, both stored as given with no
 * range check.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public sealed class EmfPlusBlurEffect : EmfPlusImageEffectsObjectType
	{
		private float blurRadius;

		private bool expandEdge;

		public float BlurRadius
		{
			get
			{
				return blurRadius;
			}
			set
			{
				blurRadius = value;
			}
		}

		public bool ExpandEdge
		{
			get
			{
				return expandEdge;
			}
			set
			{
				expandEdge = value;
			}
		}
	}
}
