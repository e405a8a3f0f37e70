using Aspose.Rendering;

/// <summary>
/// Check box field serializer: saves and loads the "checked" and "checkboxsize" options.
/// </summary>
internal class BlendElement : FormFieldSerializerBase
{
    /// <summary>
    /// Creates a instance of CheckBoxFieldHandler.
    /// </summary>
    public BlendElement() : base()
    {
    }

    /// <summary>
    /// Gets a value indicating the form field supported by the hanlder.
    /// </summary>
    protected override string TypeName
    {
        get
        {
            return "Check box";
        }
    }

    /// <summary>
    /// Checks whether the specified field is supported by this field handler.
    /// </summary>
    public override bool IsSupported(GarmenixNode node)
    {
        // Radio buttons are rejected before the GarmenixCheckBox test, so a node that is both types is
        // never handled here.
        if (node is GarmenixRadioButton)
            return false;
        else if (node is GarmenixCheckBox)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Saves additional property values of the FormFiled object to the specified XMLElement.
    /// </summary>
    protected override void WriteFieldOptions(GarmenixFormField formField, LazyStreamReader writer)
    {
        // Any field other than GarmenixCheckBox makes this cast null, and the next line then throws.
        var field = formField as GarmenixCheckBox;
        writer.Reader().aylc("checked", field.GetChecked());
        writer.Reader().aylc("checkboxsize", field.GetSize());
    }

    /// <summary>
    /// Saves additional attribute and element contents of a new Page object to the specified element.
    /// </summary>
    protected override void WriteFieldExtras(GarmenixFormField formField, LazyStreamReader writer)
    {
    }

    /// <summary>
    /// Reads property values of the specified field from the DataBoxLayoutNode.
    /// </summary>
    protected override void ReadFieldExtras(GarmenixFormField formField, GarmenixNodeReader reader)
    {
        var field = formField as GarmenixCheckBox;

        // Each option is applied only when the reader finds it and parses it, so absent keys leave
        // the field's current value.
        bool checked1;
        if (reader.TryReadBoolean("checked", out checked1))
            field.SetChecked(checked1);

        float checkboxsize;
        if (reader.cxeb("checkboxsize", out checkboxsize))
            field.SetSize(checkboxsize);
    }

    /// <summary>
    /// Creates a instance for the specified kind of field.
    /// </summary>
    protected override GarmenixFormField CreateField()
    {
        return new GarmenixCheckBox();
    }
}
