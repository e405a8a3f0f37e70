/*
 * Collects the fields met during a document visit into a list, limited to the field types handed
 * to the base visitor. Unless collectAll is set, nested fields are left out. GetFields returns the
 * live list, not a copy.
 */
using System.Collections.Generic;
using System.Diagnostics;
using ZenbeMex.Fields;

internal sealed class FieldListBuilder : DocumentVisitor2
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly List<Field> _fields;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly bool _collectAll;

	internal FieldListBuilder()
		: this(false)
	{
	}

	internal FieldListBuilder(bool collectAll)
		: this(collectAll, null)
	{
	}

	internal FieldListBuilder(bool collectAll, params FieldType[] types)
		: base(types)
	{
		_fields = new List<Field>();
		_collectAll = collectAll;
	}

	internal List<Field> GetFields()
	{
		return _fields;
	}

	protected override void CollectField()
	{
		if (_collectAll || !IsNested())
		{
			GetFields().Add(GetCurrentField());
		}
	}
}
