/*
 * Base for form fields in the layout; it exposes the field's settings through abstract members and
 * routes visits to LayoutVisitor.VisitFormField. Lock state and scale are read from the wrapped
 * layout entity. That entity must be a PixelSourceBase for IsLocked, and its parent a
 * ParagraphContext for Scale, or the casts throw.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Fields;

/// <summary>
/// Abstract base class for a form field in the layout.
/// </summary>
internal abstract class FormFieldBase2 : BookmarkInfo
{
    internal abstract FormControlType FieldOwner { get; }
    internal abstract bool IsChecked();
    internal abstract string DefaultText { get; }
    internal abstract string GetTitle();
    internal abstract int GetCharacterLimit();
    internal abstract int CharacterLimit { get; }
    internal abstract List<string> GetDropDownItems();
    internal abstract string GetEntryMacro();
    internal abstract string GetExitMacro();
    internal abstract SizeF FieldSize { get; }
    internal abstract TextFormFieldType GetFieldType();
    internal abstract string GetDefaultValue();

    internal FormFieldBase2(LayoutEntity entity) : base(entity)
    {
    }

    internal override void Accept(LayoutVisitor visitor)
    {
        visitor.VisitFormField(this);
    }

    internal bool IsLocked()
    {
        return ((PixelSourceBase) GetLayoutEntity()).IsComplete;
    }

    internal virtual float Scale
    {
        // The parent paragraph's font size, converted to points by UnitConverter4.
        get { return UnitConverter4.ConvertToPoints(((ParagraphContext) GetLayoutEntity().Parent()).GetFont().Size); }
    }
}
