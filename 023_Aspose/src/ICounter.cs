/// <summary>
/// Contract exposing two integers, GetCount and GetIndex, read without arguments.
/// </summary>
internal interface ICounter
{
    int GetCount();
    int GetIndex();
}
