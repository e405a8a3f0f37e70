/*
 * Wraps a value sink so each value is written as a name followed by that value, with one overload
 * per primitive type, string and decimal. Disposing the wrapper disposes the wrapped sink.
 */
using System;

internal sealed class ValueWriter5 : IDisposable
{
	private IValueSink2 writer;

	public ValueWriter5(IValueSink2 sink)
	{
		SetWriter(sink);
	}

	public IValueSink2 GetWriter()
	{
		return writer;
	}

	private void SetWriter(IValueSink2 sink)
	{
		writer = sink;
	}

	public void WriteValue(string name, string value)
	{
		// Every overload makes the same two calls in this order: first the name, then the value,
		// each as a separate sink call.
		writer.WriteName(name);
		writer.WriteValue(value);
	}

	public void WriteValue(string name, bool value)
	{
		writer.WriteName(name);
		writer.WriteValue(value);
	}

	public void WriteValue(string name, int value)
	{
		writer.WriteName(name);
		writer.WriteValue(value);
	}

	public void WriteValue(string name, uint value)
	{
		writer.WriteName(name);
		writer.WriteValue(value);
	}

	public void WriteValue(string name, long value)
	{
		writer.WriteName(name);
		writer.WriteValue(value);
	}

	public void WriteValue(string name, ulong value)
	{
		writer.WriteName(name);
		writer.WriteValue(value);
	}

	public void WriteValue(string name, float value)
	{
		writer.WriteName(name);
		writer.WriteValue(value);
	}

	public void WriteValue(string name, double value)
	{
		writer.WriteName(name);
		writer.WriteValue(value);
	}

	public void WriteValue(string name, decimal value)
	{
		writer.WriteName(name);
		writer.WriteValue(value);
	}

	public void Dispose()
	{
		// If the sink given at construction was null, Dispose does nothing.
		IValueSink2 sink = GetWriter();
		if (sink != null)
		{
			sink.Dispose();
		}
	}
}
