/// <summary>
/// Two read-only strings, Primary and Secondary.
/// </summary>
internal interface ILabelPair
{
    string Primary { get; }

    string Secondary { get; }
}
