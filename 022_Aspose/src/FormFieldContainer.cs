/*
 * Gathers form field writers keyed by annotation name and the fonts they use keyed by description,
 * and writes them as one dictionary object. The Add methods wrap a field in its writer, attach it
 * to its page and register it. AddComponent registers a font through the layer header, and
 * SetSubmitAction records a reference that goes into the field array. ApplyTo writes the container
 * entry, the array and the font resources, closes it, and only then writes each field writer in
 * turn.
 */
using System;
using System.Collections;
using System.Text;
using Aspose.Rendering;

/// <summary>
/// Collects form fields and writes them with their fonts.
/// </summary>
internal sealed class FormFieldContainer : AdjustmentLayerBase
{
    private bool hasSubmitAction;
    private string submitActionReference;
    /// <summary>
    /// Sorted by annotation name, so fields are listed and written in key order, not in the order
    /// they were added.
    /// </summary>
    private readonly SortedList fields = new SortedList();
    /// <summary>
    /// Keyed by font description; a second font with the same description replaces the first.
    /// </summary>
    private readonly SortedList fonts = new ComparerSortedList();

    internal FormFieldContainer(RenderContext3 context)
        : base(context)
    {
    }

    public override void ApplyTo(ImageResourceWriter writer)
    {
        writer.AddEntry(this);
        writer.WriteOpen();
        // The flag value 2 is written only once a submit action has been set.
        if (this.hasSubmitAction)
        {
            writer.WriteNamedInt(StringTable.DecodeString(2109726133), 2);
        }

        writer.WriteNamedValue(StringTable.DecodeString(2109726117), this.BuildFieldArray());
        this.WriteFormComponents(writer, StringTable.DecodeString(2109726167));
        writer.WriteClose();
        writer.Finish();
        // Field objects are written after the container is finished, in the same sorted order as
        // the array.
        foreach (FormFieldWriter field in this.fields.GetValueList())
        {
            field.ApplyTo(writer);
        }
    }

    internal void WriteFormComponents(PdfWriter writer, string name)
    {
        // With no fonts registered nothing is written, not even the name.
        if (this.fonts.Count == 0)
        {
            return;
        }

        writer.WriteText(name);
        writer.WriteOpen();
        writer.WriteText(StringTable.DecodeString(2109726173));
        writer.WriteOpen();
        foreach (object item in this.fonts.GetValueList())
        {
            AdjustmentLayerBase font = (AdjustmentLayerBase)item;
            writer.WriteNamedValue(
                string.Format(StringTable.DecodeString(2109726153), font.GetDescription()),
                font.DescribeIndex());
        }

        writer.WriteClose();
        writer.WriteClose();
    }

    public void AddTextField(GarmenixTextField field, CanvasRenderer renderer)
    {
        this.RegisterField(new MultilineTextFieldPainter(renderer, field));
    }

    public void AddCheckBox(GarmenixCheckBox field, CanvasRenderer renderer)
    {
        this.RegisterField(new CheckBoxBlockRenderer(renderer, field));
    }

    public void AddComboBox(GarmenixComboBox field, CanvasRenderer renderer)
    {
        this.RegisterField(new ComboBoxElement(renderer, field));
    }

    public void SetSubmitAction(ElementRenderer action)
    {
        this.hasSubmitAction = true;
        this.submitActionReference = action.DescribeIndex();
    }

    private void RegisterField(FormFieldWriter field)
    {
        // The field is attached to its page before the duplicate check, so a field rejected as a
        // duplicate is still on the page.
        field.Page.AddAnnotation(field);
        if (this.fields.ContainsKey(field.AnnotationName))
        {
            throw new ArgumentException(StringTable.DecodeString(2109726196));
        }

        this.fields.Add(field.AnnotationName, field);
    }

    /// <summary>
    /// Builds the text from an opening token, each field's index description followed by a space,
    /// then the submit reference, then a closing token; two fields and a submit action give the
    /// opening token, two references, the submit reference and the closing token.
    /// </summary>
    private string BuildFieldArray()
    {
        StringBuilder builder = new StringBuilder(StringTable.DecodeString(2109725289));
        foreach (FormFieldWriter field in this.fields.GetValueList())
        {
            builder.Append(field.DescribeIndex());
            builder.Append(' ');
        }

        if (this.hasSubmitAction)
        {
            builder.Append(this.submitActionReference);
            builder.Append(' ');
        }

        builder.Append(StringTable.DecodeString(2109725968));
        return builder.ToString();
    }

    internal FontDescriptorBase AddComponent(TextFontMetrics metrics)
    {
        FontDescriptorBase font = this.layer.GetHeader().RegisterFont(metrics, true, this.GetLayer().GetOptions().GetFontMode());
        this.fonts[font.GetDescription()] = font;
        return font;
    }
}
