/*
 * Provides the two shared BSON Boolean bindings; the private constructor means FalseValue and
 * TrueValue are the only instances.
 */
using System;

internal sealed class BooleanValue : Binding
{
	public static readonly BooleanValue FalseValue = new BooleanValue(value: false);

	public static readonly BooleanValue TrueValue = new BooleanValue(value: true);

	private BooleanValue(bool value) : base(value, BsonType.Boolean)
	{
	}
}
