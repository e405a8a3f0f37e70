/*
 * Writes form fields and field markers as HTML through the node tree builder returned by
 * target.Select(). OnFormField handles text inputs, drop-downs and check boxes, choosing between
 * plain text and element output from the HtmlSaveOptions; any other type throws. When round-trip
 * export is on, field starts, separators and ends of selected field types get empty styled spans,
 * and a start also gets a span carrying its raw field code. UpdateField and OnFieldEnd then call
 * the base class. The constructor passes the TOC page number, text-input-as-text and round-trip
 * flags to the base.
 */
using System;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Saving;
using ZenbeMex.XAttr;

internal sealed class FormFieldHtmlVisitor : FieldUpdaterBase
{
    internal FormFieldHtmlVisitor(Document document, HtmlSaveOptions options, TextRunEmitter emitter, ScopedState state, ISelectionTarget target, FontStyler fontStyler, FieldScope fieldScope)
        : base(document, options.ExportTocPageNumbers, options.ExportTextInputFormFieldAsText, options.ExportRoundtripInformation, emitter, state)
    {
        currentOptions = options;
        this.target = target;
        this.fontStyler = fontStyler;
        this.fieldScope = fieldScope;
    }

    // Exports a form field to HTML.
    internal override VisitorAction OnFormField(FormField formField)
    {
        switch (formField.Type)
        {
            case FieldType.FieldFormTextInput:
                // A text input that is not inline produces no output here.
                if (IsInlineField(formField.GetField()))
                {
                    // Every branch that writes its own element first asks fieldScope to close an
                    // open bookmark. The plain-text drop-down branch does not.
                    fieldScope.CloseOpenBookmark();
                    GetBuilder().PushTypedElement("td", NodeKind2.Empty);
                    GetBuilder().AddAttribute("class", "TextInput");
                    GetBuilder().AddAttribute("id", formField.Name);
                    // A MaxLength of zero writes no maxlength entry.
                    if (formField.MaxLength != 0)
                    {
                        GetBuilder().AddValueElement("maxlength", formField.MaxLength);
                    }

                    // The attribute name comes from the string table; its value is the field's
                    // current result text.
                    GetBuilder().AddAttribute(StringTable2.Lookup(-2076847359), formField.Result);
                    GetBuilder().PopNamedElement("td");
                }

                break;
            case FieldType.FieldFormDropDown:
                // With built-in controls or ExportDropDownFormFieldAsText, the drop-down is
                // written as styled text only. An empty text writes nothing.
                if (currentOptions.UsesBuiltInControls() || currentOptions.ExportDropDownFormFieldAsText)
                {
                    string text = formField.GetDropDownText();

                    if (text.Length > 0)
                        fontStyler.WriteText(formField.Font, text);
                }
                else
                {
                    fieldScope.CloseOpenBookmark();
                    GetBuilder().PushElement("select");
                    GetBuilder().AddAttribute("id", formField.Name);
                    for (int i = 0; i < formField.DropDownItems.Count; i++)
                    {
                        GetBuilder().PushElement("option");
                        // Only the item whose position equals DropDownSelectedIndex is marked. An
                        // index outside the item range marks none.
                        if (i == formField.DropDownSelectedIndex)
                        {
                            GetBuilder().AddAttribute("selected", "selected");
                        }

                        GetBuilder().AddTextNode(formField.DropDownItems[i]);
                        GetBuilder().PopNamedElement("option");
                    }

                    GetBuilder().PopNamedElement("select");
                }

                break;
            case FieldType.FieldFormCheckBox:
                // With built-in controls the check box becomes a span styled with font family and
                // point size, holding one of two fixed characters chosen by Checked.
                if (currentOptions.UsesBuiltInControls())
                {
                    GetBuilder().PushElement("span");
                    AttributeBuilder style = new AttributeBuilder();
                    style.Add(new[] { "FONT-FAMILY" });
                    style.Add("FONT-SIZE", formField.Font.Size, LengthUnit.Point);
                    target.GetStyle().Apply(style);
                    string preCtrlCharacter = formField.Checked ? "â?’" : "â??";
                    GetBuilder().PushPlainElement(preCtrlCharacter);
                    GetBuilder().PopNamedElement("span");
                }
                else
                {
                    fieldScope.CloseOpenBookmark();
                    GetBuilder().PushTypedElement("td", NodeKind2.Empty);
                    GetBuilder().AddAttribute("class", "CheckBox");
                    GetBuilder().AddAttribute("id", formField.Name);
                    if (formField.Checked)
                    {
                        GetBuilder().AddAttribute("checked", "checked");
                    }

                    GetBuilder().PopNamedElement("td");
                }

                break;
            default:
                // Reached for any FormField type other than text input, drop-down or check box.
                throw new InvalidOperationException("This field type is not FormField.");
        }

        return VisitorAction.Continue;
    }

