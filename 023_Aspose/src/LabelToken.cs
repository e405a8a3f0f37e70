/*
 * Wraps one of seven fixed label strings, each reachable only through its own factory, and returns
 * it from ToString.
 */
using System;

internal sealed class LabelToken
{
	private readonly string text;

	private LabelToken(string name)
	{
		// A null or empty name throws, so every token carries text.
		if (string.IsNullOrEmpty(name)) throw new ArgumentNullException("name");
		text = name;
	}

	public static LabelToken CreateFirst()
	{
		return new LabelToken("b7Gp");
	}

	public static LabelToken CreateSecond()
	{
		return new LabelToken("f7B0WA");
	}

	public static LabelToken CreateThird()
	{
		return new LabelToken("v8UHhg");
	}

	public static LabelToken CreateFourth()
	{
		return new LabelToken("r9VHhg");
	}

	public static LabelToken CreateFifth()
	{
		return new LabelToken("l7X4WPfV1a");
	}

	public static LabelToken CreateSixth()
	{
		return new LabelToken("r9V3");
	}

	public static LabelToken CreateSeventh()
	{
		return new LabelToken("A58q");
	}

	public override string ToString() => text;
}
