/*
 * Passes ILogSink messages on to an optional IWarningCallback, mapping the level and category
 * through WarningInfo.fjcb. The value-taking variants format their arguments into the text first,
 * and every method returns at once when no callback was given.
 */
using unitTest = ZenbeMex;

internal sealed class WarningCallbackAdapter : ILogSink
{
	private readonly unitTest.IWarningCallback warningCallback;

	internal WarningCallbackAdapter(unitTest.IWarningCallback warningCallback)
	{
		this.warningCallback = warningCallback;
	}

	void ILogSink.Emit(LogLevel type, LogCategory source, string description)
	{
		if (this.warningCallback == null)
			return;

		unitTest.WarningType warningType = unitTest.WarningInfo.fjcb(type);
		unitTest.WarningSource warningSource = unitTest.WarningInfo.fjcb(source);

		// invoke the callback
		this.warningCallback.Warning(new unitTest.WarningInfo(warningType, warningSource, description));
	}

	void ILogSink.EmitWithValue(LogLevel type, LogCategory source, string description, object v2)
	{
		if (this.warningCallback == null)
			return;

		// description is a composite format string, so a placeholder beyond {0} or an unescaped
		// lone brace makes string.Format throw FormatException.
		string composedDescription = string.Format(description, v2);

		((ILogSink)this).Emit(type, source, composedDescription);
	}

	public void EmitWithValues(LogLevel type, LogCategory source, string description, object v2, object v3)
	{
		if (this.warningCallback == null)
			return;

		string composedDescription = string.Format(description, v2, v3);

		((ILogSink)this).Emit(type, source, composedDescription);
	}
}
