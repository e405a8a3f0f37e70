namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources
{
	/// <summary>
	/// Represents artboard abdd resource.
	/// </summary>
	public sealed class AbddResource: BaseArtboardInfoResource
	{
		/// <summary>
		/// Abdd resource key.
		/// </summary>
		public const int TypeToolKey = 0x61626464;

		/// <summary>
		/// Only the key differs from the other artboard resources; the layout and saving come from
		/// the base.
		/// </summary>
		public AbddResource() : base(TypeToolKey) { }
	}
}
