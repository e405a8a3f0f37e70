/*
 * Writes a light entity. After the base common fields and a subclass marker, every light property
 * follows in a fixed group-code order: identity and status, intensity, position and target,
 * attenuation, spot angles and shadow settings. Only codes 63 and 421 use the optional write;
 * every other field is written unconditionally.
 */
using System.Text;
using ZenviNor.FileFormats.Cad;

internal sealed class CadLightWriter : EntityWriterBase2
{
	protected override void WriteCommonFields(ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase entity, CadFileWriter writer)
	{
		ZenviNor.FileFormats.Cad.CadObjects.CadLight light = (ZenviNor.FileFormats.Cad.CadObjects.CadLight)entity;
		// The base fields must come before the subclass marker so the light's own codes follow the
		// common entity data.
		base.WriteCommonFields(entity, writer);
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923318797));
		writer.WriteAttribute(CadEntityAttribute.Cad090, light.VersionNumber);
		writer.WriteAttribute(CadEntityAttribute.Cad001, light.LightName);
		writer.WriteAttribute(CadEntityAttribute.Cad070, light.LightType);
		writer.WriteAttribute(CadEntityAttribute.Cad290, light.Status);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad063, light.Attribute63);
		writer.WriteOptionalAttribute(CadEntityAttribute.Cad421, light.Attribute421);
		writer.WriteAttribute(CadEntityAttribute.Cad291, light.PlotGlyph);
		writer.WriteAttribute(CadEntityAttribute.Cad040, light.IntenSity, false);
		// Each point takes three group codes, one per axis: 10/20/30 for the position and 11/21/31
		// for the target.
		writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, light.LightPosition);
		writer.WriteAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, light.TargetLocation);
		writer.WriteAttribute(CadEntityAttribute.Cad072, light.AttenuationType);
		writer.WriteAttribute(CadEntityAttribute.Cad292, light.AttenuationLimits);
		writer.WriteAttribute(CadEntityAttribute.Cad041, light.AttenuationStartLimit, false);
		writer.WriteAttribute(CadEntityAttribute.Cad042, light.AttenuationEndLimit, false);
		writer.WriteAttribute(CadEntityAttribute.Cad050, light.HotspotAngle, false);
		writer.WriteAttribute(CadEntityAttribute.Cad051, light.FalloffAngle, false);
		writer.WriteAttribute(CadEntityAttribute.Cad293, light.CastShadows);
		writer.WriteAttribute(CadEntityAttribute.Cad073, light.ShadowType);
		writer.WriteAttribute(CadEntityAttribute.Cad091, light.ShadowMapSize);
		writer.WriteAttribute(CadEntityAttribute.Cad280, light.ShadowMapSoftness);
	}
}
