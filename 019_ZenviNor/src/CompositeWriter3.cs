/*
 * Passes a visitable to three collaborators, in fixed order, only after its Visit accepts this
 * writer and stream; a null argument skips everything.
 */
using System.IO;


internal sealed class CompositeWriter3 : IBlockWriter
{
	private IItemList items;
	private IGqrCollection collection;
	private IOutputWriter writer;
	internal CompositeWriter3()
	{
		items = new MtkCollection();
		collection = new ItemCollection2();
		writer = new ItemList6();
	}
	public void WriteBlock(IVisitable visitable, Stream stream)
	{
		if (visitable != null && stream != null && visitable.Visit(this, stream))
		{
			items.AcceptVisitor((IVisitor2)visitable);
			collection.Add8(visitable);
			writer.LoadFrom(visitable);
		}
	}
}
