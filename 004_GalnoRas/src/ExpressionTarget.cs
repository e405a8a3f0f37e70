/*
 * Reports a target Type, constant and default values as objects, and a validity flag.
 */
using System;

internal interface ExpressionTarget
{
	Type GetTargetType();

	object GetConstantValue();

	object GetDefaultValue();

	bool IsValid();
}
