/*
 * Sorts comparison messages by severity into errors and warnings. Both arrays and the validity
 * flag are fixed at construction, since the setters are private.
 */
using System;
using System.Collections.Generic;

internal sealed class ValidationResult2
{
	private InvalidStyleArgumentException[] errors;

	private FrameLengthIssue[] warnings;

	private bool isValid;

	public ValidationResult2(ComparisonException[] items)
	{
		Guard.ThrowIfNull(items, "items");
		List<InvalidStyleArgumentException> errorList = new List<InvalidStyleArgumentException>();
		List<FrameLengthIssue> warningList = new List<FrameLengthIssue>();
		ComparisonException[] array = items;
		for (int i = 0; i < array.Length; i++)
		{
			ComparisonException item = array[i];
			// Only Error and Warning severities are accepted; any other level throws
			// InvalidOperationException naming it.
			switch (item.ahdh())
			{
			case MessageSeverity.Error:
				errorList.Add(item as InvalidStyleArgumentException);
				break;
			case MessageSeverity.Warning:
				warningList.Add(item as FrameLengthIssue);
				break;
			default:
				throw new InvalidOperationException("Invalid level: " + item.ahdh());
			}
		}
		SetErrors(errorList.ToArray());
		SetWarnings(warningList.ToArray());
		// Warnings never affect validity: a result is valid exactly when the error array is empty.
		SetIsValid(GetErrors().Length == 0);
	}

	public InvalidStyleArgumentException[] GetErrors()
	{
		return errors;
	}

	private void SetErrors(InvalidStyleArgumentException[] value)
	{
		errors = value;
	}

	public FrameLengthIssue[] GetWarnings()
	{
		return warnings;
	}

	private void SetWarnings(FrameLengthIssue[] value)
	{
		warnings = value;
	}

	public bool IsValid()
	{
		return isValid;
	}

	private void SetIsValid(bool value)
	{
		isValid = value;
	}

	/// <summary>
	/// Built from an empty array, so both lists are empty and IsValid returns true.
	/// </summary>
	public static ValidationResult2 CreateEmpty()
	{
		return new ValidationResult2(new ComparisonException[0]);
	}
}
