/// <summary>
/// Marker attribute with no data, allowed once per property or field.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Property | System.AttributeTargets.Field, AllowMultiple = false)]
internal sealed class SingleUseAttribute2 : System.Attribute
{
    public SingleUseAttribute2()
    {
    }
}
