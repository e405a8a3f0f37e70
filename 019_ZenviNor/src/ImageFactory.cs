/*
 * Builds an IFC image for one schema version. It pairs a version-specific header with entity data
 * built from the given CAD documents.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.Header;

internal sealed class ImageFactory
{
	public IfcImage CreateImage(IfcVersion version, ICadDocument[] documents)
	{
		IfcHeader header = new IfcHeaderBuilder().BuildHeader(version);
		IIfcEntityCollection data = new IfcSchemaFactory().CreateSchema(version, documents);
		return new IfcImage(header, data);
	}
}
