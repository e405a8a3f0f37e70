/// <summary>
/// Seven error reporting modes numbered 0–6, with NoReporting as 0.
/// </summary>
internal enum ErrorReportingMode
{
	NoReporting,
	BackChannel,
	ErrorPage,
	BackChAndErrPage,
	NWBackChannel,
	NWErrorPage,
	NWBackChAndErrPage
}
