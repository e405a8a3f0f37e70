/// <summary>
/// Abstract base that joins RecordParser4 with IFlagSet; subclasses supply GetFlags and IsSet,
/// while IsCleared and IsDirty default to true.
/// </summary>
internal abstract class ElementBase : RecordParser4, IFlagSet
{
	public abstract PathData GetFlags();

	[System.Runtime.CompilerServices.SpecialName]
	public abstract bool IsSet();

	protected ElementBase()
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool IsCleared()
	{
		return true;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public virtual bool IsDirty()
	{
		return true;
	}
}
