/*
 * Builds a gradient-map lookup from an int buffer and gradient map settings. The constructor
 * requires a non-null buffer and stores it. When the gradient is a SolidGradient, it records the
 * interpolation method as three flags and fills a 256-entry ARGB table.
 */
using System;

using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.Gradient;

internal sealed class GradientMapLookup : IPixelRegion
{
	private readonly bool _isClassic;

	private readonly bool _isSmooth;

	private readonly bool _isPerceptual;

	private int[] _pBufferGray;

	private int[] _map;

	internal GradientMapLookup(int[] values, GradientMapSettings settings)
	{
		// The null check runs before anything is stored, so a failed construction leaves no
		// partial state.
		if (values == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1625614611), StringTable.GetString(1625614606));
		}
		_pBufferGray = values;
		if (settings.Gradient is SolidGradient)
		{
			_isClassic = settings.InterpolationMethod == InterpolationMethod.Classic;
			_isSmooth = settings.InterpolationMethod == InterpolationMethod.Smooth;
			_isPerceptual = settings.InterpolationMethod == InterpolationMethod.Perceptual;
			GradientEvaluator gradient = new GradientEvaluator(settings, 256, 1);
			_map = new int[256];
			// Samples the evaluator at positions 0 through 255, so _map[i] holds the colour for
			// input level i. For any other gradient type, _map stays null and all three flags stay
			// false.
			for (int i = 0; i <= 255; i++)
			{
				_map[i] = gradient.GetArgb(i, 0.0);
			}
		}
	}
}
