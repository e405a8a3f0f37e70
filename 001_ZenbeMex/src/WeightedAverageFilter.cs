/*
 * Divides each float by a power of a sliding-window sum of squares. The flat data is walked as
 * runs of ecvi() values, and the window is clipped to the current run, so no run uses values from
 * a neighbouring run.
 */
using System;

#pragma warning disable

/// <exclude/>
internal sealed class WeightedAverageFilter : ExpressionCalculator<float>, IVectorCalculator<float>, IDifferentiable<float>
{
	private readonly int _windowSize;
	private readonly int _bias;
	private readonly double _contrast;
	private readonly double _exponent;

	internal WeightedAverageFilter(int windowSize, int bias, double contrast, double exponent)
	{
		_windowSize = windowSize;
		_bias = bias;
		_contrast = contrast;
		_exponent = exponent;
	}

	internal override Tensor<float> CalculateSingle(IDimensionSource source)
	{
		if (!(source is Tensor<float>))
		{
			throw new ArgumentException("Not supported third partt matrix source type (.Net platform)");
		}

		int i, cur_row, ncols, nrows;
		int maxlag = 0, wpos, wsize, wmax;
		double wvsum;
		double[] ws;
		int _base, xcurpos;
		Tensor<float> dest_matrix;

		Tensor<float> su8_matrix = (Tensor<float>)source;
		int half_wsize = _windowSize / 2;
		double inv_bias = _contrast / _windowSize;

		ncols = source.ecvl();
		nrows = source.ecvi();

		_base = 0;
		xcurpos = nrows - 1;
		ws = new double[ncols];
		maxlag = 0;
		wsize = 0; /* force initialisation of this at the start */
		wmax = -1; /* force initialisation of this at the start */
		wvsum = 0.0;
		dest_matrix = new Tensor<float>(source.ecvh(), source.ecvj(), source.ecvi());

		for (cur_row=0; cur_row < ncols; cur_row++)
		{
			if (cur_row > xcurpos)
			{
				_base += nrows;
				wsize = _base;
				xcurpos += nrows;
				wmax = _base - 1;
				wvsum = 0.0;
			}

			// Equivalent to maxlag = max(_base, cur_row - half_wsize). Only indices newly entering
			// the window up to wmax are squared and added, and those now behind maxlag are
			// subtracted.
			maxlag += (Math.Max(_base, cur_row - half_wsize) - maxlag);
			wpos = wmax;
			wmax += (Math.Min(xcurpos, cur_row + half_wsize) - wmax);

			float x = su8_matrix[cur_row];
			for (i=wmax; i > wpos; i--)
			{
				ws[i] = Math.Pow(su8_matrix[i], 2.0);
				wvsum += ws[i];
			}
			for (i=wsize; i < maxlag; i++)
			{
				wvsum -= ws[i];
			}
			wsize = maxlag;
			// For example, windowSize 3, bias 1, contrast 3, exponent 0.5 and a run [1, 2, 2]: at
			// index 0 the window is 0..1, the sum is 5 and the output is 1/sqrt(6), about 0.41.
			dest_matrix[cur_row] = (float)(x / Math.Pow(_bias + inv_bias * wvsum, _exponent));
		}

		return dest_matrix;
	}
}
