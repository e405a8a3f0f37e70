/*
 * Wraps the artboard artb layer resource. Every accessor reads or writes one named entry in the
 * structures list inherited from BaseArtboardInfoResource, through the OSTypeStructure lookup and
 * set helpers. No value is held outside that list, so the base Length and Save pick up each
 * change.
 */
using System.Collections.Generic;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
	/// <summary>
	/// Represents artboard artb resource.
	/// </summary>
	public sealed class ArtBResource: BaseArtboardInfoResource
	{
		/// <summary>
		/// ArtB resource key.
		/// </summary>
		public const int TypeToolKey = 0x61727462;

		/// <summary>
		/// The defaults go through the property setters, so background type 1 and opaque grey (83,
		/// 83, 83) are stored as list entries.
		/// </summary>
		public ArtBResource() : base(TypeToolKey) {
			this.ArtboardBackgroundType = 1;
			this.Color = Color.FromArgb(255, 83, 83, 83);
		}

		internal RectangleF GetArtboardRect() {
			return OSTypeStructure.GetRectangle(this.structures, "artboardRect");
		}

		internal void SetArtboardRect(RectangleF value) {
			OSTypeStructure.SetValue(value, this.structures, "artboardRect");
		}

		/// <summary>
		/// Guides are read as a list under "artboardPresetName", while the artboard name uses the
		/// separate "artboardPresetName__PclassID" key.
		/// </summary>
		internal List<OSTypeStructure> GetGuides() {
			return OSTypeStructure.GetList(this.structures, "artboardPresetName");
		}

		internal void SetGuides(List<OSTypeStructure> value) {
			OSTypeStructure.SetValue(value, this.structures, "artboardPresetName");
		}

		internal string GetArtboardName() {
			return OSTypeStructure.GetString(this.structures, "artboardPresetName__PclassID");
		}

		internal void SetArtboardName(string value) {
			OSTypeStructure.SetValue(value, this.structures, "artboardPresetName__PclassID");
		}

		public Color Color {
			get {
				return OSTypeStructure.GetColor(this.structures, "color");
			}
			set {
				OSTypeStructure.SetValue(value, this.structures, "color");
			}
		}

		public int ArtboardBackgroundType {
			get {
				return OSTypeStructure.GetInteger(this.structures, "artboardBackgroundType");
			}
			set {
				OSTypeStructure.SetValue(value, this.structures, "artboardBackgroundType");
			}
		}
	}
}
