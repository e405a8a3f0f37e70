/// <summary>
/// Pairs nine getters with Assign overloads, one per type: paragraph, run, brush, pen, font, table,
/// image, shape, and an Extension lookup table. Because Assign differs only by parameter type, the
/// argument's static type picks the slot, so Assign(null) does not compile as ambiguous.
/// </summary>
internal interface IStyleSet
{
    ChoiceSetThirteen Paragraph();

    void Assign(ChoiceSetThirteen value);

    DocumentModel Run();

    void Assign(DocumentModel value);

    FillStyle3 Brush();

    void Assign(FillStyle3 value);

    LineFormat Pen();

    void Assign(LineFormat value);

    ServiceContainer Font();

    void Assign(ServiceContainer value);

    ContainerNode Table();

    void Assign(ContainerNode value);

    LayoutOptions3 Image();

    void Assign(LayoutOptions3 value);

    DocumentSettingsSet Shape();

    void Assign(DocumentSettingsSet value);

    LookupTable2<Extension> Items();

    void Assign(LookupTable2<Extension> value);
}
