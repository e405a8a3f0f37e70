/*
 * ShapeItem provider that also accepts a collection of ShapeItem to lay out and has a Commit
 * method.
 */
using System.Collections.Generic;

internal interface IItemCollectionSink : IReadOnlyProvider<ShapeItem>
{
	void SetItems(IReadOnlyCollection<ShapeItem> shapesToLayout);

	void Commit();
}
