/*
 * Holds a set of grids that share one width and height and are built together. Ten grids are
 * created with third argument 2 and seven with 1, and the PageRangeParser is handed countValues,
 * so the two share that grid. Clone makes a shallow copy and then gives the copy its own byte,
 * short, int, cell-matrix, count and float grids, plus extraValues when it is set. Every other
 * grid stays shared between the original and the clone, and that includes ranges, which still
 * points at the original countValues.
 */
using System;

internal sealed class HistogramSet
{
	public CellGrid2 markerValues;

	public DoubleGrid extraValues;

	public ByteGrid byteValues;

	public ShortGrid maxValues;

	public IntGrid intValues;

	public CellMatrix cellValues;

	public ValueGrid countValues;

	public ValueGrid firstValues;

	public ValueGrid lastValues;

	public CellGrid2 sumValues;

	public FloatGrid floatValues;

	public CellGrid2 minValues;

	public CellGrid2 rangeValues;

	public PageRangeParser ranges;

	public CellGrid2 offsetValues;

	public CellGrid2 shiftValues;

	public TileSpecification tileValues;

	public CellGrid2 flagValues;

	public HistogramSet(int width, int height)
	{
		byteValues = new ByteGrid(width, height, 2);
		maxValues = new ShortGrid(width, height, 2);
		intValues = new IntGrid(width, height, 2);
		cellValues = new CellMatrix(width, height, 2);
		countValues = new ValueGrid(width, height, 2);
		floatValues = new FloatGrid(width, height, 2);
		sumValues = new CellGrid2(width, height, 2);
		rangeValues = new CellGrid2(width, height, 2);
		tileValues = new TileSpecification(width, height, 2);
		// ranges takes countValues, so countValues must already exist when this line runs.
		ranges = new PageRangeParser(width, height, 2, countValues);
		firstValues = new ValueGrid(width, height, 1);
		lastValues = new ValueGrid(width, height, 1);
		minValues = new CellGrid2(width, height, 1);
		offsetValues = new CellGrid2(width, height, 1);
		shiftValues = new CellGrid2(width, height, 1);
		flagValues = new CellGrid2(width, height, 1);
		markerValues = new CellGrid2(width, height, 1);
		// Only flagValues gets an explicit default, set to false.
		flagValues.SetDefault(false);
	}

	public HistogramSet Clone()
	{
		HistogramSet obj;
		try
		{
			obj = (HistogramSet)MemberwiseCopyOf();
		}
		catch (Exception innerException)
		{
			// A failed memberwise copy is rethrown as InvalidOperationException, and the cause is
			// kept as the inner exception.
			throw new InvalidOperationException(StringTable.GetString(1247542804), innerException);
		}
		obj.byteValues = (ByteGrid)byteValues.CloneGrid();
		obj.maxValues = (ShortGrid)maxValues.CloneGrid();
		obj.intValues = (IntGrid)intValues.CloneGrid();
		obj.cellValues = (CellMatrix)cellValues.CloneGrid();
		obj.countValues = (ValueGrid)countValues.CloneGrid();
		obj.floatValues = (FloatGrid)floatValues.CloneGrid();
		// The constructor never sets extraValues, so it is copied only if it was assigned later.
		if (extraValues != null)
		{
			obj.extraValues = (DoubleGrid)extraValues.CloneGrid();
		}
		return obj;
	}

	public object MemberwiseCopyOf()
	{
		return MemberwiseClone();
	}
}
