/*
 * Carries mutable parse state: a current name, a readiness-checking formatter, a byte buffer, and
 * two stacks, one of element nodes and one of names. The stacks are handed out by reference, so
 * callers push and pop them in place. A new instance starts with a LegacyHandler formatter and a
 * null buffer.
 */
using System.Collections.Generic;

internal sealed class ParseState3
{
	private string currentName;

	private IReadinessChecker formatter;

	private byte[] buffer;

	private Stack<ElementNode> entries = new Stack<ElementNode>();

	private Stack<string> names = new Stack<string>();

	internal ParseState3()
	{
		this.SetFormatter(new LegacyHandler());
	}

	internal Stack<string> GetNames()
	{
		return this.names;
	}

	internal string GetCurrentName()
	{
		return this.currentName;
	}

	internal void SetCurrentName(string value)
	{
		this.currentName = value;
	}

	internal IReadinessChecker GetFormatter()
	{
		return this.formatter;
	}

	internal void SetFormatter(IReadinessChecker value)
	{
		this.formatter = value;
	}

	internal byte[] GetBuffer()
	{
		return this.buffer;
	}

	internal void SetBuffer(byte[] value)
	{
		this.buffer = value;
	}

	internal Stack<ElementNode> GetEntries()
	{
		return this.entries;
	}
}
