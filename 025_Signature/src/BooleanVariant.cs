/// <summary>
/// Holds a boolean value.
/// </summary>
internal sealed class BooleanVariant : Variant
{
    /// <summary>
    /// IntegerVariant.Assign casts sources with TypeId 19 to this class.
    /// </summary>
    private bool value;

    public BooleanVariant()
        : base()
    {
    }
}
