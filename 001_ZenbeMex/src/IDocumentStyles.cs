/// <summary>
/// Getter and setter pairs for nine style values, with setters named Apply or Formatting and chosen
/// by argument type. The fill, line and overlay pairs match IStyleSource's signatures, but this
/// interface does not extend it, so an implementer is not an IStyleSource unless it declares that
/// too.
/// </summary>
internal interface IDocumentStyles
{
    WeightKind2 Font();

    void Apply(WeightKind2 weight);

    Diagram Paragraph();

    void Apply(Diagram diagram);

    FillFormat2 Style();

    void Apply(FillFormat2 fill);

    ShapeLineFormat Theme();

    void Formatting(ShapeLineFormat line);

    OverlayOptions Color();

    void Formatting(OverlayOptions overlay);

    Element2 Table();

    void Apply(Element2 element);

    SeriesGroup List();

    void Apply(SeriesGroup series);

    StyleSettings Section();

    void Apply(StyleSettings settings);

    StringKeyedDictionary<DocumentEntry> Custom();

    void Apply(StringKeyedDictionary<DocumentEntry> entries);
}
