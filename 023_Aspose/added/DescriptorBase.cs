/// <summary>
/// Marks the small value descriptors (a name, an on/off state, a set of parameters); its implementers
/// carry their own equality, and nothing calls a member through this type.
/// </summary>
internal interface DescriptorBase
{
}
