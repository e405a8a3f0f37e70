/*
 * Serializes check box form fields for the FormFieldXmlWriter base. Accepts picks check boxes but
 * not radio buttons, WriteFormFieldDetails writes the checked state and the size as two
 * attributes, and ReadFormFieldDetails reads them back under the same two keys. CreateFormField
 * supplies the empty GarmenixCheckBox that reading then fills in.
 */
using Aspose.Rendering;

/// <summary>
/// Reads and writes check box form fields.
/// </summary>
internal class CheckBoxFieldHandler : FormFieldXmlWriter
{
    protected override string GetTagName()
    {
        return StringTable.DecodeString(2109716824);
    }

    public override bool Accepts(GarmenixNode node)
    {
        // Radio buttons are excluded first, because a radio button also counts as an GarmenixCheckBox.
        if (node is GarmenixRadioButton)
        {
            return false;
        }

        return node is GarmenixCheckBox;
    }

    protected override void WriteFormFieldDetails(GarmenixFormField field, StreamBackedSource2 target)
    {
        GarmenixCheckBox checkBox = field as GarmenixCheckBox;
        target.GetCache().WriteAttribute(StringTable.DecodeString(2109655362), checkBox.IsChecked());
        target.GetCache().WriteAttribute(StringTable.DecodeString(2109502314), checkBox.Size());
    }

    /// <summary>
    /// A check box needs no closing content after its details.
    /// </summary>
    protected override void FinishFormField(GarmenixFormField field, StreamBackedSource2 target)
    {
    }

    protected override void ReadFormFieldDetails(GarmenixFormField field, NodeValueParser parser)
    {
        GarmenixCheckBox checkBox = field as GarmenixCheckBox;
        bool isChecked;
        // Each attribute is optional: when it is missing or cannot be read as the expected type,
        // the field keeps the value it was created with.
        if (parser.TryGetBoolean(StringTable.DecodeString(2109655362), out isChecked))
        {
            checkBox.SetChecked(isChecked);
        }

        float size;
        if (parser.TryGetSingle(StringTable.DecodeString(2109502314), out size))
        {
            checkBox.SetSize(size);
        }
    }

    protected override GarmenixFormField CreateFormField()
    {
        return new GarmenixCheckBox();
    }
}
