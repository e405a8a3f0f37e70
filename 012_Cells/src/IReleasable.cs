/// <summary>
/// Single parameterless Release method.
/// </summary>
internal interface IReleasable
{
    void Release();
}
