/// <summary>
/// Adds nothing to RecordBase3; its only constructor passes a source record to the base
/// constructor.
/// </summary>
internal sealed class RuqCopy : RecordBase3
	{
		internal RuqCopy(RecordBase3 source)
			: base(source)
		{
		}
	}
