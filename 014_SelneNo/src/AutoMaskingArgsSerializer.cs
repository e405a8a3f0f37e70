/*
 * Converts an AutoMaskingArgs value to and from a binary stream. It writes a presence flag, then
 * the two ints and the double directly, then hands the rectangle, point-array and point arrays to
 * ObjectSerializer with their declared types. ReadObject reads the fields in exactly the order
 * WriteObject writes them, so changing one side alone corrupts every later field.
 */
using System.IO;
using SelneNo;
using SelneNo.Masking.Options;

internal sealed class AutoMaskingArgsSerializer : IBinarySerializer
{
	public void WriteObject(object value, BinaryWriter writer)
	{
		// A null value becomes a single false flag, and ReadObject returns null on that flag
		// without reading further.
		writer.Write(value != null);
		if (value == null)
		{
			return;
		}
		// The cast throws InvalidCastException for any non-null value that is not an
		// AutoMaskingArgs.
		AutoMaskingArgs autoMaskingArgs = (AutoMaskingArgs)value;
		writer.Write(autoMaskingArgs.MaxIterationNumber);
		writer.Write(autoMaskingArgs.NumberOfObjects);
		writer.Write(autoMaskingArgs.Precision);
		ObjectSerializer.WriteObject(autoMaskingArgs.ObjectsRectangles, typeof(Rectangle[]), writer);
		ObjectSerializer.WriteObject(autoMaskingArgs.ObjectsPoints, typeof(Point[][]), writer);
		ObjectSerializer.WriteObject(autoMaskingArgs.OrphanedPoints, typeof(Point[]), writer);
	}

	public object ReadObject(BinaryReader reader)
	{
		if (!reader.ReadBoolean())
		{
			return null;
		}
		int maxIterationNumber = reader.ReadInt32();
		int numberOfObjects = reader.ReadInt32();
		double precision = reader.ReadDouble();
		Rectangle[] objectsRectangles = (Rectangle[])ObjectSerializer.ReadObject(typeof(Rectangle[]), reader);
		Point[][] objectsPoints = (Point[][])ObjectSerializer.ReadObject(typeof(Point[][]), reader);
		Point[] orphanedPoints = (Point[])ObjectSerializer.ReadObject(typeof(Point[]), reader);
		return new AutoMaskingArgs
		{
			MaxIterationNumber = maxIterationNumber,
			NumberOfObjects = numberOfObjects,
			Precision = precision,
			ObjectsRectangles = objectsRectangles,
			ObjectsPoints = objectsPoints,
			OrphanedPoints = orphanedPoints
		};
	}
}
