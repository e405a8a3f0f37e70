/*
 * Holds a title string with two validity rules plus its own page-settings and layout objects. The
 * constructors fill those objects from given settings or another IDocumentMetadata and set the
 * title last, so a rejected title throws after the settings were already applied.
 */
using System;
using System.Runtime.CompilerServices;

[Label]
internal sealed class DocumentTextBlock : IDocumentMetadata
{
	private string title = string.Empty;

	private ExportOptions2 pageSettings = new ExportOptions2();

	private PsdExportOptions layout = new PsdExportOptions();

	[SpecialName]
	public string GetTitle()
	{
		return title;
	}

	[SpecialName]
	public void SetTitle(string value)
	{
		// A particular marker string is allowed only at the very end; present anywhere else, it
		// throws.
		if (value.Contains(StringTable.GetString(1522931345)) && !value.EndsWith(StringTable.GetString(1522931345)))
		{
			throw new PsdFormatException2(StringTable.GetString(1522751717));
		}
		// At most one carriage return: "a\rb" splits into two parts and passes, "a\rb\rc" into
		// three and throws.
		if (value.Split('\r').Length > 2)
		{
			throw new PsdFormatException2(StringTable.GetString(1522751674));
		}
		title = value;
	}

	[SpecialName]
	public EntryFormatter GetPageSettings()
	{
		return pageSettings;
	}

	[SpecialName]
	public IRenderSettings2 GetLayout()
	{
		return layout;
	}

	public DocumentTextBlock()
	{
	}

	public DocumentTextBlock(string text, EntryFormatter settings, IRenderSettings2 renderSettings)
	{
		if (settings == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522751514));
		}
		if (renderSettings == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522751503));
		}
		GetPageSettings().CopySettingsFrom(settings);
		GetLayout().CopyFrom(renderSettings);
		SetTitle(text);
	}

	public DocumentTextBlock(IDocumentMetadata source, string text)
	{
		if (source == null)
		{
			throw new ArgumentNullException(StringTable.GetString(1522751728));
		}
		GetLayout().CopyFrom(source.GetLayout());
		GetPageSettings().CopySettingsFrom(source.GetPageSettings());
		SetTitle(text);
	}
}
