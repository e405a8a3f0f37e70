/// <summary>
/// Abstract ChunkDescriptor whose GetId override always returns the fixed identifier 943868237.
/// </summary>
[StringValue]
internal abstract class ElementBase5 : ChunkDescriptor
{
    [System.Runtime.CompilerServices.SpecialName]
    public override int GetId()
    {
        return 943868237;
    }
}
