/// <summary>
/// Base of the payload records a binary packet carries (byte buffers, indices).
/// </summary>
internal abstract class RecordBase3
{
}
