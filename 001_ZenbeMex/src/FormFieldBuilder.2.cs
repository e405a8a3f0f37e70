/*
 * Turns form controls into document form fields through the document builder, reporting problems
 * as HTML-source warnings. Date and regular text inputs share one helper that applies the current
 * font, check boxes are sized from the font, and drop-downs start empty and are filled item by
 * item up to a fixed limit.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class FormFieldBuilder : FormBuilderBase
{
    /// <summary>
    /// Upper limit on drop-down entries; AddDropDownItem enforces it.
    /// </summary>
    private const int MaxNumberOfDropDownItems = 25;

    internal FormFieldBuilder(DocumentBuilder builder, BitStream stream) : base(builder, stream)
    {
    }

    protected override void AddDateField(string name, bool readOnly, string value, int maxLength)
    {
        InsertTextField(name, value, readOnly, maxLength, TextFormFieldType.Date);
    }

    protected override void AddCheckBox(string name, bool readOnly, bool group, bool @checked)
    {
        // The check box size is the current font size rounded to an int, and it is enabled only
        // when not read-only.
        GetBuilder().InsertCheckBox(name, @checked, MathUtil.RoundToInt(GetBuilder().Font.Size)).Enabled = !readOnly;
    }

    protected override void AddTextField(string name, string value, bool readOnly, int maxLength, string format)
    {
        InsertTextField(name, value, readOnly, maxLength, TextFormFieldType.Regular);
    }

    protected override void AddDropDownField(string name, bool readOnly, IEnumerable<SelectOption> options)
    {
        FormField formField = InsertDropDown(name);
        foreach (SelectOption option in options)
        {
            AddDropDownItem(formField, option.GetText(), option.IsSelected());
        }
    }

    private void InsertTextField(string name, string value, bool readOnly, int maxLength, TextFormFieldType type)
    {
        GetFontHelper().ApplyFont(GetBuilder().Font, GetBuilder().CurrentParagraph.GetRunProperties());
        FormField formField = GetBuilder().InsertTextInput(name, type, string.Empty, value, maxLength);
        formField.Enabled = readOnly;
        // When StringHelper rejects the value, the field's result is set to FormField.EmptyResult.
        if (!StringHelper.IsValid(value))
        {
            formField.GetFormFieldData().Result = FormField.EmptyResult;
        }
    }

    private FormField InsertDropDown(string name)
    {
        GetFontHelper().ApplyFont(GetBuilder().Font, GetBuilder().CurrentParagraph.GetRunProperties());
        // The combo box is inserted with one empty entry, and the list is cleared below, so the
        // caller starts from an empty list.
        FormField formField = GetBuilder().InsertComboBox(name, new string[]
        {
            string.Empty
        }, 0);

        // The run font is applied again to the new field's own font, so the field matches the
        // surrounding text.
        GetFontHelper().ApplyFont(formField.Font, GetBuilder().CurrentParagraph.GetRunProperties());

        formField.DropDownItems.Clear();
        formField.Enabled = true;
        return formField;
    }

    private void AddDropDownItem(FormField formField, string option, bool @checked)
    {
        // Example: with 25 items already present, an unchecked option is dropped and the warning
        // names it; a checked option replaces item 25 and the warning names the item it displaced.
        if (formField.DropDownItems.Count < MaxNumberOfDropDownItems)
        {
            formField.DropDownItems.Add(option);
        }
        else
        {
            string oldValue = option;
            if (@checked)
            {
                oldValue = formField.DropDownItems[MaxNumberOfDropDownItems - 1];
                formField.DropDownItems[MaxNumberOfDropDownItems - 1] = option;
            }

            Warn(ZenbeMex.WarningType.DataLoss, string.Format(StringTable2.Lookup(-2076232551), oldValue));
        }

        if (@checked)
        {
            // The selected index points at the last item, which is the checked option whether it
            // was appended or placed in the last slot; with several checked options the last one
            // wins.
            formField.DropDownSelectedIndex = formField.DropDownItems.Count - 1;
        }
    }

    private void Warn(ZenbeMex.WarningType warningType, string message)
    {
        // Warnings are only reported when a callback is set; otherwise the data loss goes
        // unreported.
        if (GetBuilder().Document.WarningCallback != null)
        {
            GetBuilder().Document.WarningCallback.Warning(new ZenbeMex.WarningInfo(warningType, ZenbeMex.WarningSource.Html, message));
        }
    }
}
