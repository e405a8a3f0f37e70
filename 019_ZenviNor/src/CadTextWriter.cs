/*
 * Writes the text-specific group codes of a CAD text entity after the common entity fields. The
 * writer emits the insertion point and height on every call. It writes the optional doubles only
 * when they are not NaN and the short values only when they differ from -32768.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadTextWriter : EntityWriterBase2
	{
		protected override void WriteCommonFields(CadEntityBase entity, CadFileWriter writer)
		{
			// The cast runs before the base call, so an entity of any other type throws before any
			// field is written.
			CadText cadText = (CadText)(object)entity;
			base.WriteCommonFields(entity, writer);
			writer.WriteAttribute(100, "AcDbText");
			writer.WriteOptionalAttribute(CadEntityAttribute.Cad001, cadText.DefaultValue);
			writer.WriteAttribute(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030, cadText.FirstAlignment);
			// NaN marks an unset double here; group 39 is skipped entirely rather than written as
			// NaN.
			if (!double.IsNaN(cadText.fqki))
			{
				writer.WriteAttribute(CadEntityAttribute.Cad039, cadText.fqki, false);
			}
			writer.WriteAttribute(CadEntityAttribute.Cad040, cadText.TextHeight, false);
			if (!double.IsNaN(cadText.fqkh))
			{
				writer.WriteAttribute(CadEntityAttribute.Cad050, cadText.fqkh, false);
			}
			if (!double.IsNaN(cadText.fqkk))
			{
				writer.WriteAttribute(CadEntityAttribute.Cad041, cadText.fqkk, false);
			}
			if (!double.IsNaN(cadText.fqkj))
			{
				writer.WriteAttribute(CadEntityAttribute.Cad051, cadText.fqkj, false);
			}
			writer.WriteOptionalAttribute(CadEntityAttribute.Cad007, cadText.fqkg);
			// -32768 is the unset marker for the short-valued codes 71, 72 and 73.
			if (-32768 != cadText.fqkd)
			{
				writer.WriteAttribute(CadEntityAttribute.Cad071, cadText.fqkd);
			}
			if (-32768 != cadText.fqke)
			{
				writer.WriteAttribute(CadEntityAttribute.Cad072, cadText.fqke);
			}
			writer.WriteOptionalAttribute(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031, cadText.SecondAlignmentPoint);
			writer.WriteOptionalAttribute(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230, cadText.ExtrusionDirection);
			// The marker is written a second time here, so group 73 comes after a second AcDbText
			// subclass marker.
			writer.WriteAttribute(100, "AcDbText");
			if (-32768 != cadText.fqkf)
			{
				writer.WriteAttribute(CadEntityAttribute.Cad073, cadText.fqkf);
			}
		}
	}
