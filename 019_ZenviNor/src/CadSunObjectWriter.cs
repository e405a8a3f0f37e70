/*
 * Serializes a sun object: after the inherited subclass data, it writes version, status, color,
 * intensity, shadow settings, Julian day, time and daylight-savings flag as coded attributes in a
 * fixed order, under the marker returned by GetSubclassMarker.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadSunObjectWriter : CadObjectWriter2
{
	protected override string GetSubclassMarker()
	{
		return ResourceStrings2.GetString(-923318418);
	}

	protected override void WriteSubclassData(CadBaseObject baseObject, CadFileWriter cadStreamWriter)
	{
		// Base data is written first; the cast below throws InvalidCastException if the object is
		// not a CadSunObject.
		base.WriteSubclassData(baseObject, cadStreamWriter);
		CadSunObject cadObject = (CadSunObject)baseObject;

		cadStreamWriter.WriteAttribute(CadEntityAttribute.Cad090, cadObject.VersionNumber);
		cadStreamWriter.WriteAttribute(CadEntityAttribute.Cad290, cadObject.Status);
		cadStreamWriter.WriteAttribute(CadEntityAttribute.Cad063, cadObject.Color);
		// Attribute421 alone goes through WriteOptionalAttribute; every other field is written
		// unconditionally.
		cadStreamWriter.WriteOptionalAttribute(CadEntityAttribute.Cad421, cadObject.Attribute421);
		cadStreamWriter.WriteAttribute(CadEntityAttribute.Cad040, cadObject.Intensity, false);
		cadStreamWriter.WriteAttribute(CadEntityAttribute.Cad291, cadObject.Shadows);
		cadStreamWriter.WriteAttribute(CadEntityAttribute.Cad091, cadObject.JulianDay);
		cadStreamWriter.WriteAttribute(CadEntityAttribute.Cad092, cadObject.Time);
		cadStreamWriter.WriteAttribute(CadEntityAttribute.Cad292, cadObject.DaylightSavings);
		cadStreamWriter.WriteAttribute(CadEntityAttribute.Cad070, cadObject.ShadowType);
		cadStreamWriter.WriteAttribute(CadEntityAttribute.Cad071, cadObject.ShadowMapSize);
		cadStreamWriter.WriteAttribute(CadEntityAttribute.Cad280, cadObject.ShadowSoftness);
	}
}
