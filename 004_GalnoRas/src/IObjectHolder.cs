/// <summary>
/// Expression target exposing a single object value through its Object method.
/// </summary>
internal interface IObjectHolder : ExpressionTarget
{
    [MarkerAttribute2(true)] object Object();
}
