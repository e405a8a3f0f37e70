/*
 * Gives a form field its layout size, bounds and settings, reading values from the FormField
 * behind apzm() and geometry from nearby layout nodes. FieldSize drives GetLayoutBounds and Scale,
 * and IsMultiline decides which height text fields use.
 */
using System.Drawing;
using System.Runtime.CompilerServices;
using ZenbeMex.Fields;
using ZenbeMex;

internal sealed class FormFieldLayout : FormFieldBase2
{
    internal FormFieldLayout(LayoutEntity entity) : base(entity)
    {
    }

    internal override SizeF FieldSize
    {
        get
        {
            switch (this.FieldOwner)
            {
                case FormControlType.CheckBox:
                    //The CheckBox Control is a Square
                    int checkBoxSideWidth = ((LayoutNode11) apzm()).fasd().drzc();
                    return UnitConverter4.dorp(new Size(checkBoxSideWidth, checkBoxSideWidth));
                case FormControlType.TextInput:
                case FormControlType.DropDown:
                {
                    ParagraphContext table = (ParagraphContext) apzm().Parent();
                    FieldCharElement formFieldEntity = ((FormFieldElement) apzm()).akaw();
                    // Multiline text inputs take the full Height() of the parent table, and all
                    // others take its RequiredHeight(). The width is the measured span from
                    // CalculateTextWidth.
                    int lineHeight = IsMultiline() ? table.Height() : table.RequiredHeight();
                    return UnitConverter4.dorp(new Size(CalculateTextWidth(formFieldEntity, table), lineHeight));
                }
            }
            // Reached for any FormControlType other than CheckBox, TextInput and DropDown.
            throw new System.InvalidOperationException(StringTable.cgza(1247280952));
        }
    }

    internal override FormControlType FieldOwner
    {
        get { return GetFormField().ffuk(); }
    }

    [SpecialName]
    internal override bool IsChecked()
    {
        return GetFormField().Enabled;
    }

    internal override string DefaultText
    {
        get { return GetFormField().Result; }
    }

    [SpecialName]
    internal override string GetTitle()
    {
        return string.Empty;
    }

    [SpecialName]
    internal override int GetCharacterLimit()
    {
        return GetFormField().MaxLength;
    }

    internal override int CharacterLimit
    {
        get
        {
            return GetFormField().DropDownSelectedIndex;
        }
    }

    internal override System.Collections.Generic.List<string> GetDropDownItems()
    {
        // A new list is built on each call, so changes to the returned list do not alter the
        // field's DropDownItems.
        var dropDownOptions = new System.Collections.Generic.List<string>();
        for (int i = 0; i < GetFormField().DropDownItems.Count; i++)
            dropDownOptions.Add(GetFormField().DropDownItems[i]);
        return dropDownOptions;
    }

    [SpecialName]
    internal override string GetEntryMacro()
    {
        return GetFormField().Name;
    }

    [SpecialName]
    internal override string GetExitMacro()
    {
        return null;
    }

    [SpecialName]
    internal override RectangleF GetLayoutBounds()
    {
        // Entity bounds may be wider than the real control, this method return a correct width.
        if (this.FieldOwner == FormControlType.TextInput)
            return new RectangleF(base.GetLayoutBounds().X, base.GetLayoutBounds().Y, this.FieldSize.Width, base.GetLayoutBounds().Height);

        // Check boxes and drop-downs keep the base bounds. Only TextInput has its width narrowed
        // to FieldSize.Width, while X, Y and Height come from the base.
        return base.GetLayoutBounds();
    }

    internal override float Scale
    {
        get
        {
            // Only multiline text inputs override the base scale, using the field height minus
            // ajkz().ejkv(). For example, a height of 40 and a value of 12 give 28.
            if (IsMultiline())
                return FieldSize.Height - ajkz().ejkv();

            return base.Scale;
        }
    }

    [SpecialName]
    internal override ZenbeMex.Fields.TextFormFieldType GetFieldType()
    {
        return GetFormField().TextInputType;
    }

    [SpecialName]
    internal override string GetDefaultValue()
    {
        return GetFormField().TextInputFormat;
    }

    /// <summary>
    /// Calculates width of text in a form field
    /// </summary>
    private static int CalculateTextWidth(FieldCharElement formFieldEntity, ParagraphContext table)
    {
        // Follows farz() links from the first line until the next link is null or is the end
        // entity itself, keeping the last line before that point.
        LayoutNode11 firstLine = formFieldEntity.bvkc().farv();
        FieldCharElement endEntity = formFieldEntity.bvkd();
        LayoutNode11 innerLine = firstLine;
        while (true)
        {
            LayoutNode11 parentLine = innerLine.farz();
            if (parentLine == null || (object) parentLine == endEntity)
                break;
            innerLine = parentLine;
        }

        // The width runs from the first line's left edge to that last line's right edge, so X 100
        // and Right 340 give 240.
        return innerLine.Right() - firstLine.X();
    }

    private FormField GetFormField()
    {
        return ((FormFieldElement) apzm()).akav();
    }

    private bool IsMultiline()
    {
        // A text input counts as multiline when its DefaultText, the field's Result, contains the
        // StringTable marker string.
        return this.FieldOwner == FormControlType.TextInput && this.DefaultText.Contains(StringTable.cgza(1247027844));
    }
}
