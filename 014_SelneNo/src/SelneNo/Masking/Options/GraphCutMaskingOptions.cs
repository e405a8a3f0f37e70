namespace SelneNo.Masking.Options
{
	/// <summary>
	/// Contains settings for masking the image by applying the "GraphCut" algorithm.
	/// </summary>
	/// <remarks>Works with stroke images.</remarks>
	public class GraphCutMaskingOptions : MaskingOptions
	{
		/// <summary>
		/// The feathering radius defines the border feather size.
		/// </summary>
		private int featheringRadius;

		/// <summary>
		/// Gets or sets the feathering radius defines the border feather size.
		/// </summary>
		public int FeatheringRadius { get { return this.featheringRadius; } set { this.featheringRadius = value; } }
	}
}
