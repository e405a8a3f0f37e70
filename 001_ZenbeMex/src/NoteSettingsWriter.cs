/*
 * Base class that writes footnote or endnote settings from a PropertyMap as one element, while
 * subclasses decide how separators and number styles are written. WriteSettings is the entry
 * point: it first sets the property keys for the note type and loads the separators into fields,
 * and only then do HasSettings and WriteNotesElement read that state. These fields are overwritten
 * on every call. The element is written only if some setting is not default or a separator is
 * present.
 */
using ZenbeMex;
using ZenbeMex.Notes;
using ZenbeMex.XAttr;

internal abstract class NoteSettingsWriter
{
	/// <summary>
	/// The four key fields are zero until InitKeys runs at the start of WriteSettings.
	/// </summary>
	private int positionKey;

	private int numberStyleKey;

	private int startNumberKey;

	private int restartRuleKey;

	/// <summary>
	/// The separators are reset to null on every WriteSettings call and are filled only when both
	/// loadSeparators and separatorsEnabled are true.
	/// </summary>
	private FootnoteSeparator separator;

	private FootnoteSeparator continuationSeparator;

	private FootnoteSeparator continuationNotice;

	private readonly FootnoteType noteType;

	private readonly bool separatorsEnabled;

	[LinkAttribute]
	private readonly IDocumentContext context;

	protected abstract void WriteSeparator(FootnoteSeparator separator);

	protected abstract string WriteNumberStyle(NumberStyle style);

	protected NoteSettingsWriter(FootnoteType noteType, bool separatorsEnabled, IDocumentContext context)
	{
		this.noteType = noteType;
		this.separatorsEnabled = separatorsEnabled;
		this.context = context;
	}

	internal void WriteSettings(PropertyMap properties, bool loadSeparators)
	{
		InitKeys();
		LoadSeparators(loadSeparators);
		if (HasSettings(properties))
		{
			WriteNotesElement(properties);
		}
	}

	private void WriteNotesElement(PropertyMap properties)
	{
		ElementWriter3 writer = context.GetLoader();
		// The element name depends on whether endnotes or footnotes are being written.
		writer.WriteStartElement(IsEndnote() ? StringTable2.Lookup(-2076265313) : StringTable2.Lookup(-2076265366));
		if (!properties.IsDefaultValue(positionKey))
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076265331), GetPositionText(properties));
		}
		if (!properties.IsDefaultValue(numberStyleKey))
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076425506), WriteNumberStyle((NumberStyle)properties.GetValue(numberStyleKey)));
		}
		if (!properties.IsDefaultValue(startNumberKey))
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076265287), (int)properties.GetValue(startNumberKey));
		}
		if (!properties.IsDefaultValue(restartRuleKey))
		{
			writer.WriteAttribute(StringTable2.Lookup(-2076265304), DocumentEnumMapper.FormatFootnoteNumbering((FootnoteNumberingRule)properties.GetValue(restartRuleKey), context.IsPartialExport()));
		}
		// All three separators are passed on even when null, so WriteSeparator implementations
		// receive null for any that are absent.
		WriteSeparator(separator);
		WriteSeparator(continuationSeparator);
		WriteSeparator(continuationNotice);
		writer.WriteEndElement();
	}

	private string GetPositionText(PropertyMap properties)
	{
		if (!IsEndnote())
		{
			return DocumentEnumMapper.FormatFootnotePosition((FootnotePosition)properties.GetValue(positionKey), context.IsPartialExport());
		}
		return DocumentEnumMapper.FormatEndnotePosition((EndnotePosition)properties.GetValue(positionKey), context.IsPartialExport());
	}

	private bool HasSettings(PropertyMap properties)
	{
		// A non-default position counts only if its formatted text is valid; when everything else
		// is default, the restart rule decides.
		if (separator == null && continuationSeparator == null && continuationNotice == null && (properties.IsDefaultValue(positionKey) || !StringHelper.IsValid(GetPositionText(properties))) && properties.IsDefaultValue(numberStyleKey) && properties.IsDefaultValue(startNumberKey))
		{
			return !properties.IsDefaultValue(restartRuleKey);
		}
		return true;
	}

	private void InitKeys()
	{
		// Endnotes add 100 to each key, for example position 2500 becomes 2600 and number style
		// 2530 becomes 2630; footnotes keep 2500, 2510, 2520 and 2530.
		int offset = (IsEndnote() ? 100 : 0);
		positionKey = 2500 + offset;
		numberStyleKey = 2530 + offset;
		startNumberKey = 2520 + offset;
		restartRuleKey = 2510 + offset;
	}

	private void LoadSeparators(bool loadSeparators)
	{
		separator = null;
		continuationSeparator = null;
		continuationNotice = null;
		if (loadSeparators && separatorsEnabled)
		{
			FootnoteSeparatorCollection footnoteSeparators = context.GetSourceDocument().FootnoteSeparators;
			// Each lookup picks the endnote or footnote form of the separator type, matching the
			// note type.
			separator = footnoteSeparators[IsEndnote() ? FootnoteSeparatorType.EndnoteSeparator : FootnoteSeparatorType.FootnoteSeparator];
			continuationSeparator = footnoteSeparators[IsEndnote() ? FootnoteSeparatorType.EndnoteContinuationSeparator : FootnoteSeparatorType.FootnoteContinuationSeparator];
			continuationNotice = footnoteSeparators[IsEndnote() ? FootnoteSeparatorType.EndnoteContinuationNotice : FootnoteSeparatorType.FootnoteContinuationNotice];
		}
	}

	protected bool IsEndnote()
	{
		return noteType == FootnoteType.Endnote;
	}

	protected bool AreSeparatorsEnabled()
	{
		return separatorsEnabled;
	}
}
