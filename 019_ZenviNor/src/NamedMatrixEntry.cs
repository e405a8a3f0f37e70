/*
 * Pairs a name with a 4x4 matrix and serializes the name first, so Read must mirror the order used
 * by Write.
 */
using ZenviNor.FileFormats.U3d.Elements;

internal struct NamedMatrixEntry
{
	public string Name;

	public U3dMatrix4x4F Matrix;

	public void Read(ArithmeticBitReader reader)
	{
		reader.ReadString(out Name);
		Matrix.Read(reader);
	}

	public void Write(RangeEncoder writer)
	{
		writer.WriteString(Name);
		Matrix.Write(writer);
	}
}
