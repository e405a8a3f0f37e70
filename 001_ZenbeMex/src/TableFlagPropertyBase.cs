/// <summary>
/// Abstract base fixing the third base-constructor argument at 1 and answering its overrides with a
/// new rCf, TableAllowOverlap, TableCellFitText and 1.
/// </summary>
internal abstract class TableFlagPropertyBase : TCf
{
	protected TableFlagPropertyBase(xCf context, int startPos)
		: base(context, startPos, 1)
	{
	}

	internal override UCf TCfiFu()
	{
		return new rCf();
	}

	internal override lCf TCfiFk()
	{
		return lCf.TableAllowOverlap;
	}

	internal override lCf TCfiFS()
	{
		return lCf.TableCellFitText;
	}

	protected override int TCfiFr()
	{
		return 1;
	}
}
