/*
 * Reads and writes rectangles as four 32-bit floats in the order X, Y, width, height, one at a
 * time or as arrays.
 */
using System.IO;
using ZenviNor;
internal sealed class RectangleFSerializer
{
	public static ZenviNor.RectangleF ReadRectangleF(BinaryReader binaryReader)
	{
		return new ZenviNor.RectangleF(binaryReader.ReadSingle(), binaryReader.ReadSingle(), binaryReader.ReadSingle(), binaryReader.ReadSingle());
	}

	public static void WriteRectangleF(ZenviNor.RectangleF rectangleF, BinaryWriter binaryWriter)
	{
		binaryWriter.Write((float)rectangleF.X);
		binaryWriter.Write((float)rectangleF.Y);
		binaryWriter.Write((float)rectangleF.Width);
		binaryWriter.Write((float)rectangleF.Height);
	}

	/// <summary>
	/// The stream holds no count, so the caller supplies it. A count of zero gives an empty array.
	/// </summary>
	public static ZenviNor.RectangleF[] ReadRectangleFArray(int count, BinaryReader binaryReader)
	{
		ZenviNor.RectangleF[] array = new ZenviNor.RectangleF[count];
		for (int i = 0; i < array.Length; i++)
		{
			// C# evaluates constructor arguments left to right, so the four reads fill X, Y, width
			// and height in stream order.
			array[i] = new ZenviNor.RectangleF(binaryReader.ReadSingle(), binaryReader.ReadSingle(), binaryReader.ReadSingle(), binaryReader.ReadSingle());
		}
		return array;
	}

	/// <summary>
	/// Writes only the elements with no length prefix, which matches what ReadRectangleFArray
	/// expects.
	/// </summary>
	public static void WriteRectangleFArray(ZenviNor.RectangleF[] rectangleFs, BinaryWriter binaryWriter)
	{
		for (int i = 0; i < rectangleFs.Length; i++)
		{
			binaryWriter.Write((float)rectangleFs[i].X);
			binaryWriter.Write((float)rectangleFs[i].Y);
			binaryWriter.Write((float)rectangleFs[i].Width);
			binaryWriter.Write((float)rectangleFs[i].Height);
		}
	}
}
