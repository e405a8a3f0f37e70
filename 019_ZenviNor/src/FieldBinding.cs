/*
 * Pairs a reflected field with a target object and an optional flag; all three are set once in the
 * constructor and only read back through the getters.
 */
using System.Reflection;

internal	sealed class FieldBinding
{
	private readonly System.Reflection.FieldInfo field;

	private readonly object target;

	private readonly bool optional;

	public FieldBinding(System.Reflection.FieldInfo field, object target, bool optional)
	{
		this.field = field;
		this.target = target;
		this.optional = optional;
	}

	public System.Reflection.FieldInfo GetField()
	{
		return field;
	}

	public object GetTarget()
	{
		return target;
	}

	public bool GetOptional()
	{
		return optional;
	}
}
