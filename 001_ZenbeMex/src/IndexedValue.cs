/// <summary>
/// Stores an integer kind fixed at construction and returns it as EntityKind.
/// </summary>
internal abstract class IndexedValue : LayoutEntity
{
	internal IndexedValue(int kind)
	{
		this.kind = kind;
	}

	internal override int EntityKind
	{
		get
		{
			return this.kind;
		}
	}

	private readonly int kind;
}
