/// <summary>
/// Base class for records built from a source record.
/// </summary>
internal abstract class ErrorBase2 : Record2 {
	/// <summary>
	/// Hands the source record unchanged to Record2.
	/// </summary>
	protected ErrorBase2(Record2 source) : base(source) { }
}
