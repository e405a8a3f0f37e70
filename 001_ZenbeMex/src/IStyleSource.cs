/// <summary>
/// Get and set pairs for a fill format, a line format and overlay options.
/// </summary>
internal interface IStyleSource
{
    FillFormat2 Style();

    void Apply(FillFormat2 fill);

    ShapeLineFormat Theme();

    void Formatting(ShapeLineFormat line);

    OverlayOptions Color();

    void Formatting(OverlayOptions overlay);
}
