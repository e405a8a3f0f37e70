/*
 * Writes a raster image definition's subclass data after the base data, in a fixed order: class
 * version, file name, U and V image sizes, optional default pixel sizes, loaded flag and
 * resolution units.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadRasterImageDefWriter : CadObjectWriter2
{
	protected override string SubclassMarker
	{
		get
		{
			return ResourceStrings2.GetString(-923312322);
		}
	}

	protected override void WriteSubclassData(CadBaseObject entity, CadFileWriter writer)
	{
		base.WriteSubclassData(entity, writer);
		// The cast throws InvalidCastException if the entity is not a CadRasterImageDef.
		CadRasterImageDef cadRasterImageDef = (CadRasterImageDef)entity;
		writer.WriteAttribute(CadEntityAttribute.Cad090, cadRasterImageDef.ClassVersion);
		writer.WriteAttribute(CadEntityAttribute.Cad001, cadRasterImageDef.FileName);
		writer.WriteAttribute(CadEntityAttribute.Cad010, cadRasterImageDef.ImageSizeU, false);
		writer.WriteAttribute(CadEntityAttribute.Cad020, cadRasterImageDef.ImageSizeV, false);
		// The pixel sizes go through WriteOptionalAttribute, unlike the other attributes here.
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad011, cadRasterImageDef.DefaultSize1PixelU);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad021, cadRasterImageDef.DefaultSize1PixelV);
		writer.WriteAttribute(CadEntityAttribute.Cad280, cadRasterImageDef.ImageIsLoadedFlag);
		writer.WriteAttribute(CadEntityAttribute.Cad281, cadRasterImageDef.ResolutionUnits);
	}
}
