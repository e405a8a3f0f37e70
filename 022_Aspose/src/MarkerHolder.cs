/// <summary>
/// Static container class nesting the MarkerFlag struct, which wraps one private boolean field.
/// </summary>
internal static class MarkerHolder
{
    internal struct MarkerFlag
    {
        private bool value;
    }
}
