/*
 * An attribute for parameters only, not inherited, holding one boolean that GetFlag returns.
 */
using System;

[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
internal sealed class ParameterOptionsAttribute : Attribute
{
	private readonly bool flag;

	public ParameterOptionsAttribute(bool parse)
	{
		this.flag = parse;
	}

	public bool GetFlag()
	{
		return this.flag;
	}
}
