/// <summary>
/// Maps one long value to another; implementers define the mapping.
/// </summary>
internal interface ILongTransform
{
    long Transform(long value);
}
