/*
 * Wraps a DataConverter as a background operation: Execute passes the mode provider to it and
 * stores the output, which GetResult returns, null before Execute.
 */
using System;

internal sealed class ResultHolder : BackgroundOperation
{
	private readonly DataConverter converter;

	private object result;

	public ResultHolder(DataConverter converter)
	{
		if (converter == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923703379), ResourceStrings2.GetString(-923703374));
		}
		this.converter = converter;
	}

	protected override object GetResult()
	{
		return result;
	}

	protected override void Execute(IModeProvider provider)
	{
		result = converter.Invoke(provider);
	}
}
