/*
 * Wraps a KindCode, with one shared static instance per code, and renders it as text. Initial and
 * Inherit share one string, while Auto and Unset each have their own.
 */
using System;

internal sealed class Credentials
{
	private KindCode kind;

	private Credentials(KindCode value)
	{
		SetValue(value);
	}

	public KindCode GetValue()
	{
		return kind;
	}

	public void SetValue(KindCode value)
	{
		kind = value;
	}

	public string ToText()
	{
		switch (GetValue())
		{
			case KindCode.Auto:
				return GetAutoText();
			case KindCode.Initial:
			case KindCode.Inherit:
				return StringTable.GetString(1523053905);
			case KindCode.Unset:
				return StringTable.GetString(1523053862);
			default:
				// Any other code can come only from SetValue, because the constructor is private.
				throw new NotSupportedException(StringTable.GetString(1523053834));
		}
	}

	private static string GetAutoText()
	{
		return StringTable.GetString(1523054059);
	}

	public static Credentials Auto = new Credentials(KindCode.Auto);

	public static Credentials Initial = new Credentials(KindCode.Initial);

	public static Credentials Inherit = new Credentials(KindCode.Inherit);

	public static Credentials Unset = new Credentials(KindCode.Unset);
}
