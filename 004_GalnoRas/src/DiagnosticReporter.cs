/// <summary>
/// Forwards a diagnostic code and message, together with this instance, through ResourceLoader5. It
/// also reads two decimal values through ResourceLoader5 and casts each result.
/// </summary>
internal sealed class DiagnosticReporter
{
	internal void ReportDiagnostic(string code, string message)
	{
		ResourceLoader5.bsfj().bxlx(ResourceLoader5.bsfh(), "(n[FlR@'I+", new object[3] { this, code, message });
	}

	internal static decimal ReadTotal()
	{
		return (decimal)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "'VD\"hR@'I,", null);
	}

	internal static decimal ReadLimit()
	{
		return (decimal)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "0;\"l.R@'I,", null);
	}
}
