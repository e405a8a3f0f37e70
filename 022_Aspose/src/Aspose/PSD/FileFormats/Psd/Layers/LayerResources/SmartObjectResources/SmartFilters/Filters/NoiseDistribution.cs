namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.SmartObjectResources.SmartFilters.Filters
{
	/// <summary>
	/// The noise distribution - Uniform or Gaussian.
	/// </summary>
	public enum NoiseDistribution
	{
		/// <summary>
		/// Uniform.
		/// </summary>
		Uniform,

		/// <summary>
		/// Gaussian.
		/// </summary>
		Gaussian
	}
}
