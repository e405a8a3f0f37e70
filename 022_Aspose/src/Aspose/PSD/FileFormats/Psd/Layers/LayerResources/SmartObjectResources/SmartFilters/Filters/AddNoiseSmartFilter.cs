using Aspose.PSD.FileFormats.Psd.Layers.LayerResources.TypeToolInfoStructures;
using Aspose.PSD.Sources;

namespace Aspose.PSD.FileFormats.Psd.Layers.LayerResources.SmartObjectResources.SmartFilters.Filters
{
	/// <summary>
	/// Add noise smart filter.
	/// <para>The corresponding effect: Filter menu -> Noise -> Add noise... </para>
	/// </summary>
	public sealed class AddNoiseSmartFilter : SmartFilter
	{
		/// <summary>
		/// The filter type - "Add Noise" filter.
		/// </summary>
		public const int FilterType = 1097092723;

		/// <summary>
		/// The noise distribution - Uniform or Gaussian.
		/// </summary>
		private NoiseDistribution _distribution = NoiseDistribution.Uniform;

		/// <summary>
		/// True if the monochromatic mode is enabled; otherwise, false.
		/// </summary>
		private bool _isMonochromatic = false;

		/// <summary>
		/// The noise intensity (0.1 - 400).
		/// </summary>
		private double _amountNoise = 0.1;

		/// <summary>
		/// Initializes a new instance of the <see cref="AddNoiseSmartFilter"/> class.
		/// </summary>
		public AddNoiseSmartFilter()
		{
		}

		/// <summary>
		/// Loading path: the base constructor stores the descriptor and calls OnLoad, so the
		/// distribution, monochromatic flag and amount keep their field defaults unless OnLoad sets
		/// them.
		/// </summary>
		internal AddNoiseSmartFilter(DescriptorStructure sourceDescriptor) : base(sourceDescriptor)
		{
		}

		/// <summary>
		/// Gets the name of this filter.
		/// </summary>
		public override string Name => "Add Noise";

		/// <summary>
		/// The filter type - "Add Noise" filter.
		/// </summary>
		public override int FilterId => FilterType;

		/// <summary>
		/// Gets the noise distribution. Uniform or Gaussian.
		/// </summary>
		/// <value>The noise distribution.</value>
		public NoiseDistribution Distribution
		{
			get
			{
				return _distribution;
			}
			set
			{
				_distribution = value;
			}
		}

		/// <summary>
		/// Gets the noise intensity (0.1 - 400).
		/// </summary>
		/// <value>The intensity of the noise.</value>
		public double AmountNoise
		{
			get
			{
				return _amountNoise;
			}
			set
			{
				// Both ends are inclusive: 0.1 and 400 are accepted, while 0.09 or 400.5 throw and
				// leave the previous amount in place.
				if ((value < 0.1) || (value > 400))
				{
					throw new System.ArgumentException("Noise amount must be in 0.1-400 range.");
				}

				// Assigned only after the range check passes, so a rejected value never reaches
				// the stored amount.
				_amountNoise = value;
			}
		}

		/// <summary>
		/// If true then applied noise is monochromatic.
		/// </summary>
		public bool IsMonochromatic
		{
			get
			{
				return _isMonochromatic;
			}

			set
			{
				_isMonochromatic = value;
			}
		}
	}
}
