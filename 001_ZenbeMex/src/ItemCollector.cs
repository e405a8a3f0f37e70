/// <summary>
/// Collects items into one PathFigure that the constructor attaches to a collection reached through
/// the visitor. Each declared item adds its segment. A first declaration is added only when exactly
/// one item has been counted before it.
/// </summary>
internal sealed class ItemCollector : VisitorBase
{
	private PathFigure figure;

	private int itemCount;

	internal ItemCollector()
	{
		CreateFigure();
	}

	internal override void AddDeclaredItem(int recordType, ArcSegment segment, int recordLength)
	{
		figure.eqjv().Add(segment.adwk());
		itemCount++;
	}

	internal override void AddFirstItem(int recordType, FirstDeclaration declaration, int recordLength)
	{
		if (itemCount == 1)
		{
			figure.eqjv().Add(declaration.adwk());
		}
		itemCount++;
	}

	private void CreateFigure()
	{
		figure = new PathFigure();
		bavk().ciov().cmct()
			.Add(figure);
	}
}
