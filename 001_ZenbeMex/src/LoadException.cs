/// <summary>
/// Error with a fixed message taken from one string table entry.
/// </summary>
internal sealed class LoadException : ErrorBase2 {
	internal LoadException() : base(StringTable.GetString(1247620174)) {
	}
}
