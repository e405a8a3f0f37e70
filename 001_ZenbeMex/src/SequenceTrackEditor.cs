/*
 * Provides one lazily created child item for row and line layout entities, plus LinkNodes, which
 * copies a run of nodes and ties the copies to a given alternative. ydn and ydp return null until
 * ydr first builds the item.
 */
using System;
using System.Collections.Generic;
using System.Collections;

internal sealed class SequenceTrackEditor : ListInfo
{
	private SortableItem item;

	public SequenceTrackEditor()
	{
	}

	internal override DocumentNode acsf()
	{
		return new SequenceTrackEditor();
	}

	internal override CompositeNode5 ydr(LayoutEntity featureInterface)
	{
		DocumentPartKinds format = featureInterface.Kind();
		if (format == DocumentPartKinds.Row || format == DocumentPartKinds.Line)
		{
			if (item == null)
			{
				item = new SortableItem();
				item.SetParent(this);
			}
			return item;
		}
		throw new InvalidOperationException(StringTable.cgza(1246952410));
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override LayoutEntity ydn()
	{
		return item;
	}

	[System.Runtime.CompilerServices.SpecialName]
	internal override LayoutEntity ydp()
	{
		return item;
	}

	internal BreakNode Target
	{
		get { return (BreakNode) dqkv(); }
	}

	internal void LinkNodes(BreakNode savedAlternative)
	{
		NodeCursor2 e = dqkt().cxiv().bqan();
		e.bpzy((IVersionedValue)((ContainerNode4)ebrj()).dngd());
		IDictionary<LayoutNode11, LayoutNode11> originalToCopy = new Dictionary<LayoutNode11, LayoutNode11>();
		List<LayoutNode11> copies = new List<LayoutNode11>();
		LayoutNode11 item;
		do
		{
			item = (LayoutNode11)e.bpzz();
			LayoutNode11 copy = item.agag();
			copies.Add(copy);
			originalToCopy.Add(item, copy);
		} while (e.bqad() && !NodeTypes.adzn(((LayoutNode11)e.bpzz()).fkvs));

		LayoutNode11 previous = null;
		NodeTreeEditor editor = new NodeTreeEditor(dqkt());
		for (int i = copies.Count - 1; i >= 0; i--)
		{
			// The cursor steps back once per copy, pairing each copy, last first, with the
			// original read after that step.
			e.bqac();
			LayoutNode11 original = (LayoutNode11)e.bpzz();
			LayoutNode11 copy = copies[i];
			editor.SpliceNode(previous, copy);
			copy.akaq(originalToCopy, original);
			previous = copy;
		}
		// previous is non-null because copies is never empty; it is now copies[0], linked both
		// ways to savedAlternative before the commit.
		previous.fasg((LayoutNode11)savedAlternative);
		savedAlternative.fasg(previous);
		editor.Commit();
	}
}
