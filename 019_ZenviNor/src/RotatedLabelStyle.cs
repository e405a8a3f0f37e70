/// <summary>
/// A style with a fixed angle of 90 and a label taken from the resource string table.
/// </summary>
internal sealed class RotatedLabelStyle : RegisteredEntity
{
    internal override double Angle()
    {
        return 90d;
    }

    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923452417);
    }
}
