/// <summary>
/// Gets a value and sets, adds to or resets it, with two SetValue overloads.
/// </summary>
internal interface ICellSpacing
{
    bll GetValue();

    void SetValue(int value);

    void Add(int value);

    void SetValue(ikm value);

    void Reset();
}
