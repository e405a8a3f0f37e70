/// <summary>
/// CellStore2 variant with outline level fixed at -1 and a no-op Finish. The one-argument
/// CreateRange returns null, and the others build or delegate a Row.
/// </summary>
internal sealed class RangeFactory : CellStore2
{
	public override int OutlineLevel
	{
		get
		{
			return -1;
		}
		set
		{
		}
	}

	public override void Finish()
	{
	}

	public override Row CreateRange(int index)
	{
		return null;
	}

	public override Row CreateRange(int index, bool create)
	{
		return new Row(pgd, pge, pge.bige.mwp(index), create);
	}

	public override Row CreateRange(int index, bool create, bool firstFlag, bool secondFlag)
	{
		return pgi(index, create, firstFlag, secondFlag);
	}
}
