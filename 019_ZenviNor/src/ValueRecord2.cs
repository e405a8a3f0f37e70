/*
 * Reads a Point3D5 then a double from a reader, returning the filled copy.
 */
using System.IO;

internal struct ValueRecord2
{
	public Point3D5 Point;

	public double Value;

	public ValueRecord2 ReadFrom(BinaryReader reader)
	{
		this.Point = default(Point3D5).Read(reader);
		this.Value = reader.ReadDouble();
		return this;
	}
}
