/// <summary>
/// Returns null for a null value; otherwise it returns a new k0 built from value.lyn().
/// </summary>
internal static class ValueCloner
{
    public static k0 CloneValue(k0 value)
    {
        k0 result = null;
        if (value != null)
        {
            result = new k0(value.lyn());
        }
        return result;
    }

}
