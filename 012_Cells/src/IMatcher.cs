/// <summary>
/// Contract that tests a Row together with an int and returns a bool.
/// </summary>
internal interface IMatcher
{
    bool Match(Row range, int iWs);
}
