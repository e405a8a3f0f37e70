/*
 * Returns the name as a fixed string read from ResourceStrings2.
 */
using System.Text;

internal sealed class TypeNameProvider : ObjectNameSource
{
    internal override string GetName()
    {
        return ResourceStrings2.GetString(-923447548);
    }
}
