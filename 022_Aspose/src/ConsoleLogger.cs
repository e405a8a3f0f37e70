/*
 * Reports both states as true and writes either state's message as one line to standard output.
 */
using System;

internal sealed class ConsoleLogger : IToggleState
{
	public ConsoleLogger()
	{
	}

	public bool IsEnabled()
	{
		return true;
	}

	public bool IsHidden()
	{
		return true;
	}

	public void SetEnabledState(string message)
	{
		Console.Out.WriteLine(message);
	}

	public void SetHiddenState(string message)
	{
		Console.Out.WriteLine(message);
	}
}
