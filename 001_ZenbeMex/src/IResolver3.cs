/// <summary>
/// Produces a FillFormat2 from no arguments.
/// </summary>
internal interface IResolver3
{
    FillFormat2 Resolve();
}
