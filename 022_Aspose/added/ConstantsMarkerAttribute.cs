using System;

/// <summary>
/// Marks a type that only holds constants, with an optional note.
/// </summary>
[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
internal sealed class ConstantsMarkerAttribute : Attribute
{
    private readonly string note;

    public ConstantsMarkerAttribute()
    {
    }

    public ConstantsMarkerAttribute(string note)
    {
        this.note = note;
    }
}
