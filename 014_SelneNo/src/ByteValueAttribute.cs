using System;

[System.AttributeUsageAttribute(System.AttributeTargets.Class 
                | System.AttributeTargets.Struct 
                | System.AttributeTargets.Method 
                | System.AttributeTargets.Interface 
                | System.AttributeTargets.Delegate, AllowMultiple=false, Inherited=false), 
Marker]
internal sealed class ByteValueAttribute : System.Attribute
{
    public readonly byte Value;
    public ByteValueAttribute(byte value)
    {
        this.Value = value;
    }
}
