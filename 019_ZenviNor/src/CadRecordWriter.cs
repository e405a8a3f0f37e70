/*
 * Writes an AmgFilterObject's subclass data after the base data: version, name, description,
 * author, comment, owner and enabled flag, in that order.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;

internal sealed class CadRecordWriter : CadObjectWriter2
{
	protected override string SubclassMarker
	{
		get
		{
			return ResourceStrings2.GetString(-923314004);
		}
	}

	protected override void WriteSubclassData(CadBaseObject entity, CadFileWriter writer)
	{
		base.WriteSubclassData(entity, writer);
		// The cast throws InvalidCastException for any other entity type.
		AmgFilterObject filter = (AmgFilterObject)entity;
		writer.WriteAttribute(CadEntityAttribute.Cad070, filter.Version);
		writer.WriteAttribute(CadEntityAttribute.Cad001, filter.Name);
		writer.WriteAttribute(CadEntityAttribute.Cad002, filter.Description);
		writer.WriteAttribute(CadEntityAttribute.Cad003, filter.Author);
		writer.WriteAttribute(CadEntityAttribute.Cad004, filter.Comment);
		writer.WriteAttribute(CadEntityAttribute.Cad005, filter.Owner);
		writer.WriteAttribute(CadEntityAttribute.Cad290, filter.Enabled);
	}
}
