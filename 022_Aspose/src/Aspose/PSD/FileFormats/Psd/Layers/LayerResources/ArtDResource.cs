/*
 * Wraps the artboard artd layer resource as getter and setter pairs. Each pair addresses one
 * string key in the inherited structures list, through OSTypeStructure helpers typed as integer,
 * point, boolean or color. No state is kept outside that list, so the base Length and Save see
 * every change. The constructor adds nothing beyond the base setup of an empty list and the
 * section name.
 */
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
	/// <summary>
	/// Represents artboard artd resource.
	/// </summary>
	public sealed class ArtDResource: BaseArtboardInfoResource
	{
		/// <summary>
		/// ArtD resource key.
		/// </summary>
		public const int TypeToolKey = 0x61727464;

		public ArtDResource():base(TypeToolKey) {}

		/// <summary>
		/// The key string, not the method name, decides which entry is touched. Here it is
		/// "artboardGridType", read as an integer.
		/// </summary>
		internal int GetOrigin() {
			return OSTypeStructure.GetInteger(this.structures, "artboardGridType");
		}

		internal void SetOrigin(int value) {
			OSTypeStructure.SetValue(value, this.structures, "artboardGridType");
		}

		/// <summary>
		/// Position and offset are both PointF values, stored under "toPixelOrigin" and
		/// "toPixelResolution" respectively.
		/// </summary>
		internal PointF GetPosition() {
			return OSTypeStructure.GetPoint(this.structures, "toPixelOrigin");
		}

		internal void SetPosition(PointF value) {
			OSTypeStructure.SetValue(value, this.structures, "toPixelOrigin");
		}

		internal PointF GetOffset() {
			return OSTypeStructure.GetPoint(this.structures, "toPixelResolution");
		}

		internal void SetOffset(PointF value) {
			OSTypeStructure.SetValue(value, this.structures, "toPixelResolution");
		}

		/// <summary>
		/// Each of the four boolean pairs maps to one key. Enabled, visible, locked and selected
		/// use toPixelDisplay, toPixelCoordinates, toUseCustomOrigin and toUseCustomResolution, in
		/// that order.
		/// </summary>
		internal bool GetEnabled() {
			return OSTypeStructure.GetBoolean(this.structures, "toPixelDisplay");
		}

		internal void SetEnabled(bool value) {
			OSTypeStructure.SetValue(value, this.structures, "toPixelDisplay");
		}

		internal bool GetVisible() {
			return OSTypeStructure.GetBoolean(this.structures, "toPixelCoordinates");
		}

		internal void SetVisible(bool value) {
			OSTypeStructure.SetValue(value, this.structures, "toPixelCoordinates");
		}

		internal bool GetLocked() {
			return OSTypeStructure.GetBoolean(this.structures, "toUseCustomOrigin");
		}

		internal void SetLocked(bool value) {
			OSTypeStructure.SetValue(value, this.structures, "toUseCustomOrigin");
		}

		internal bool GetSelected() {
			return OSTypeStructure.GetBoolean(this.structures, "toUseCustomResolution");
		}

		internal void SetSelected(bool value) {
			OSTypeStructure.SetValue(value, this.structures, "toUseCustomResolution");
		}

		internal Color GetFillColor() {
			return OSTypeStructure.GetColor(this.structures, "toCustomColor");
		}

		internal void SetFillColor(Color value) {
			OSTypeStructure.SetValue(value, this.structures, "toCustomColor");
		}

		/// <summary>
		/// Scale is kept as an integer under "toCustomOpacity".
		/// </summary>
		internal int GetScale() {
			return OSTypeStructure.GetInteger(this.structures, "toCustomOpacity");
		}

		internal void SetScale(int value) {
			OSTypeStructure.SetValue(value, this.structures, "toCustomOpacity");
		}
	}
}
