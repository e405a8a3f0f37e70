/// <summary>
/// Color space that yields a single zero component value for any color.
/// </summary>
internal sealed class EmptyDescriptor : ColorSpace3
{
    public EmptyDescriptor()
    {
    }

    internal override string GetName()
    {
        return StringTable.cgza(1247092722);
    }

    /// <summary>
    /// Only the main name comes from the string table. The short and alternate names are empty.
    /// </summary>
    internal override string GetShortName()
    {
        return string.Empty;
    }

    internal override string GetAlternateName()
    {
        return string.Empty;
    }

    internal override float[] GetComponents(ColorValue color)
    {
        return new float[1];
    }

    internal override int GetComponentCount()
    {
        return 1;
    }
}
