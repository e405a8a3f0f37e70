/// <summary>
/// Plain mutable holder for a component transform's index, component count, decorrelation and
/// offset arrays, and an irreversible flag that starts as true. The setters store values without
/// any checks.
/// </summary>
internal sealed class ComponentTransform
{
	private int index;

	private int componentCount;

	private ArrayInfo[] decorrelation;

	private ArrayInfo[] offsets;

	private bool irreversible = true;

	public int Index
	{
		get
		{
			return index;
		}
		set
		{
			index = value;
		}
	}

	public int NumberComponents
	{
		get
		{
			return componentCount;
		}
		set
		{
			componentCount = value;
		}
	}

	public ArrayInfo[] DecorellationArray
	{
		get
		{
			return decorrelation;
		}
		set
		{
			decorrelation = value;
		}
	}

	public ArrayInfo[] OffsetArray
	{
		get
		{
			return offsets;
		}
		set
		{
			offsets = value;
		}
	}

	public bool IsIrreversible
	{
		get
		{
			return irreversible;
		}
		set
		{
			irreversible = value;
		}
	}
}
