/*
 * Holds a CSS value's importance flag, rest value and optional length reference in read-only
 * fields; HasReference reports whether a reference was set.
 */
using Aspose.Css.Model.Type;

internal sealed partial class CssTypeValue : StyleValueBase
{
	private readonly bool isImportant;

	private readonly Rest restValue;

	private readonly CssLength reference;

	internal static CssTypeValue Create(ValueCodeBase value)
	{
		return new CssTypeValue(value);
	}

	public CssLength GetReference()
	{
		return reference;
	}

	public Rest GetRestValue()
	{
		return restValue;
	}

	public bool IsImportant()
	{
		return isImportant;
	}

	public bool HasReference()
	{
		return reference != null;
	}
}
