/// <summary>
/// Marks a method parameter.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Parameter, AllowMultiple = false, Inherited = false)]
internal sealed class ParameterTagAttribute : System.Attribute
{
    public ParameterTagAttribute()
    {
    }
}
