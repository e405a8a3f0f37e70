/// <summary>
/// Carries a source-processing failure as a result event, holding a message, the archive entry as
/// payload and the exception that caused it.
/// </summary>
internal sealed class ErrorReport: ResultEventArgs
{
	internal static ErrorReport Create(string message, ArchiveEntry entry, System.Exception exception)
	{
		ErrorReport report = new ErrorReport();
		report.SetRequest(ContentKind.SourceProccessingException);
		report.SetLabel(message);
		report.SetPayload(entry);
		report.innerException = exception;

		return report;
	}

	public System.Exception GetInnerException()
	{
		return innerException;
	}

	public string GetMessageText()
	{
		// Reads the text from the payload entry, not from the label set by Create.
		return GetPayload().bcyy();
	}

	private System.Exception innerException;
}
