/// <summary>
/// GetValue reads by owner and index, but SetValue takes only an owner and value.
/// </summary>
internal interface IValueTable
{
    int GetValue(object owner, int index);

    void SetValue(object owner, int value);
}
