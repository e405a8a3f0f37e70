/*
 * Base for matchers that read a span of a char buffer into a StringBuilder with shared
 * ConverterState, returning an int; the start and end character tests return false unless
 * overridden.
 */
using System;
using System.Text;

internal abstract class TokenMatcher
{
	public abstract int ConsumeText(char[] buffer, int start, int end, int position, StringBuilder output, ConverterState state);

	public abstract int ConsumeEscaped(char[] buffer, int start, int end, int position, StringBuilder output, ConverterState state);

	public virtual bool IsStartChar(char value)
	{
		return false;
	}

	public virtual bool IsEndChar(char value)
	{
		return false;
	}
}
