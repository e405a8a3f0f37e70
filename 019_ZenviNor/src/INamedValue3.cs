/// <summary>
/// String value accessor pair: GetValue37 reads the value and SetValue13 writes it.
/// </summary>
internal interface INamedValue3
{
    string GetValue37();
    void SetValue13(string value);
}
