/*
 * Bundles the inputs of one comparison: the original and modified documents, the compare options,
 * and two arrays of item lists, one of ItemListBase and one of ItemNameBuilder. The constructor
 * starts both arrays empty and stores the rest, and callers then read or replace each part through
 * its getter and setter pair.
 */
using System;
using System.Runtime.CompilerServices;

using System.Collections.Generic;

internal sealed class ComparisonRequest
{
    private List<ItemListBase>[] leftItems;

    private List<ItemNameBuilder>[] rightItems;

    private GroupBase leftDocument;

	private GroupBase rightDocument;

	private GalnoRas.Comparison.Options.CompareOptions options;

	public ComparisonRequest(GroupBase original, GroupBase modified, GalnoRas.Comparison.Options.CompareOptions compareOptions)
	{
		// Overload resolution picks the ItemNameBuilder overload here, and that overload fills
		// rightItems, so both arrays start as empty, non-null arrays.
		SetLeftItems(new List<ItemNameBuilder>[0]);
		SetLeftItems(new List<ItemListBase>[0]);
		SetLeftDocument(original);
		SetRightDocument(modified);
		SetOptions(compareOptions);
	}

    public List<ItemListBase>[] GetLeftItems()
    {
        return leftItems;
    }

    public void SetLeftItems(List<ItemListBase>[] words)
    {
        leftItems = words;
    }

    public List<ItemNameBuilder>[] GetRightItems()
    {
        return rightItems;
    }

    public void SetLeftItems(List<ItemNameBuilder>[] paragraphs)
    {
        rightItems = paragraphs;
    }

    public GroupBase GetLeftDocument()
    {
        return leftDocument;
    }

    public void SetLeftDocument(GroupBase content)
    {
        leftDocument = content;
    }

    public GroupBase GetRightDocument()
    {
        return rightDocument;
    }

    public void SetRightDocument(GroupBase content)
    {
        rightDocument = content;
    }

    public GalnoRas.Comparison.Options.CompareOptions GetOptions()
    {
        return options;
    }

    public void SetOptions(GalnoRas.Comparison.Options.CompareOptions value)
    {
        options = value;
    }
}
