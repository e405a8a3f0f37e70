/*
 * Marker attribute without data, usable once on an assembly, class or method and not inherited.
 */
#pragma warning disable CS1591

[System.AttributeUsage(System.AttributeTargets.Assembly | System.AttributeTargets.Class | System.AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
internal sealed class SingleUseAttribute : System.Attribute
{
    public SingleUseAttribute()
    {
    }
}
