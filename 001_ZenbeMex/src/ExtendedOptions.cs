/*
 * Holds a single string value on top of ReferenceBase.
 */
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Saving;

internal sealed class ExtendedOptions : ReferenceBase
{
    public ExtendedOptions()
    {
    }

    internal string value;
}
