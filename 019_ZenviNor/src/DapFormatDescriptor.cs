/*
 * Gives a resource-string attribute name, and resolves a file name by asking a new KindHolder
 * whether the name is valid.
 */
using System.Runtime.CompilerServices;

internal sealed class DapFormatDescriptor : AttributeResolver
{
	[SpecialName]
	internal override string GetAttributeName()
	{
		return ResourceStrings2.GetString(-923395126);
	}

	internal override bool TryResolve(string fileName, out NameValidator format)
	{
		format = null;
		KindHolder kindHolder = new KindHolder();
		if (kindHolder.IsValidName(fileName))
		{
			format = kindHolder;
			return true;
		}
		return false;
	}
}
