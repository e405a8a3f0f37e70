/*
 * Reads and writes the optional part of an entity record as a FrameBinding: a transform, if the
 * flags ask for one, followed by an image.
 */
using System.IO;

internal static class OptionalDataSerializer
{
	public static FrameBinding ReadOptionalData(EntityFlags flags, int size, BinaryReader reader)
	{
		long position = reader.BaseStream.Position;
		FrameBinding binding = new FrameBinding();
		if ((flags & EntityFlags.HasTransform) != 0)
		{
			binding.SetFrame(TransformSerializer2.ReadTransform(reader));
		}
		// The bytes consumed by the transform are subtracted from size; for example, size 100 with
		// 48 bytes of transform leaves 52, which is over 24, so an image is read.
		int remaining = size - (int)(reader.BaseStream.Position - position);
		if (remaining > 24)
		{
			binding.SetLayout(ImageSerializer2.ReadImage(null, remaining, remaining, reader, null));
		}
		return binding;
	}

	public static void WriteOptionalData(FrameBinding binding, EntityFlags flags, BinaryWriter writer, ResourceHolder7 resources)
	{
		if ((flags & EntityFlags.HasTransform) != 0)
		{
			TransformSerializer2.WriteTransform(binding.GetFrame(), writer);
		}
		// Writing decides on the image by a non-null layout rather than by the flags, so a reader
		// must see enough remaining bytes to pick it up again.
		if (binding.GetLayout() != null)
		{
			ImageSerializer2.WriteImage(binding.GetLayout(), writer, resources);
		}
	}
}
