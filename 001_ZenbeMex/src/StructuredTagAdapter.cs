/*
 * Exposes a structured document tag through IParagraphHost and IItemStore. Every property read and
 * write goes to one of two tag property bags, chosen by the mode fixed at construction. Block
 * mode, the default, uses fhbn() for reads and fhas() for SetParagraph; otherwise fhbo() and
 * fhat() are used. Resolved lookups go through RunFormatChecker with this adapter as the host.
 */
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Fields;
using ZenbeMex.Markup;
using ZenbeMex.Math;
using ZenbeMex.Reporting;

internal sealed class StructuredTagAdapter : IParagraphHost, IItemStore
{
	/// <summary>
	/// Fixed for the adapter's lifetime, so reads and writes always target the same pair of tag
	/// bags.
	/// </summary>
	private readonly bool useBlockMode;
	private readonly ZenbeMex.Markup.StructuredDocumentTag tag;
	internal StructuredTagAdapter(ZenbeMex.Markup.StructuredDocumentTag tag, bool useBlockMode = true)
	{
		this.tag = tag;
		this.useBlockMode = useBlockMode;
	}

	object IItemStore.GetItem(int key)
	{
		// The single-key overload reads with RevisionsView.Original.
		return ((IItemStore)this).GetItem(key, ZenbeMex.RevisionsView.Original);
	}

	object IItemStore.GetItem(int key, ZenbeMex.RevisionsView view)
	{
		return this.GetProperties().aqxm(key, view);
	}

	object IItemStore.GetProperty(int key)
	{
		return RunFormatChecker.aejq(this, key);
	}

	void IItemStore.SetItem(int key, object value)
	{
		this.GetProperties().eekw(key, value);
	}

	void IItemStore.RemoveItem(int key)
	{
		this.GetProperties().bedi(key);
	}

	void IItemStore.ClearItems()
	{
		this.GetProperties().bedj();
	}

	ZenbeMex.Paragraph IParagraphHost.GetParagraph()
	{
		// Returns null when the tag's parent is not a Paragraph.
		return this.tag.ParentNode as ZenbeMex.Paragraph;
	}

	ZenbeMex.DocumentBase IParagraphHost.GetDocument()
	{
		return this.tag.Document;
	}

	PropertyBag4 IParagraphHost.ResolveParagraph(ContentKey key)
	{
		return RunFormatChecker.aejq(this, key);
	}

	PropertyBag4 IParagraphHost.GetRuns()
	{
		return this.GetProperties();
	}

	void IParagraphHost.SetParagraph(PropertyBag4 properties)
	{
		if (this.useBlockMode)
		{
			this.tag.fhas(properties);
			return;
		}
		this.tag.fhat(properties);
	}

	private PropertyBag4 GetProperties()
	{
		if (!this.useBlockMode)
		{
			return this.tag.fhbo();
		}
		return this.tag.fhbn();
	}
}
