/*
 * Adds the closing nodes of a field to a DocumentBuilder. When the configurer hook runs, a
 * separator node is inserted first if the field type's category calls for one, and then an end
 * node that records whether a separator exists. Both nodes can be read back through Separator()
 * and End() afterwards.
 */
using ZenbeMex;
using ZenbeMex.Fields;
internal sealed class FieldBuilder3 : IBuilderConfigurer
{
	private ZenbeMex.Fields.FieldSeparator separator;
	private ZenbeMex.Fields.FieldEnd end;
	private readonly ZenbeMex.Fields.FieldType fieldType;
	internal FieldBuilder3(ZenbeMex.Fields.FieldType fieldType)
	{
		this.fieldType = fieldType;
	}
	internal ZenbeMex.Fields.FieldSeparator Separator()
	{
		return separator;
	}
	private void SetSeparator(ZenbeMex.Fields.FieldSeparator value)
	{
		separator = value;
	}
	internal ZenbeMex.Fields.FieldEnd End()
	{
		return end;
	}
	private void SetEnd(ZenbeMex.Fields.FieldEnd value)
	{
		end = value;
	}
	void IBuilderConfigurer.ajwe(ZenbeMex.DocumentBuilder builder)
	{
		// The separator must be settled first, because InsertEnd reads Separator() to tell the end
		// node whether the field has one.
		InsertSeparator(builder);
		InsertEnd(builder);
	}
	private void InsertSeparator(ZenbeMex.DocumentBuilder builder)
	{
		FieldCategory category = FieldTypes.GetFieldCategory(fieldType);
		switch (category)
		{
		case FieldCategory.YES:
		case FieldCategory.NO:
			// YES and NO categories get no separator, and the null is stored so that InsertEnd
			// sees none. UNDEFINED inserts one, and any other category throws.
			SetSeparator((FieldSeparator)null);
			break;
		case FieldCategory.UNDEFINED:
			SetSeparator(new ZenbeMex.Fields.FieldSeparator((DocumentBase)builder.Document, new FontProperties(), fieldType));
			builder.InsertNode(Separator());
			break;
		default:
			throw new System.ArgumentOutOfRangeException();
		}
	}
	private void InsertEnd(ZenbeMex.DocumentBuilder builder)
	{
		SetEnd(new FieldEnd(builder.Document, new FontProperties(), fieldType, Separator() != null));
		builder.InsertNode(End());
	}
}
