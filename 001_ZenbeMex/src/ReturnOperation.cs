/*
 * Execution step that reads a value and an optional display value, adds them to the request as a
 * return value for the holder's primary entry, and reports Completed.
 */
using System;
using System.Collections;

internal sealed class ReturnOperation : Execution
{
	private readonly IBindingDetails valueSource;

	private readonly IBindingDetails displaySource;

	internal ReturnOperation(DualValueHolder holder, IBindingDetails value, IBindingDetails display)
		: base(holder)
	{
	    valueSource = value;
	    displaySource = display;
	}

	protected override Execution.ExecutionStatus ApplyMapping(CommandRequest request, DualValueHolder holder, IDictionary variables, ExecutionState state)
	{
		object value = valueSource.GetValue();
		string text = ((value == null) ? null : value.ToString());
		// A null or empty value text fails the step with InvalidOperationException.
		if (string.IsNullOrEmpty(text))
		{
			throw new InvalidOperationException(StringTable.GetString(1247186879));
		}
		object display = ((displaySource != null) ? displaySource.GetValue() : null);
		string displayText = ((display == null) ? null : display.ToString());
		// A missing display source, a null display or empty display text falls back to the value,
		// e.g. value 42 gives ("42", "42").
		if (string.IsNullOrEmpty(displayText))
		{
			displayText = text;
		}
		request.AddReturnValue(holder.Primary(), text, displayText);
		return Execution.ExecutionStatus.Completed;
	}
}
