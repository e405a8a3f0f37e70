/// <summary>
/// Sealed holder of mutable resampling fields with no methods. It keeps start and end coordinates,
/// steps, offsets, row and column counts, point arrays, a value range, indices, gradient state and
/// a pipeline.
/// </summary>
internal sealed class ResamplingState
{
	private double _angleFactor;

	private int _startX;

	private int _startY;

	private int _endX;

	private int _endY;

	private GradientState _gradientState;

	private int _stepX;

	private int _stepY;

	private int _offsetX;

	private int _offsetY;

	private int _rowCount;

	private int _columnCount;

	private int[] _convertedPoints;

	private int _pointCount;

	private FilterPalette.ChannelRange[] _internalPoints;

	private int _minValue;

	private int _maxValue;

	private int _currentIndex;

	private int _lastIndex;

	private FilterStateData _pipeline;
}
