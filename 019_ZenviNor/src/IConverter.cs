/// <summary>
/// Converts one binary block into a pair provider.
/// </summary>
interface IConverter
{
    IPairProvider Convert(IBinaryBlock block);
}
