/// <summary>
/// Gets or replaces an element's effect list, a string-keyed dictionary of document entries.
/// </summary>
internal interface ChartElement
{
    StringKeyedDictionary<DocumentEntry> GetEffectList();

    void SetEffectList(StringKeyedDictionary<DocumentEntry> effects);
}
