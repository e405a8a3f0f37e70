/// <summary>
/// Applies or clears settings, and applies format, layout and style to three different region
/// types.
/// </summary>
internal interface ISettingsApplier
{
    void Apply();

    void Clear();

    void ApplyFormat(PositionedRectangle p0);

    [MarkerAttribute2(true)] void ApplyLayout(ContextWrapper p0);

    void ApplyStyle(CombinedRegion p0);
}
