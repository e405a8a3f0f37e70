/*
 * Maps positioning attributes read from the context into ClassAttribute entries on the field
 * collection. The values are read through AttributeSource.agtp, lowercased and compared with
 * strings from StringTable. Fixed mappings are written first, then the shared helpers bjxh and
 * bjxi run, and the two position values parsed by ColorKind2.ezts are written last.
 */
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
internal sealed class TablePositionWriter : AttributeWriter
{
	public TablePositionWriter()
	{
	}
	protected override void ApplyFieldCodes(DocumentContext5 context, FieldCollection fields)
	{
		// If the lowercased value equals either of two table strings, four keys are set to
		// ColorKind2.ezlr.
		string respect = ((AttributeSource)context).agtp(StringTable.cgza(1247736731), string.Empty).ToLowerInvariant();
		if (respect == StringTable.cgza(1247081335) || respect == StringTable.cgza(1247037530))
		{
			fields.Set(new ClassAttribute(StringTable.cgza(1247617259), ColorKind2.ezlr));
			fields.Set(new ClassAttribute(StringTable.cgza(1247617097), ColorKind2.ezlr));
			fields.Set(new ClassAttribute(StringTable.cgza(1247618971), ColorKind2.ezlr));
			fields.Set(new ClassAttribute(StringTable.cgza(1247618799), ColorKind2.ezlr));
		}
		// Only the first matching branch runs, and it sets one of two keys to a ColorKind2 value
		// chosen by the attribute. Any other value sets nothing here.
		string relativeFrom = ((AttributeSource)context).agtp(StringTable.cgza(1247604661), string.Empty).ToLowerInvariant();
		if (relativeFrom == StringTable.cgza(1247037715) || relativeFrom == StringTable.cgza(1247608852) || relativeFrom == StringTable.cgza(1247736803) || relativeFrom == StringTable.cgza(1247736781))
		{
			fields.Set(new ClassAttribute(StringTable.cgza(1247612037), ColorKind2.ezmw));
		}
		else if (relativeFrom == StringTable.cgza(1247259707))
		{
			fields.Set(new ClassAttribute(StringTable.cgza(1247612037), ColorKind2.ezmv));
		}
		else if (relativeFrom == StringTable.cgza(1247104941))
		{
			fields.Set(new ClassAttribute(StringTable.cgza(1247194453), ColorKind2.eznl));
		}
		else if (relativeFrom == StringTable.cgza(1247259727))
		{
			fields.Set(new ClassAttribute(StringTable.cgza(1247194453), ColorKind2.eznm));
		}
		else if (relativeFrom == StringTable.cgza(1247104922))
		{
			fields.Set(new ClassAttribute(StringTable.cgza(1247612037), ColorKind2.ezmu));
		}
		else if (relativeFrom == StringTable.cgza(1246913992))
		{
			fields.Set(new ClassAttribute(StringTable.cgza(1247612037), ColorKind2.ezmz));
		}
		else if (relativeFrom == StringTable.cgza(1247736787))
		{
			fields.Set(new ClassAttribute(StringTable.cgza(1247612037), ColorKind2.ezpp));
		}
		AttributeWriter.bjxh(context, fields);
		AttributeWriter.bjxi(context, fields);
		// A null result from ColorKind2.ezts skips that position. Otherwise the same value is
		// written under two keys.
		ColorKind2 positionX = ColorKind2.ezts(((AttributeSource)context).agtp(StringTable.cgza(1247736765)));
		if (positionX != null)
		{
			fields.Set(new ClassAttribute(StringTable.cgza(1247618061), positionX));
			fields.Set(new ClassAttribute(StringTable.cgza(1247615968), positionX));
		}
		ColorKind2 positionY = ColorKind2.ezts(((AttributeSource)context).agtp(StringTable.cgza(1247736744)));
		if (positionY != null)
		{
			fields.Set(new ClassAttribute(StringTable.cgza(1247615929), positionY));
			fields.Set(new ClassAttribute(StringTable.cgza(1247615912), positionY));
		}
	}
}
