using System;

/// <summary>
/// Autoporter attribute that defines whether
/// the annotated member is really necessary in the 
/// Java counterpart of the compiled binary 
/// or is not needed at all.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Constructor | System.AttributeTargets.Method | System.AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
[PortingNote2("Autoporter attribute - not needed in java.")]
internal sealed class AutoporterFlagAttribute : System.Attribute
{
    public readonly bool enabled;

    public AutoporterFlagAttribute(bool enabled)
    {
        this.enabled = enabled;
    }
}