    // Exports a field separator.
    internal override void OnFieldSeparator(FieldSeparator separator)
    {
        if (ShouldExportField(separator.FieldType))
        {
            GetBuilder().PushElement("span");
            AttributeBuilder style = new AttributeBuilder();
            style.Add(StringTable2.Lookup(-2076237643), StringTable2.Lookup(-2076897078));
            target.GetStyle().Apply(style);
            GetBuilder().PopNamedElement("span");
        }
    }

    // Exports a field end.
    internal override void OnFieldEnd(FieldEnd fieldEnd)
    {
        if (ShouldExportField(fieldEnd.FieldType))
        {
            GetBuilder().PushElement("span");
            AttributeBuilder style = new AttributeBuilder();
            style.Add(StringTable2.Lookup(-2076237613), StringTable2.Lookup(-2076897078));
            target.GetStyle().Apply(style);
            GetBuilder().PopNamedElement("span");
        }

        // The base handler runs whether or not a marker span was written.
        base.OnFieldEnd(fieldEnd);
    }

    /// <summary>
    /// Returns false whenever ExportRoundtripInformation is off. Otherwise it returns true for
    /// exactly nine field types, so other fields get no marker spans.
    /// </summary>
    internal bool ShouldExportField(FieldType fieldType)
    {
        if (!currentOptions.ExportRoundtripInformation)
            return false;

        switch (fieldType)
        {
            case FieldType.FieldRef:
            case FieldType.FieldTOCEntry:
            case FieldType.FieldSequence:
            case FieldType.FieldTOC:
            case FieldType.FieldTitle:
            case FieldType.FieldAuthor:
            case FieldType.FieldNumPages:
            case FieldType.FieldPage:
            case FieldType.FieldNoteRef:
                return true;

            default:
                return false;
        }
    }

    // Exports a field start character
    protected override void UpdateField(Field field)
    {
        // Writes two spans in order: a styled marker span, then a span whose style holds the field
        // code added raw as mso-element-field-code. The base update always follows.
        if (ShouldExportField(field.Type))
        {
            GetBuilder().PushElement("span");
            AttributeBuilder style = new AttributeBuilder();
            style.Add(StringTable2.Lookup(-2076237672), StringTable2.Lookup(-2076897078));
            target.GetStyle().Apply(style);
            GetBuilder().PopNamedElement("span");

            GetBuilder().PushElement("span");
            AttributeBuilder constraint = new AttributeBuilder();
            constraint.AddRaw("mso-element-field-code", field.GetFieldCode());
            target.GetStyle().Apply(constraint);
            GetBuilder().PopNamedElement("span");
        }

        base.UpdateField(field);
    }

    private NodeTreeBuilder GetBuilder()
    {
        // The builder is fetched from target on every call rather than cached.
        return target.Select();
    }

    private readonly HtmlSaveOptions currentOptions;
    [Link]
    private readonly ISelectionTarget target;
    private readonly FontStyler fontStyler;
    private readonly FieldScope fieldScope;
}
