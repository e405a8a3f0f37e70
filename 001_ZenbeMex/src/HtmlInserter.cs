/*
 * Inserts an HTML string at a document builder's position through an HTML loader, saving the
 * current section's page setup and headers and footers beforehand and restoring them afterwards.
 */
using System.IO;
using System.Runtime.CompilerServices;
using ZenbeMex;

internal sealed partial class HtmlInserter : IStreamHolder
{
	private sealed class SavedSectionState
	{
		internal SectionProperties pageSetup;

		internal HeaderFooter[] headerFooters;
	}

	private readonly HtmlInsertOptions options;

	private readonly string html;

	private readonly DocumentBuilder builder;

	private readonly UniqueSet<string> uniqueNames;

	internal HtmlInserter(string html, HtmlInsertOptions options, DocumentBuilder builder, UniqueSet<string> uniqueNames)
	{
		this.options = options;
		this.html = html;
		this.builder = builder;
		this.uniqueNames = uniqueNames;
	}

	public void ImportNodes()
	{
		Document document = builder.Document;
		ResourceLoader3 resourceLoader = new ResourceLoader3(document.ResourceLoadingCallback, document.WarningCallback);
		HtmlLoader htmlLoader = new HtmlLoader(new ExportOptions3
		{
			useBookmarkLinks = ((options & HtmlInsertOptions.PreserveBlocks) != 0)
		}, LoadFormat.Html, resourceLoader, uniqueNames);
		// The state is captured before InsertHtml and restored after it, in that order; the last
		// InsertHtml argument is true only when no unique-name set was given.
		SavedSectionState state = CaptureSectionState();
		htmlLoader.InsertHtml(html, builder, options, uniqueNames == null);
		RestoreSectionState(state);
	}

	[SpecialName]
	public bool IsFinished()
	{
		return false;
	}

	public Stream OutputStream()
	{
		return null;
	}

	/// <summary>
	/// True when the builder is not in a section body; otherwise true only if the section has
	/// default setup, every header and footer is linked to the previous section, and the body is
	/// empty.
	/// </summary>
	private bool IsSectionUnchanged()
	{
		Body body = builder.CurrentStory as Body;
		if (body == null)
		{
			return true;
		}
		Section parentSection = body.ParentSection;
		if (parentSection == null)
		{
			return true;
		}
		if (!parentSection.HasDefaultSetup())
		{
			return false;
		}
		foreach (HeaderFooter item in parentSection.HeadersFooters)
		{
			if (!item.IsLinkedToPrevious)
			{
				return false;
			}
		}
		return body.IsContentEmpty();
	}

	/// <summary>
	/// A null state restores nothing; otherwise the saved setup is applied and the headers and
	/// footers are swapped for the saved array, with updates resumed in finally even if a step
	/// throws.
	/// </summary>
	private void RestoreSectionState(SavedSectionState state)
	{
		if (state != null)
		{
			Section currentSection = builder.CurrentSection;
			if (currentSection != null)
			{
				builder.Document.SuspendUpdates(UpdateFlags.None);
				try
				{
					currentSection.ApplySectionProperties(state.pageSetup);
					currentSection.HeadersFooters.Clear();
					HeaderFooter[] headerFooters = state.headerFooters;
					foreach (HeaderFooter item in headerFooters)
					{
						currentSection.HeadersFooters.Add(item);
					}
				}
				finally
				{
					builder.Document.ResumeUpdates(UpdateFlags.None);
				}
			}
		}
	}
}
