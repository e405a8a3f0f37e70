/*
 * Attribute for classes, structs, enums and interfaces that stores one oai value, set by the
 * constructor and replaceable through Definition.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Interface)]
sealed class DefinitionAttribute : Attribute
{
	private oai definition;

	public DefinitionAttribute(oai definition)
	{
		Definition = definition;
	}

	public oai Definition
	{
		get { return definition; }
		set { definition = value; }
	}
}
