/*
 * Reads and writes combo-box form fields. Accepts matches only GarmenixComboBox nodes, and
 * CreateFormField supplies an empty one. WriteFormFieldDetails writes the avoz() value, and
 * FinishFormField then writes the font, the item list and the size. ReadFormFieldDetails looks up
 * the same string-table keys, so a key used when writing must stay identical for reading.
 */
using System.Collections.Generic;
using Aspose.Rendering;
internal sealed class ComboBoxFieldHandler : FormFieldXmlWriter
{
	protected override string GetTagName()
	{
		return StringTable.DecodeString(2109716811);
	}
	public override bool Accepts(GarmenixNode garmenixNode)
	{
		return garmenixNode is GarmenixComboBox;
	}
	protected override void WriteFormFieldDetails(GarmenixFormField garmenixFormField, StreamBackedSource2 bWriter)
	{
		bWriter.GetCache().ajwz(StringTable.DecodeString(2109655362), ((GarmenixComboBox)garmenixFormField).avoz());
	}
	protected override void FinishFormField(GarmenixFormField garmenixFormField, StreamBackedSource2 bWriter)
	{
		GarmenixComboBox garmenixComboBox = garmenixFormField as GarmenixComboBox;
		bWriter.GetCache().ajwy(StringTable.DecodeString(2109502744), garmenixComboBox.aoqb());
		// The items are copied into an array sized to their Count so that they are written as one
		// string-array value.
		string[] array = new string[garmenixComboBox.avoy().Count];
		garmenixComboBox.avoy().CopyTo(array);
		bWriter.GetCache().ajwy(StringTable.DecodeString(2109655374), array);
		bWriter.GetCache().ajwy(StringTable.DecodeString(2109502314), garmenixComboBox.avpa());
	}
	protected override void ReadFormFieldDetails(GarmenixFormField garmenixFormField, NodeValueParser bReader)
	{
		GarmenixComboBox garmenixComboBox = garmenixFormField as GarmenixComboBox;
		// Each value is applied only when its key is present and parses, so a missing key leaves
		// the combo box's own value in place.
		if (bReader.TryGetInt32(StringTable.DecodeString(2109655362), out int value))
		{
			garmenixComboBox.aoqb(value);
		}
		if (bReader.TryGetStringList(StringTable.DecodeString(2109655374), out List<string> value2))
		{
			garmenixComboBox.aoqb(value2);
		}
		if (bReader.TryGetSizeF(StringTable.DecodeString(2109502314), out System.Drawing.SizeF value3))
		{
			garmenixComboBox.aoqb(value3);
		}
		if (bReader.TryGetFont(StringTable.DecodeString(2109502744), out TextFontMetrics value4))
		{
			garmenixComboBox.aoqb(value4);
		}
	}
	protected override GarmenixFormField CreateFormField()
	{
		return new GarmenixComboBox();
	}
}
