/// <summary>
/// Colour entry whose only behaviour is returning a fixed decoded name.
/// </summary>
[Tag]
internal sealed class TableNameRecord : ColorEntry
{
    [System.Runtime.CompilerServices.SpecialName]
    public override string GetName()
    {
        return StringDecoder.DecodeString(312958010);
    }
}
