/// <summary>
/// Wraps a RecordSource: Capacity and IsEnabled are read from it on every access, while Limit
/// returns a value captured once at construction.
/// </summary>
internal sealed class SourceAdapter : RecordSourceBase
{
	internal SourceAdapter(RecordSource entity)
	{
		this.source = entity;
		// Stored once here, so Limit keeps this value even if the source's limit changes later.
		this.limit = entity.GetLimit();
	}

	internal RecordSource GetSource()
	{
		return this.source;
	}

	internal override int Capacity
	{
		get { return this.GetSource().Capacity; }
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override int Limit()
	{
		return this.limit;
	}

	internal override bool IsEnabled
	{
		get { return this.GetSource().IsEnabled; }
	}
}
