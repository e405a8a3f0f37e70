/*
 * Records one error as a kind plus message, with a freely settable Tag and payload object.
 * FromException builds a record from a FormulaException by mapping its ErrorKind to an ErrorKind2
 * and keeping the exception message.
 */
using Aspose.Cells;

internal sealed class ErrorRecord
{
	private ErrorKind2 kind;

	private string message;

	internal object Tag;

	private object payload;

	internal ErrorRecord(ErrorKind2 kind, string message)
	{
		this.kind = kind;
		this.message = message;
	}

	internal static ErrorRecord FromException(FormulaException exception)
	{
		ErrorKind errorKind = exception.bznj();
		switch (errorKind)
		{
		case ErrorKind.Formula:
			return new ErrorRecord(ErrorKind2.aaac, exception.Message);
		case ErrorKind.InvalidData:
			return new ErrorRecord(ErrorKind2.aaae, exception.Message);
		case ErrorKind.Limitation:
			return new ErrorRecord(ErrorKind2.aaad, exception.Message);
		case ErrorKind.IO:
			return new ErrorRecord(ErrorKind2.Csv, exception.Message);
		}
		// Any ErrorKind other than the four mapped ones rethrows the given exception instead of
		// returning a record.
		throw exception;
	}

	public ErrorKind2 GetKind()
	{
		return kind;
	}

	public string GetMessage()
	{
		return message;
	}

	public object GetTag()
	{
		return Tag;
	}

	public object GetPayload()
	{
		return payload;
	}

	public void SetPayload(object value)
	{
		payload = value;
	}
}
