/// <summary>
/// Eight value types numbered 0–7, with Unknown last.
/// </summary>
internal enum DataValueType
{
	Currency,
	Number,
	Date,
	Time,
	Bool,
	Text,
	Percentage,
	Unknown
}
