using System;

/// <summary>Represents a float number</summary>
[Configuration(FormatKind.Binary)]
internal sealed class RadixFloat : SingleValue, IConvertible
{
    /// <summary>Initializes a new instance of the <see cref="RadixFloat"/> class with a number written in the given radix</summary>
    /// <param name="radix">The radix of the number</param>
    /// <param name="value">A number to be initialized</param>
    public RadixFloat(int radix, string value)
        : base(Convert.ToInt32(value, radix))
    {
        if (string.IsNullOrEmpty(value))
        {
            throw new ArgumentException(StringTable.GetString(1522945782));
        }
    }

    private RadixFloat(float value) : base(value)
    {
    }

    /// <summary>Creates a copy of this instance</summary>
    /// <returns>Returns a copy of this instance</returns>
    public override DataNode Clone()
    {
        return new RadixFloat(this.Value);
    }
}
