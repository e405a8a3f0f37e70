using System;
using System.Reflection.Emit;

internal sealed class BoundedShortProperty : JUf
{
    internal BoundedShortProperty(DirectoryEntry entry) : base(entry)
    { }

    internal override short Code()
    {
        return base.Code();
    }

    internal override void SetCode(short value)
    {
        if (value != 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405802878));
        }

        base.SetCode(value);
    }
}
