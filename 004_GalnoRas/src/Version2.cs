/*
 * Stores a ratio as two unsigned 32-bit parts, major over minor, read from or written to 8 bytes
 * with major first. Value and Tag expose major and minor through IValueHolder2, and ToString joins
 * them with a separator. The numeric conversions divide major by minor and round to two decimal
 * places.
 */
using System;

internal sealed class Version2 : IValueHolder2
{
    private System.UInt32 major;
    private System.UInt32 minor;

    internal Version2(System.Byte[] data)
    {
        System.Byte[] majorBytes = new System.Byte[4];
        System.Byte[] minorBytes = new System.Byte[4];
        // data must hold at least 8 bytes, or Array.Copy throws; bytes after the eighth are
        // ignored. BitConverter uses the machine's byte order, as ToByteArray does, so the two
        // round-trip.
        System.Array.Copy((System.Array)data, 0, (System.Array)majorBytes, 0, 4);
        System.Array.Copy((System.Array)data, 4, (System.Array)minorBytes, 0, 4);
        this.SetMajor(System.BitConverter.ToUInt32(majorBytes, 0));
        this.SetMinor(System.BitConverter.ToUInt32(minorBytes, 0));
    }

    internal Version2(System.UInt32 major, System.UInt32 minor)
    {
        this.SetMajor(major);
        this.SetMinor(minor);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public object Value()
    {
        // Returns major boxed as UInt32, while SetValue accepts only a boxed Int32 and ignores any
        // other type.
        return this.GetMajor();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetValue(System.Object value)
    {
        if (value is System.Int32)
            this.SetMajor((System.UInt32)(System.Int32)value);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.Object Tag()
    {
        return this.GetMinor();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public void SetTag(System.Object value)
    {
        if (value is System.Int32)
            this.SetMinor((System.UInt32)(System.Int32)value);
    }

    internal System.UInt32 GetMajor()
    {
        Version2 self = this;
        return self.major;
    }

    internal void SetMajor(System.UInt32 value)
    {
        this.major = value;
    }

    internal System.UInt32 GetMinor()
    {
        Version2 self = this;
        return self.minor;
    }

    internal void SetMinor(System.UInt32 value)
    {
        this.minor = value;
    }

    public System.Double DoubleValue()
    {
        // Example: 3 and 4 give 0.75, 1 and 3 give 0.33. A minor of 0 yields infinity or NaN here,
        // while DecimalValue throws DivideByZeroException.
        return System.Math.Round(System.Convert.ToDouble(this.GetMajor()) / System.Convert.ToDouble(this.GetMinor()), 2);
    }

    public System.Single FloatValue()
    {
        return (float)System.Math.Round(System.Convert.ToDouble(this.GetMajor()) / System.Convert.ToDouble(this.GetMinor()), 2);
    }

    public System.Decimal DecimalValue()
    {
        return System.Math.Round(System.Convert.ToDecimal(this.GetMajor()) / System.Convert.ToDecimal(this.GetMinor()), 2);
    }

    public override System.String ToString()
    {
        // The default form is major/minor, e.g. "3/4".
        return this.ToString("/");
    }

    public System.String ToString(System.String separator)
    {
        System.UInt32 majorValue = this.GetMajor();
        return majorValue.ToString() + separator + this.GetMinor().ToString();
    }

    public System.Byte[] ToByteArray()
    {
        System.Byte[] majorBytes = System.BitConverter.GetBytes(this.GetMajor());
        System.Byte[] minorBytes = System.BitConverter.GetBytes(this.GetMinor());
        System.Byte[] result = new System.Byte[8];
        System.Array.Copy((System.Array)majorBytes, 0, (System.Array)result, 0, 4);
        System.Array.Copy((System.Array)minorBytes, 0, (System.Array)result, 4, 4);
        return result;
    }
}
