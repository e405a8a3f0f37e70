using SelneNo.FileFormats.Emf.Emf.Consts;
using SelneNo.FileFormats.Wmf.Consts;
using SelneNo.FileFormats.Wmf.Objects;
using SelneNo.IO;

namespace SelneNo.FileFormats.Emf.Emf.Objects
{
	/// <summary>
	/// Panose structure - The EmfPanose structure specifies the PANOSE number for a font.
	/// </summary>
	public sealed class EmfPanose : EmfObject
	{
		/// <summary>
		/// Ten classification values in the PANOSE order, from family type first to x-height last.
		/// Every field is an enum value, so two instances never share mutable state through these
		/// properties.
		/// </summary>
		private EmfFamilyType familyType;

		/// <summary>
		/// Font type
		/// </summary>
		public EmfFamilyType FamilyType { get => this.familyType; set => this.familyType = value; }

		private EmfSerifStyle serifStyle;

		/// <summary>
		/// Serif style
		/// </summary>
		public EmfSerifStyle SerifStyle { get => this.serifStyle; set => this.serifStyle = value; }

		private EmfWeight weight;

		/// <summary>
		/// Font weight
		/// </summary>
		public EmfWeight Weight { get => this.weight; set => this.weight = value; }

		private EmfProportion proportion;

		/// <summary>
		/// Proportion property
		/// </summary>
		public EmfProportion Proportion { get => this.proportion; set => this.proportion = value; }

		private EmfContrast contrast;

		/// <summary>
		/// Contrast property
		/// </summary>
		public EmfContrast Contrast { get => this.contrast; set => this.contrast = value; }

		private EmfStrokeVariation strokeVariation;

		/// <summary>
		/// Stroke valiation property
		/// </summary>
		public EmfStrokeVariation StrokeVariation { get => this.strokeVariation; set => this.strokeVariation = value; }

		private EmfArmStyle armStyle;

		/// <summary>
		/// Arm style
		/// </summary>
		public EmfArmStyle ArmStyle { get => this.armStyle; set => this.armStyle = value; }

		private EmfLetterform letterform;

		/// <summary>
		/// Letter form
		/// </summary>
		public EmfLetterform Letterform { get => this.letterform; set => this.letterform = value; }

		private EmfMidLine midline;

		/// <summary>
		/// Midline
		/// </summary>
		public EmfMidLine Midline { get => this.midline; set => this.midline = value; }

		private EmfXHeight xHeight;

		/// <summary>
		/// X height
		/// </summary>
		public EmfXHeight XHeight { get => this.xHeight; set => this.xHeight = value; }
	}
}
