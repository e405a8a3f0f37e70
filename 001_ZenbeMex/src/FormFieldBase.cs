/// <summary>
/// Abstract base for form-field runs. It declares the properties and methods each concrete field
/// must supply and adds shared behavior that reads the source node. Layout hands the field to the
/// visitor's VisitFormField. IsLocked and Indent require the source to be a FormFieldNode whose
/// container is a LayoutNode2.
/// </summary>
internal abstract class FormFieldBase : FieldRun {
    internal abstract ControlKind Context {
        get;
    }
    internal abstract bool IsEnabled();
    internal abstract string Label {
        get;
    }
    internal abstract string GetValue();
    internal abstract int GetLength();
    internal abstract int Length {
        get;
    }
    internal abstract System.Collections.Generic.List<string> GetItems();
    internal abstract string GetDefault();
    internal abstract string GetHelpText();
    internal abstract System.Drawing.SizeF Size {
        get;
    }
    internal abstract ZenbeMex.Fields.TextFormFieldType GetFieldType2();
    internal abstract string GetName();
    internal FormFieldBase(LayoutEntity2 source) : base(source) {
    }
    internal override void Layout(DocumentVisitor4 visitor) {
        visitor.VisitFormField(this);
    }
    internal bool IsLocked() {
        // Throws InvalidCastException if the source is not a FormFieldNode.
        return ((FormFieldNode)GetSource()).IsLocked;
    }
    internal virtual float Indent {
        get {
            // Reads the paragraph left indent of the source's container and converts it to points
            // with UnitConverter.ToPoints.
            return UnitConverter.ToPoints(((LayoutNode2)GetSource().GetContainer()).GetParagraphFormat().LeftIndent);
        }
    }
}
