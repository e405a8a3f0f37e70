/// <summary>
/// Holds one float per entry. Create picks GammaLookupTable when the table has one component and
/// FloatRasterBuffer otherwise.
/// </summary>
internal abstract class RasterBuffer : MatrixBase
{
	public float[] Values;

	protected internal RasterBuffer(IndexTable table, int count)
		: base(table, count)
	{
		Values = new float[count];
	}

	public static RasterBuffer Create(IndexTable table, int count)
	{
		if (table.ComponentCount == 1)
		{
			return new GammaLookupTable(table, count);
		}
		return new FloatRasterBuffer(table, count);
	}

	public float GetValueAt(int index)
	{
		return Values[index];
	}
}
