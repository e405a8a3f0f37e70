/*
 * Writes arrays of shape, text and image entries to a BinaryWriter in array order, using one
 * writer instance for each array; a null array writes nothing.
 */
using System.IO;

internal static class RecordHelper
{
	internal static void WriteShapes(BinaryWriter writer, IntPair[] items)
	{
		// An empty array also writes nothing, though the writer is still created.
		if (items != null)
		{
			ShapeWriter2 shapeWriter = new ShapeWriter2();
			IntPair[] array = items;
			foreach (IntPair item in array)
			{
				shapeWriter.WriteFields(writer, item);
			}
		}
	}

	internal static void WriteTexts(BinaryWriter writer, PairRecord[] items)
	{
		if (items != null)
		{
			TextWriter textWriter = new TextWriter();
			PairRecord[] array = items;
			foreach (PairRecord item in array)
			{
				textWriter.WriteFields(writer, item);
			}
		}
	}

	internal static void WriteImages(BinaryWriter writer, DisplayMode[] items)
	{
		if (items != null)
		{
			ChildSerializer childSerializer = new ChildSerializer();
			DisplayMode[] array = items;
			foreach (DisplayMode item in array)
			{
				childSerializer.WriteFields(writer, item);
			}
		}
	}
}
