/*
 * Writes a DicomFileInfo in a fixed order: signature, header size, colour space and compression as
 * uint, pixel format via TransformWriter, then width, height and resolution.
 */
using System.IO;
using System.Text;

internal sealed class SekBinarySerializer : EntityWriterBase
{
	internal override void WriteTo(BinaryWriter writer, ShallowCloneable entity)
	{
		DicomFileInfo info = (DicomFileInfo)entity;
		writer.Write(info.GetSignature());
		writer.Write(info.GetHeaderSize());
		writer.Write((uint)info.GetColorSpace());
		writer.Write((uint)info.GetCompressionMethod());
		new TransformWriter().WriteTo(writer, info.GetPixelFormat());
		writer.Write(info.GetWidth());
		writer.Write(info.GetHeight());
		writer.Write(info.GetResolution());
		// The description follows as raw UTF-16 bytes with no length or terminator; a null or
		// empty description writes nothing.
		if (!string.IsNullOrEmpty(info.GetDescription()))
		{
			writer.Write(Encoding.Unicode.GetBytes(info.GetDescription()));
		}
	}
}
