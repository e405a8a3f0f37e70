/*
 * Holds a short code and a description, both read once from an IValueAccessor. The description
 * serves as the name, renaming throws CodedException(9), and two instances match when their codes
 * are equal.
 */
using System;

internal sealed class NamedRecord3 : CodedValue
{
	public NamedRecord3(IValueAccessor state) : base(3)
	{
		this.code = state.GetShortValue();
		this.description = state.GetDescription();
	}

	public override string BuildName()
	{
		return this.description;
	}

	public override void SetName(string value)
	{
		throw new CodedException(9);
	}

	protected override bool IsSameHandler(CodedValue otherHandler)
	{
		NamedRecord3 other = otherHandler as NamedRecord3;
		return other != null && (this == other || this.code.Equals(other.code));
	}

	private readonly short code;

	private readonly string description;
}
