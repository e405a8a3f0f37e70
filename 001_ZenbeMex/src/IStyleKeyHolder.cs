/// <summary>
/// Gets, sets and tests for a style key.
/// </summary>
internal interface IStyleKeyHolder
{
    StyleKey GetStyleKey();

    void SetStyleKey(StyleKey key);

    bool HasStyleKey();
}
