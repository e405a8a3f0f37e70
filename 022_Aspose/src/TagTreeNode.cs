/*
 * Tree node that opens on a start marker, can end on any of three end markers, and delegates
 * parsing to two child writers. When a child is attached, its result is stored: TagEntryWriter
 * gives the header tags and ResourceWriter gives the IFD tags. Reset replaces both holders with
 * empty ones before the base reset.
 */
using System.Text;

internal sealed class TagTreeNode : BaseNode
{
	private ValueHolder headerTags;

	private ValueHolder ifdTags;

	public TagTreeNode(PixelBufferOptions options, BaseNode parent)
		: base(options, parent)
	{
		startMarkers = new byte[1][] { Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581855L)) };
		endMarkers = new byte[3][]
		{
			Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581875L)),
			Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581863L)),
			Encoding.ASCII.GetBytes(StringTable.DecodeString(2109581914L))
		};
		// The order of the children here decides which writer sits at each child index.
		SetChildren(new FilterNode[2]
		{
			new TagEntryWriter(options, this),
			new ResourceWriter(options, this)
		});
	}

	public ValueHolder HeaderTags()
	{
		return headerTags;
	}

	public void HeaderTags(ValueHolder value)
	{
		headerTags = value;
	}

	public ValueHolder IfdTags()
	{
		return ifdTags;
	}

	public void IfdTags(ValueHolder value)
	{
		ifdTags = value;
	}

	public override void Reset()
	{
		// Fresh empty holders replace the old ones rather than null, so the getters return an
		// object after a reset.
		headerTags = new ValueHolder();
		ifdTags = new ValueHolder();
		base.Reset();
	}

	protected override void Reset(int index)
	{
		base.Reset(index);
	}

	public override void Attach(object item)
	{
		// Any other kind of item is only handed to the base class, and neither holder changes.
		if (item is TagEntryWriter tagEntryWriter)
		{
			headerTags = tagEntryWriter.Tree();
		}
		else if (item is ResourceWriter resourceWriter)
		{
			ifdTags = resourceWriter.State();
		}
		base.Attach(item);
	}
}
