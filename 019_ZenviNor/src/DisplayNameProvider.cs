/*
 * Overrides the name lookup to return one fixed resource string.
 */
using System.Runtime.CompilerServices;

internal sealed class DisplayNameProvider : PropertyBag
{
    [SpecialName]
    internal override string GetName()
    {
        return ResourceStrings2.GetString(-923445162);
    }
}
