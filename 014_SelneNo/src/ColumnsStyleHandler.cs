/*
 * Writes a columns value under one or two parameter names; not inherited, break kind Columns.
 */
using System.Collections.Generic;

internal sealed class ColumnsStyleHandler : ParameterWriterBase
{
	public ColumnsStyleHandler()
	{
	}

	public override string GetName()
	{
		return StringTable.GetString(1522940250);
	}

	public override CssProperty2 GetBreakKind()
	{
		return CssProperty2.Columns;
	}

	public override bool IsInherited()
	{
		return false;
	}

	public override void CollectBorderRules(StyleResolver writer, IWriter serializer, INodeTree values, bool flattenToTable)
	{
		// Without children the node goes out whole under the first name; otherwise the detached
		// chain's first two items go under two names, so it needs at least two.
		if (values.GetFirstChild() == null)
		{
			this.WriteParameter(serializer, StringTable.GetString(1522947630), values, flattenToTable);
			return;
		}
		IList<INodeTree> list = OperandBase.DetachChain(values);
		this.WriteParameter(serializer, StringTable.GetString(1522947630), list[0], flattenToTable);
		this.WriteParameter(serializer, StringTable.GetString(1522948044), list[1], flattenToTable);
	}
}
