/// <summary>
/// Contract for objects with one parameterless Finish step that returns nothing.
/// </summary>
[Label]
internal interface IFinalizable
{
    void Finish();
}
