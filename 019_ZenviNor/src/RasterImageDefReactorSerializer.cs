/*
 * Writes a raster image definition reactor's subclass data: first the base data, then its class
 * version as Cad090 and the associated object ID as Cad330.
 */
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class RasterImageDefReactorSerializer : CadObjectWriter2
{
	[SpecialName]
	protected override string __nccee5204db7a81a8c7f43a5f()
	{
		return ResourceStrings2.GetString(-923312290);
	}

	protected override void WriteSubclassData(CadBaseObject obj, CadFileWriter writer)
	{
		base.WriteSubclassData(obj, writer);
		// Any object that is not a CadRasterImageDefReactor throws InvalidCastException here.
		CadRasterImageDefReactor cadRasterImageDefReactor = (CadRasterImageDefReactor)obj;
		writer.WriteAttribute(CadEntityAttribute.Cad090, cadRasterImageDefReactor.ClassVersion2);
		writer.WriteAttribute(CadEntityAttribute.Cad330, cadRasterImageDefReactor.AssociatedObjectID);
	}
}
