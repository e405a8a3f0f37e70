/// <summary>
/// Serializes and restores TextAnnotation nodes; IsApplicable accepts only that type. Writing emits
/// the caption as a value and the size and default font in the tail. Reading sets each attribute
/// only when the reader finds it. CreateNode supplies the empty annotation that ReadAttributes
/// fills.
/// </summary>
internal sealed class LabelConverter : ShapeSerializer
{
    [System.Runtime.CompilerServices.SpecialName]
    protected override string __n0f27a22bbffcad1f005223ae() => "a54b3277-5fc3-4c7f-b79c-eea00ba4c83f";

    public override bool IsApplicable(SceneNode node) => (object) node is TextAnnotation;

    protected override void __na95a7a17201edae09036feb9(Annotation annotation, LazyPackageReader reader) => reader.GetLazyReader().WriteValue("Caption", ((TextAnnotation) (object) annotation).Caption);

    protected override void WriteTail(Annotation annotation, LazyPackageReader reader)
    {
        TextAnnotation textAnnotation = (TextAnnotation) (object) annotation;
        reader.GetLazyReader().Write("Size", textAnnotation.Size);
        reader.GetLazyReader().Write("DefaultFont", textAnnotation.DefaultFont);
    }

    protected override void ReadAttributes(Annotation annotation, ConfigReader reader)
    {
        TextAnnotation textAnnotation = annotation as TextAnnotation;
        if (reader.TryGetString("Caption", out string caption))
            textAnnotation.Caption = caption;
        if (reader.cptl("Size", out System.Drawing.SizeF size))
            textAnnotation.Size = size;
        // A missing font ends reading early; since the font is the last attribute, nothing else is
        // skipped.
        if (!reader.TryGetFont("DefaultFont", out FontSpec font))
            return;
        textAnnotation.DefaultFont = font;
    }

    protected override Annotation CreateNode() => new TextAnnotation();
}
