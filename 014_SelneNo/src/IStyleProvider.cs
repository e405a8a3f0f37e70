/// <summary>
/// Returns a resettable style object through a single call.
/// </summary>
internal interface IStyleProvider
{
    IResettable2 GetStyle();
}
