/*
 * Fills a three-double point from a binary stream, read in X, Y, Z order.
 */
using System.IO;

internal struct Coordinate3D
{
	public double X;

	public double Y;

	public double Z;

	public Coordinate3D ReadFrom(BinaryReader reader)
	{
		X = reader.ReadDouble();
		Y = reader.ReadDouble();
		Z = reader.ReadDouble();
		return this;
	}
}
