/*
 * Holds a list of 3D points, a list of double weights and a closed flag. The getters return the
 * stored lists themselves, so a caller that changes a returned list changes this record.
 */
using System.Collections.Generic;
using ZenviNor.Primitives;

internal sealed class GeometryData2 : ConvertedEntity
{
	private List<Point3D> points;

	private List<double> weights;

	private bool closed;

	public List<Point3D> GetPoints()
	{
		return points;
	}

	public void SetPoints(List<Point3D> value)
	{
		points = value;
	}

	public List<double> GetWeights()
	{
		return weights;
	}

	public void SetWeights(List<double> value)
	{
		weights = value;
	}

	public bool GetClosed()
	{
		return closed;
	}

	public void SetClosed(bool value)
	{
		closed = value;
	}
}
