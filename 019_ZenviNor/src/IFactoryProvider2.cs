/// <summary>
/// Supplies a new state holder through its CreateFactory method.
/// </summary>
internal interface IFactoryProvider2
{
    IStateHolder CreateFactory();
}
