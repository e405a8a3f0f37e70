using System;

/// <summary>
/// Marks a parameter.
/// </summary>
[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParamMarkerAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of the ParamMarkerAttribute class.
    /// </summary>
    public ParamMarkerAttribute()
    {
    }
}
