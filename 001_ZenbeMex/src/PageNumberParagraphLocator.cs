/*
 * Finds the numbered chapter heading paragraph linked to a PAGE or PAGEREF field.
 * FindPageParagraph builds a locator and calls Find, which takes the node the field points at.
 * Outside headers and footers it searches around that node; inside one, it searches the section.
 * FilterParagraph accepts only numbered list headings at the section's chapter heading level that
 * belong to the section's document.
 */
using System;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Lists;
using ZenbeMex.Markup;

internal sealed class PageNumberParagraphLocator : ParagraphFinderBase
{
	private readonly Field field;
	private readonly Section section;
	private PageNumberParagraphLocator(Field field, Section section)
	{
		this.field = field;
		this.section = section;
	}
	internal static Paragraph FindPageParagraph(Field field, Section section)
	{
		PageNumberParagraphLocator finder = new PageNumberParagraphLocator(field, section);
		return finder.Find();
	}
	private Paragraph Find()
	{
		Node bookmarkTargetNode = GetTargetNode();
		if (bookmarkTargetNode == null)
		{
			return null;
		}
		if (bookmarkTargetNode.GetAncestor(NodeType.HeaderFooter) == null)
		{
			return this.FindNear(bookmarkTargetNode);
		}
		else
		{
			return FindInSection();
		}
	}
	private Node GetTargetNode()
	{
		// A PAGE field is located by its start node and a PAGEREF by its bookmark node. Any other
		// field type yields null, so Find returns null.
		switch (this.field.Type)
		{
			case FieldType.FieldPage:
				return field.Start;
			case FieldType.FieldPageRef:
				return ((FieldPageRef)field).GetBookmarkNode();
			default:
				return null;
		}
	}
	private Paragraph FindInSection()
	{
		// A PAGEREF whose bookmark lies in a header or footer gets no paragraph.
		if (this.field.Type == FieldType.FieldPageRef)
		{
			return null;
		}
		// Documents set to versions before Word 2013 search from the field itself. Later ones
		// start with the first paragraph of the section body, found at any depth, and then fall
		// back to the two section-wide searches in turn.
		if (this.field.GetDocument().CompatibilityOptions.GetWordVersion() < WordVersion.Word2013)
		{
			return FindParagraph(field);
		}
		Paragraph result = null;
		Body body = section.Body;
		if (body != null && body.HasChildNodes)
		{
			Node firstParagraph = body.GetChild(NodeType.Paragraph, 0, true);
			result = FindParagraph(firstParagraph);
		}
		return result ?? FindParagraph(section, false, false) ?? FindParagraph(section, true, true);
	}
	private Paragraph FindNear(Node node)
	{
		// The second search runs only when the first returns null.
		return FindParagraph(node, false, true) ?? FindParagraph(node, true, false);
	}
	internal override Paragraph FilterParagraph(Paragraph paragraph)
	{
		if (paragraph == null)
		{
			return null;
		}
		if (!this.IsSuitable(paragraph))
		{
			return null;
		}
		return paragraph;
	}
	/// <summary>
	/// Every check must pass. Example: with the chapter heading level at 1, a level-1 heading that
	/// is a list item at list level 1, with a label and a number specifier in its format, is
	/// accepted. A level-2 heading is rejected at the chapter level comparison.
	/// </summary>
	private bool IsSuitable(Paragraph paragraph)
	{
		Node document = paragraph.GetAncestor(NodeType.Document);
		// A paragraph outside any document, or in a different document from the section, is
		// rejected.
		if (document == null || document != section.GetAncestor(NodeType.Document))
		{
			return false;
		}
		if (paragraph.FindAncestor(NodeType.Body) == null)
		{
			return false;
		}
		int headingLevel = paragraph.GetParagraphFormat().GetHeadingLevel();
		if (!HeadingLevelHelper.IsValid(headingLevel))
		{
			return false;
		}
		if (section.GetPageSetup().GetHeadingLevelForChapter() != headingLevel)
		{
			return false;
		}
		if (!paragraph.GetIsListItem())
		{
			return false;
		}
		if (paragraph.ListLabel.GetListLevel().GetLevelNumber() != headingLevel)
		{
			return false;
		}
		if (paragraph.ListLabel.GetLabelString() == null)
		{
			return false;
		}
		return HasNumberSpecifier(paragraph);
	}
	/// <summary>
	/// True as soon as any character of the level's number format is a number specifier; an empty
	/// format gives false.
	/// </summary>
	private static bool HasNumberSpecifier(Paragraph paragraph)
	{
		string numFmt = paragraph.ListLabel.GetListLevel().NumberFormat;
		for (int i = 0; i < numFmt.Length; i++)
		{
			if (ZenbeMex.Lists.ListLevel.IsNumberSpecifier(numFmt[i]))
			{
				return true;
			}
		}
		return false;
	}
	internal override bool AllowsEmptyRange
	{
		get
		{
			return false;
		}
	}
}
