/*
 * Writes an IFC image to a stream supplied by the caller. Through one StreamStringWriter it writes
 * the header from HeaderFooterWriter, then the image's Header section, then the entities from
 * EntityLoader2, then the footer.
 */
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcExportWriter
{
	private readonly Stream outputStream;

	private readonly IfcImage ifcImage;

	private readonly HeaderFooterWriter headerFooterWriter = new HeaderFooterWriter();

	private readonly IfcHeaderWriter headerWriter = new IfcHeaderWriter();

	private readonly EntityLoader2 entityLoader = new EntityLoader2();

	public IfcExportWriter(Stream stream, Image image)
	{
		outputStream = stream;
		// The cast throws InvalidCastException when the image is not an IfcImage.
		ifcImage = (IfcImage)image;
	}

	internal void WriteImage()
	{
		using ZenviNor.StreamContainer stream = new ZenviNor.StreamContainer(outputStream, isInternalStream: false);
		StreamStringWriter writer = new StreamStringWriter(stream);
		headerFooterWriter.WriteHeader(writer);
		headerWriter.Write(ifcImage.Header, writer);
		entityLoader.denw(ifcImage.gfpw.__ncbf9125a27e6c5fe2816afb6(), ifcImage.gfpw.__n044e62dc77359b2ccc8cff5f(), writer);
		headerFooterWriter.WriteFooter(writer);
	}
}
