/*
 * Image effect holding brightness and contrast levels as plain ints; the setters store any value,
 * even an out-of-range one, without clamping.
 */
namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
	public sealed class EmfPlusBrightnessContrastEffect : EmfPlusImageEffectsObjectType
	{
		private int brightnessLevel;

		private int contrastLevel;

		public int BrightnessLevel
		{
			get
			{
				return brightnessLevel;
			}
			set
			{
				brightnessLevel = value;
			}
		}

		public int ContrastLevel
		{
			get
			{
				return contrastLevel;
			}
			set
			{
				contrastLevel = value;
			}
		}
	}
}
