/*
 * Reports the text from eosh to the context's reporter, either as a failure or as a warning.
 */
using System;

internal sealed class ErrorLogger : vnl
{
	private ErrorContext context;

	public ErrorLogger(ErrorContext context)
	{
		this.context = context;
	}

	public override void Fail()
	{
		string text = eosh();
		ErrorReporter2.cxzf(context.eayz(), context.eayz().cxxx, StringTable.cgza(1247455979), StringTable.cgza(1247108350), text);
		// After reporting, Fail calls bnnn on the context and then throws with the same text,
		// while Warn only reports and returns.
		context.eaxz.bnnn();
		throw new Exception(text);
	}

	public override void Warn()
	{
		string text = eosh();
		ErrorReporter2.cxzg(context.eayz(), context.eayz().cxxx, StringTable.cgza(1247455979), StringTable.cgza(1247108350), text);
	}
}
