/// <summary>
/// Holds a string array behind a getter and setter pair.
/// </summary>
[Label]
internal interface IStringArray
{
    string[] GetValues();
    void SetValues(string[] values);
}
