/// <summary>
/// Keeps Annotation objects in an untyped list, with a typed append and a read-only indexer that
/// casts each stored item back.
/// </summary>
internal sealed class AnnotationList : System.Collections.CollectionBase
{
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	[System.Runtime.CompilerServices.IndexerName("cdmm")]
	public Annotation this[int index]
	{
		get
		{
			return (Annotation)(InnerList)[index];
		}
	}

	public void Add(Annotation annotation)
	{
		InnerList.Add(annotation);
	}
}
