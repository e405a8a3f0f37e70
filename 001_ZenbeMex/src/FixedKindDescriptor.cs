/// <summary>
/// Descriptor whose Kind is always the fixed value cro.efax.
/// </summary>
internal sealed class FixedKindDescriptor : dnr
{
    internal override cro Kind
    {
        get
        {
            return cro.efax;
        }
    }
}
