using System.IO;

internal struct Point3D5
{
	/// <summary>
	/// The x.
	/// </summary>
	public double X;

	/// <summary>
	/// The y.
	/// </summary>
	public double Y;

	/// <summary>
	/// The z.
	/// </summary>
	public double Z;

	/// <summary>
	/// Reads from specified stream.
	/// </summary>
	/// <returns>The from.</returns>
	/// <param name="reader">Reader.</param>
	public Point3D5 Read(BinaryReader reader)
	{
		X = reader.ReadDouble();
		Y = reader.ReadDouble();
		Z = reader.ReadDouble();
		// Returns a copy of the filled struct, since this is a value type; the caller gets the X,
		// Y and Z it just read.
		return this;
	}
}
