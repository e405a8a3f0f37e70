/// <summary>
/// Gets and sets two strings, a name and a label.
/// </summary>
internal interface INamedPair
{
    string GetName();

    void SetName(string value);

    string GetLabel();

    void SetLabel(string value);
}
