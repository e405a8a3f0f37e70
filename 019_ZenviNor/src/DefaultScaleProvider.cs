/*
 * Supplies a constant scale of 49 and a label taken from the resource string table.
 */
using ZenviNor.Internal.EmfInterop;

internal sealed class DefaultScaleProvider : RegisteredEntity
{
    internal override double GetScale()
    {
        return 49;
    }


    internal override string GetLabel()
    {
        return ResourceStrings2.GetString(-923453065);
    }
}
