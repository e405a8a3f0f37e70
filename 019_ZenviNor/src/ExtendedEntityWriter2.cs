/*
 * Serializes a render-settings object as CAD attributes. The base writer's subclass data goes
 * first, then each setting under a fixed group code in a fixed order, with a second subclass
 * marker splitting the settings into two groups. The entity name comes from ResourceStrings2.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class ExtendedEntityWriter2 : CadObjectWriter2
{
	protected override string DwgEntityName
	{
		get
		{
			return ResourceStrings2.GetString(-923312557);
		}
	}

	protected override void WriteSubclassData(CadBaseObject cadObject, CadFileWriter writer)
	{
		base.WriteSubclassData(cadObject, writer);
		// The cast goes through object, and any other object type throws InvalidCastException.
		RapidRtRenderSettings settings = (RapidRtRenderSettings)(object)cadObject;
		// Several settings share one group code, such as Cad290 for the four flags below, so only
		// their position tells them apart; the order of these calls is part of the output.
		writer.WriteAttribute(CadEntityAttribute.Cad090, settings.GetSampleCount());
		writer.WriteAttribute(CadEntityAttribute.Cad001, settings.GetOutputFolder());
		writer.WriteAttribute(CadEntityAttribute.Cad290, settings.GetEnableShadows());
		writer.WriteAttribute(CadEntityAttribute.Cad290, settings.GetEnableReflections());
		writer.WriteAttribute(CadEntityAttribute.Cad290, settings.GetEnableRefraction());
		writer.WriteAttribute(CadEntityAttribute.Cad290, settings.GetUseGlobalIllumination());
		writer.WriteAttribute(CadEntityAttribute.Cad001, settings.GetBackground());
		writer.WriteAttribute(CadEntityAttribute.Cad001, settings.GetEnvironment());
		writer.WriteAttribute(CadEntityAttribute.Cad090, settings.GetMaxBounces());
		// The denoise flag is written only when it is true, so a false value leaves no attribute
		// at all rather than a false one.
		if (settings.GetEnableDenoise())
		{
			writer.WriteAttribute(CadEntityAttribute.Cad290, settings.GetEnableDenoise());
		}
		// Group code 100 is the DXF subclass marker; the values after it belong to the second
		// subclass.
		writer.WriteAttribute(100, ResourceStrings2.GetString(-923312258));
		writer.WriteAttribute(CadEntityAttribute.Cad090, settings.GetQuality());
		writer.WriteAttribute(CadEntityAttribute.Cad070, settings.GetShadowMode());
		writer.WriteAttribute(CadEntityAttribute.Cad090, settings.GetThreadCount());
		writer.WriteAttribute(CadEntityAttribute.Cad090, settings.GetToneMapping());
		writer.WriteAttribute(CadEntityAttribute.Cad070, settings.GetFilterType());
		writer.WriteAttribute(CadEntityAttribute.Cad070, settings.GetDisplayMode());
		writer.WriteAttribute(CadEntityAttribute.Cad040, settings.GetGamma(), false);
		writer.WriteAttribute(CadEntityAttribute.Cad040, settings.GetBrightness(), false);
		writer.WriteAttribute(CadEntityAttribute.Cad290, settings.GetEnableShadows());
	}
}
