/*
 * Writes and reads AutoMaskingArgs in a fixed binary layout: a presence flag, MaxIterationNumber
 * and NumberOfObjects (read back as 32-bit ints), Precision as a double, then three point and
 * rectangle arrays through TypedObjectSerializer. Deserialize reads the same fields in the same
 * order, so a change to either method must be mirrored in the other.
 */
using System.IO;

using SelneNo;
using SelneNo.Masking.Options;

internal sealed class AutoMaskingArgsSerializer : ISerializer
{
	public void Serialize(object instance, BinaryWriter writer)
	{
		// A false flag alone stands for null; Deserialize returns null as soon as it reads false,
		// and no further bytes belong to this value.
		writer.Write(instance != null);
		bool flag = instance == null;
		if (!flag)
		{
			AutoMaskingArgs autoMaskingArgs = (AutoMaskingArgs)instance;
			writer.Write(autoMaskingArgs.MaxIterationNumber);
			writer.Write(autoMaskingArgs.NumberOfObjects);
			writer.Write(autoMaskingArgs.Precision);
			TypedObjectSerializer.Serialize(autoMaskingArgs.ObjectsRectangles, typeof(Rectangle[]), writer);
			TypedObjectSerializer.Serialize(autoMaskingArgs.ObjectsPoints, typeof(Point[][]), writer);
			TypedObjectSerializer.Serialize(autoMaskingArgs.OrphanedPoints, typeof(Point[]), writer);
		}
	}

	public object Deserialize(BinaryReader reader)
	{
		bool flag = !reader.ReadBoolean();
		bool flag2 = flag;
		object result;
		if (flag2)
		{
			result = null;
		}
		else
		{
			int maxIterationNumber = reader.ReadInt32();
			int numberOfObjects = reader.ReadInt32();
			double precision = reader.ReadDouble();
			// The declared array types passed to TypedObjectSerializer must match those Serialize
			// used, or the reader and writer disagree on the layout.
			Rectangle[] objectsRectangles = (Rectangle[])TypedObjectSerializer.Deserialize(typeof(Rectangle[]), reader);
			Point[][] objectsPoints = (Point[][])TypedObjectSerializer.Deserialize(typeof(Point[][]), reader);
			Point[] orphanedPoints = (Point[])TypedObjectSerializer.Deserialize(typeof(Point[]), reader);
			result = new AutoMaskingArgs
			{
				MaxIterationNumber = maxIterationNumber,
				NumberOfObjects = numberOfObjects,
				Precision = precision,
				ObjectsRectangles = objectsRectangles,
				ObjectsPoints = objectsPoints,
				OrphanedPoints = orphanedPoints
			};
		}
		return result;
	}
}
