/*
 * Reads and writes the optional parts of an entity record as its flags choose. HasTransform adds a
 * transform, and HasHandle, FullLength and IsShort decide up to two items and their slots. Writing
 * follows the same branches, so the flags must match the ones used when reading.
 */
using System.IO;

internal static class OptionalFieldCodec
{
	public static ResourceContainer ReadOptionalFields(EntityFlags bitFlags, BinaryReader reader)
	{
		ResourceContainer container = new ResourceContainer();
		if ((bitFlags & EntityFlags.HasTransform) != 0)
		{
			container.SetShape(TransformSerializer2.ReadTransform(reader));
		}
		FloatArrayBase[] array = new FloatArrayBase[2];
		// Without HasHandle, FullLength with IsShort fills both slots with path data, and
		// FullLength without IsShort fills only slot 1; without FullLength nothing is read.
		if ((bitFlags & EntityFlags.HasHandle) == 0)
		{
			if ((bitFlags & EntityFlags.FullLength) != 0)
			{
				if ((bitFlags & EntityFlags.IsShort) == 0)
				{
					array[1] = PathDataSerializer.ReadPathData(reader);
				}
				else
				{
					array[0] = PathDataSerializer.ReadPathData(reader);
					array[1] = PathDataSerializer.ReadPathData(reader);
				}
			}
		}
		else if ((bitFlags & EntityFlags.FullLength) == 0)
		{
			// With HasHandle but not FullLength, slot 0 holds a record, or path data with IsShort;
			// HasHandle together with FullLength reads no items.
			if ((bitFlags & EntityFlags.IsShort) == 0)
			{
				array[0] = RecordSerializer15.Read(reader);
			}
			else
			{
				array[0] = PathDataSerializer.ReadPathData(reader);
			}
		}
		// When no item was read, the items are null rather than an array of two empty slots.
		container.SetItems((array[0] != null || array[1] != null) ? array : null);
		return container;
	}

	public static void WriteOptionalFields(ResourceContainer container, EntityFlags bitFlags, BinaryWriter writer)
	{
		if ((bitFlags & EntityFlags.HasTransform) != 0)
		{
			TransformSerializer2.WriteTransform(container.GetShape(), writer);
		}
		FloatArrayBase[] items = container.GetItems();
		if ((bitFlags & EntityFlags.HasHandle) == 0)
		{
			if ((bitFlags & EntityFlags.FullLength) == 0)
			{
				return;
			}
			if ((bitFlags & EntityFlags.IsShort) == 0)
			{
				PathDataSerializer.WritePathData(items[1] as SampleBuffer7, writer);
				return;
			}
			PathDataSerializer.WritePathData(items[0] as SampleBuffer7, writer);
			PathDataSerializer.WritePathData(items[1] as SampleBuffer7, writer);
			return;
		}
		if ((bitFlags & EntityFlags.FullLength) == 0)
		{
			if ((bitFlags & EntityFlags.IsShort) == 0)
			{
				RecordSerializer15.Write(items[0] as PixelBuffer7, writer);
				return;
			}
			PathDataSerializer.WritePathData(items[0] as SampleBuffer7, writer);
		}
	}
}
