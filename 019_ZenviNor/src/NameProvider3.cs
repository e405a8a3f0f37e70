/*
 * Returns a fixed name taken from the resource strings.
 */
using System.Runtime.CompilerServices;

internal sealed class NameProvider3 : NamedObjectBase2
{
    [SpecialName]
    internal override string GetName()
    {
        return ResourceStrings2.GetString(-923445208);
    }
}
