/// <summary>
/// Maps one string to another through a single Transform call.
/// </summary>
internal interface IStringTransform
{
    string Transform(string value);
}
