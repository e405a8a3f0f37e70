/*
 * Parses a field code, from a string or from a Field, into positional results and named switch
 * entries. It keeps results, entries and allItems, which holds both kinds in parse order. Parse
 * walks the reader's tokens: a switch token becomes pending, and the next argument is either that
 * switch's value or a plain result, depending on Build. Lookups by name search entries, and
 * single-value lookups take the last match. Each mutator calls BeginUpdate, edits through
 * FieldUpdater4, then Refresh, which reparses from the field so all three lists reflect the
 * document again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Properties;
using ZenbeMex.Rendering;
using ZenbeMex.XAttr;

internal sealed partial class FieldResultBuilder2 : IUrlBuilder, INameLookup {
	/// <summary>
	/// Set from the reader's current token text at the start of Parse, before any arguments are
	/// read.
	/// </summary>
	private string fieldCode;

	/// <summary>
	/// Written only by Reparse, so it stays 0 for an instance built from a code string.
	/// </summary>
	private int codePage;

	/// <summary>
	/// Set when switch combinations conflict; a non-null value is what HasError reports.
	/// </summary>
	private string errorText;

	[Link]
	private readonly Field field;

	[Link]
	private readonly IUrlBuilder urlBuilder;

	/// <summary>
	/// Expected positional result count for the field type; HasAllResults compares results.Count
	/// against it to steer the reader.
	/// </summary>
	private readonly int rank;

	private readonly bool isNotFormula;

	private readonly List<FieldResult5> results;

	private readonly List<StyleReference5> entries;

	/// <summary>
	/// Mixes entries and results in parse order; ReplaceEntry and ReplaceResult rely on the same
	/// objects also being in the typed lists.
	/// </summary>
	private readonly List<object> allItems;

	private int localeId;

	private int localeIdBi;

	private bool isBidi;

	/// <summary>
	/// Taken from the reader during Reparse; the locale and bidi setters do nothing while it is
	/// null.
	/// </summary>
	private Inline inline;

	private FieldResult5 codeResult;

	private readonly bool isFromField;

	/// <summary>
	/// Leaves field null. localeId is forced to 1024 after parsing, while code page, bidi values
	/// and inline keep their defaults.
	/// </summary>
	internal FieldResultBuilder2(string code, IUrlBuilder builder) {
		results = new List<FieldResult5>();
		entries = new List<StyleReference5>();
		allItems = new List<object>();
		urlBuilder = builder;
		rank = FieldTypes.GetRankByName(code);
		isNotFormula = FieldTypes.IsNotFormulaName(code);
		FieldCodeReader2 reader = new FieldCodeReader2(code, this);
		try {
			Parse(reader);
		}
		finally {
			((IDisposable)reader).Dispose();
		}
		localeId = 1024;
	}

	internal FieldResultBuilder2(Field source) {
		results = new List<FieldResult5>();
		entries = new List<StyleReference5>();
		allItems = new List<object>();
		field = source;
		// The field doubles as the switch classifier only if it implements IUrlBuilder; otherwise
		// Build treats unknown switches as None.
		urlBuilder = source as IUrlBuilder;
		rank = FieldTypes.GetRank(source.Type);
		isNotFormula = FieldTypes.IsNotFormula(source.Type);
		Reparse();
		isFromField = true;
	}

	/// <summary>
	/// Clears first because Parse only appends; refreshing without the clears would duplicate every
	/// item.
	/// </summary>
	private void Reparse() {
		results.Clear();
		entries.Clear();
		allItems.Clear();
		FieldCodeReader2 reader = new FieldCodeReader2(field, this);
		try {
			Parse(reader);
			localeId = reader.cfzo();
			SetCodePage(reader.cfzp());
			localeIdBi = reader.cfzq();
			isBidi = reader.cfzr();
			inline = reader.cfzs();
		}
		finally {
			((IDisposable)reader).Dispose();
		}
	}

	private void Parse(FieldCodeReader2 reader) {
		reader.cfyp(isNotFormula);
		SetFieldCode(reader.cfzl());
		codeResult = CreateResult(reader);
		string switchName = null;
		NodeRange switchRange = null;
		// The reader is told whether all expected results are in with no switch pending, and
		// whether this field type's argument list ends here.
		while (reader.cfyp(HasAllResults() && switchName == null, IsEndOfArguments(switchName))) {
			if (reader.cfzn()) {
				if (switchName != null) {
					// A special or heading switch needs an argument, so reaching the next switch
					// without one records an error.
					if (StyleReference5.IsSpecialOrHeading(switchName)) {
						SetErrorText(StringTable2.Lookup(-2076803808));
					}
					AddEntry(switchRange, switchName);
					switchName = null;
					switchRange = null;
				}
				// Only switches that Build classifies as other than None become pending;
				// unrecognised switch tokens are dropped.
				if (Build(reader.cfzl()) != ArgumentKind.None) {
					switchName = reader.cfzl();
					switchRange = reader.cfzf();
					if (StyleReference5.IsSpecialName(switchName)) {
						// A new special switch conflicts with an earlier special entry or, failing
						// that, a heading entry; the special check takes precedence.
						if (HasSpecialEntry()) {
							SetErrorText(StringTable2.Lookup(-2076803716));
						}
						else if (HasHeadingEntry()) {
							SetErrorText(StringTable2.Lookup(-2076803700));
						}
					}
				}
				continue;
			}
			// An argument is plain unless a pending switch takes one: after a flag-only switch,
			// "abc" stores the switch without a value and then "abc" as a result.
			bool isPlainResult = switchName == null || !(Build(switchName) == ArgumentKind.WithArgument);
			FieldResult5 result = CreateResult(reader);
			if (isPlainResult) {
				if (switchName != null) {
					AddEntry(switchRange, switchName);
					switchName = null;
					switchRange = null;
				}
				AddResult(result);
			}
			else {
				AddEntry(switchRange, switchName, result);
				switchName = null;
				switchRange = null;
			}
			if (field != null && field.fews()) {
				field.fewr().chie(result);
			}
		}
		// A switch left pending at the end of input is stored without a value.
		if (switchName != null) {
			AddEntry(switchRange, switchName);
		}
	}

	private FieldResult5 CreateResult(FieldCodeReader2 reader) {
		return new FieldResult5(field, reader.cfzl(), reader.cfzm(), reader.cfzf(), reader.cfzg(), reader.cfzt());
	}

	private bool HasHeadingEntry() {
		foreach (StyleReference5 entry in entries) {
			if (entry.IsHeading()) {
				return true;
			}
		}
		return false;
	}

	private bool HasSpecialEntry() {
		foreach (StyleReference5 entry in entries) {
			if (entry.IsSpecial()) {
				return true;
			}
		}
		return false;
	}

	private void AddEntry(NodeRange range, string name) {
		AddEntry(range, name, null);
	}

	private void AddEntry(NodeRange range, string name, FieldResult5 result) {
		StyleReference5 entry = new StyleReference5(range, name, result);
		entries.Add(entry);
		allItems.Add(entry);
	}

	private void AddResult(FieldResult5 result) {
		results.Add(result);
		allItems.Add(result);
	}

	/// <summary>
	/// itemIndex addresses allItems; the same object is found in entries by IndexOf and replaced in
	/// both lists so they stay aligned.
	/// </summary>
	private void ReplaceEntry(int itemIndex, StyleReference5 entry) {
		int index = entries.IndexOf((StyleReference5)allItems[itemIndex]);
		entries[index] = entry;
		allItems[itemIndex] = entry;
	}

	private void ReplaceResult(int itemIndex, FieldResult5 result) {
		int index = results.IndexOf((FieldResult5)allItems[itemIndex]);
		results[index] = result;
		allItems[itemIndex] = result;
	}

	public bool HasEntry(string name) {
		return FindLastEntry(name) != null;
	}

	/// <summary>
	/// Returns the value of the last matching entry, or null when no entry has the name.
	/// </summary>
	internal FieldResult5 FindResult(string name) {
		StyleReference5 entry = FindLastEntry(name);
		if (entry == null) {
			return null;
		}
		return entry.GetEffects();
	}

	/// <summary>
	/// Unlike FindResult, collects every matching entry that has a value, in parse order.
	/// </summary>
	internal IEnumerable<FieldResult5> FindResults(string name) {
		List<FieldResult5> found = new List<FieldResult5>();
		foreach (StyleReference5 entry in entries) {
			if (entry.NameEquals(name) && entry.HasEffects()) {
				found.Add(entry.GetEffects());
			}
		}
		return found;
	}

	internal NodeRange GetRangeByName(string name) {
		return GetRange(FindResult(name));
	}

	internal string GetText(string name) {
		return GetTextOrEmpty(name, false);
	}

	internal string GetTextOrEmpty(string name, bool orEmpty) {
		FieldResult5 result = FindResult(name);
		string text = ((result != null) ? result.ecdm() : null);
		if (text != null) {
			return text;
		}
		if (!orEmpty) {
			return null;
		}
		return string.Empty;
	}

	internal FieldValue2 GetValue(string name) {
		return GetValueOrDefault(name, orDefault: false);
	}

	private FieldValue2 GetValueOrDefault(string name, bool orDefault) {
		FieldResult5 result = FindResult(name);
		FieldValue2 value = ((result != null) ? result.ecdn() : null);
		if (value != null) {
			return value;
		}
		if (!orDefault) {
			return null;
		}
		return FieldValue2.exmj;
	}

	internal IList<string> GetTextValues(string name) {
		List<string> texts = new List<string>();
		foreach (FieldResult5 result in FindResults(name)) {
			string text = result.ecdm();
			if (text != null) {
				texts.Add(text);
			}
		}
		return texts;
	}

	internal OptionalInt GetRequiredCode(string name) {
		if (!HasEntry(name)) {
			throw new InvalidOperationException();
		}
		return NumberFormatter3.dxhd(GetText(name));
	}

	/// <summary>
	/// Returns -1.0 both for a missing switch and for unparsable text, so a real value of -1 cannot
	/// be told apart.
	/// </summary>
	internal double GetNumber(string name) {
		if (!HasEntry(name)) {
			return -1.0;
		}
		double number = NumberFormatter3.dxha(GetText(name));
		if (double.IsNaN(number)) {
			return -1.0;
		}
		return number;
	}

	internal bool IsValidIndex(int index) {
		if (index >= 0) {
			return index < results.Count;
		}
		return false;
	}

	internal FieldResult5 FindResultAt(int index) {
		if (!IsValidIndex(index)) {
			return null;
		}
		return results[index];
	}

	internal StyleReference5 FindEntryAt(int index) {
		if (index < 0 || index >= entries.Count) {
			return null;
		}
		return entries[index];
	}

	internal NodeRange GetRangeAt(int index) {
		return GetRange(FindResultAt(index));
	}

	/// <summary>
	/// With no result, returns a range around a new Run built from field.fewt(), which needs a
	/// Field-based instance.
	/// </summary>
	private NodeRange GetRange(FieldResult5 result) {
		if (result != null) {
			return result.ecdx();
		}
		Run run = new Run(field.fewt());
		return new NodeRange(run, true, run, false);
	}

	internal void UpdateCurrentResult(string text) {
		codeResult.ecdx().ExtractRun();
		FieldUpdater4.faxq(this, codeResult, text, false);
		Refresh();
	}

	/// <summary>
	/// isLast is true when index equals the type's rank. A null text on the final existing result
	/// removes it. A missing index is padded with nulls: with 2 results, index 4 sends [null, null,
	/// text].
	/// </summary>
	internal void SetResultAt(int index, string text) {
		BeginUpdate();
		bool isLast = FieldTypes.GetRank(field.Type) == index;
		FieldResult5 result = FindResultAt(index);
		if (result != null) {
			if (text == null && index == results.Count - 1) {
				FieldUpdater4.faxq(result);
			}
			else {
				FieldUpdater4.faxq(this, result, text, isLast);
			}
			Refresh();
		}
		else if (text != null) {
			string[] values = new string[index - results.Count + 1];
			values[values.Length - 1] = text;
			FieldUpdater4.faxq(this, values, isLast);
			Refresh();
		}
	}

	/// <summary>
	/// With addIfMissing, any existing match returns at once without changes, and a valueless
	/// switch is added only when none exists. Without it, every match is removed.
	/// </summary>
	internal void RemoveEntries(string name, bool addIfMissing) {
		BeginUpdate();
		bool removed = false;
		foreach (StyleReference5 entry in entries) {
			if (entry.NameEquals(name)) {
				if (addIfMissing) {
					return;
				}
				FieldUpdater4.faxq(entry);
				removed = true;
			}
		}
		if (removed) {
			Refresh();
		}
		else if (addIfMissing) {
			FieldUpdater4.faxq(this, name, null);
			Refresh();
		}
	}

	internal void SetIntValue(string name, int value) {
		SetValue(name, value.ToString());
	}

	internal void SetNumberValue(string name, double value) {
		SetValue(name, NumberFormatter3.dxgm(value));
	}

	internal void SetValue(string name, string text) {
		SetValueCore(name, text, -1);
	}

	internal void SetParsedInt(string name, string text) {
		int value = NumberFormatter3.dxhc(text);
		SetIntValue(name, value);
	}

	internal void SetParsedNumber(string name, string text) {
		double value = NumberFormatter3.ParseDouble(text);
		SetNumberValue(name, value);
	}

	internal void SetValueAt(string name, string text, int occurrence) {
		SetValueCore(name, text, occurrence);
	}

	/// <summary>
	/// occurrence -1 edits every match; otherwise it is a zero-based index among matches, so 1
	/// skips the first and stops after the second. A non-null text with no edit appends a new
	/// switch.
	/// </summary>
	private void SetValueCore(string name, string text, int occurrence) {
		BeginUpdate();
		bool hasOccurrence = occurrence != -1;
		bool changed = false;
		int count = 0;
		foreach (StyleReference5 entry in entries) {
			if (entry.NameEquals(name)) {
				if (hasOccurrence && occurrence != count) {
					count++;
					continue;
				}
				if (text != null) {
					FieldUpdater4.faxq(this, entry.GetEffects(), text, false);
				}
				else {
					FieldUpdater4.faxq(entry);
				}
				changed = true;
				if (hasOccurrence) {
					break;
				}
			}
		}
		if (changed) {
			Refresh();
		}
		else if (text != null) {
			FieldUpdater4.faxq(this, name, text);
			Refresh();
		}
	}

	public string GetTextAt(int index) {
		return GetTextAtOrNull(index, raw: true);
	}

	internal string GetTextAtOrNull(int index, bool raw) {
		return GetTextAtWithOptions(index, raw, false);
	}

	internal string GetTextAtWithOptions(int index, bool raw, bool orEmpty) {
		FieldResult5 result = FindResultAt(index);
		if (result == null) {
			if (!orEmpty) {
				return null;
			}
			return string.Empty;
		}
		return result.ecdm(raw);
	}

	/// <summary>
	/// Scans the whole list so the last duplicate wins; earlier ones are hidden from single-value
	/// lookups.
	/// </summary>
	private StyleReference5 FindLastEntry(string name) {
		StyleReference5 found = null;
		foreach (StyleReference5 entry in entries) {
			if (entry.NameEquals(name)) {
				found = entry;
			}
		}
		return found;
	}

	/// <summary>
	/// Special and heading names always take an argument; other names are lowercased before asking
	/// urlBuilder, and with no builder they count as None.
	/// </summary>
	public ArgumentKind Build(string name) {
		if (StyleReference5.IsSpecialOrHeading(name)) {
			return ArgumentKind.WithArgument;
		}
		if (urlBuilder == null) {
			return ArgumentKind.None;
		}
		return urlBuilder.Build(name.ToLower());
	}

	internal IList<FieldResult5> GetResults() {
		return results;
	}

	internal IList<StyleReference5> GetEntries() {
		return entries;
	}

	internal IList<object> GetAllItems() {
		return allItems;
	}

	internal string GetFieldCode() {
		return fieldCode;
	}

	private void SetFieldCode(string code) {
		fieldCode = code;
	}

	internal Field GetSourceField() {
		return field;
	}

	internal int GetLocaleId() {
		return localeId;
	}

	/// <summary>
	/// Updates both the cached value and the run's font together, and only when an inline run was
	/// found.
	/// </summary>
	internal void SetLocaleId(int value) {
		if (inline != null) {
			localeId = value;
			inline.Font.LocaleId = value;
		}
	}

	internal int GetCodePage() {
		return codePage;
	}

	private void SetCodePage(int value) {
		codePage = value;
	}

	internal int GetLocaleIdBi() {
		return localeIdBi;
	}

	internal void SetLocaleIdBi(int value) {
		if (inline != null) {
			localeIdBi = value;
			inline.Font.LocaleIdBi = value;
		}
	}

	internal bool GetIsBidi() {
		return isBidi;
	}

	internal void SetIsBidi(bool value) {
		if (inline != null) {
			isBidi = value;
			inline.Font.Bidi = value;
		}
	}

	private bool HasAllResults() {
		return results.Count == rank;
	}

	/// <summary>
	/// Derives the field type from the stored code on every call; with a pending switch it checks
	/// for a named TOA entry instead.
	/// </summary>
	private bool IsEndOfArguments(string switchName) {
		FieldType type = FieldTypes.ParseFieldType(GetFieldCode());
		if (switchName == null) {
			return FieldTypes.IsIndexOrTocEntryAtZero(type, results.Count);
		}
		return FieldTypes.IsTOAEntryNamed(type, switchName);
	}

	internal string GetErrorText() {
		return errorText;
	}

	private void SetErrorText(string text) {
		errorText = text;
	}

	internal bool HasError() {
		return GetErrorText() != null;
	}

	/// <summary>
	/// Runs the nested updater before any edit so later changes start from updated fields.
	/// </summary>
	private void BeginUpdate() {
		UpdateFields();
	}

	private void Refresh() {
		Reparse();
		FixReferenceSwitch();
	}

	/// <summary>
	/// For REF or PAGEREF fields with a given switch: if the last entry is a particular switch
	/// whose value ends at the field separator, a further FieldUpdater4 pass runs.
	/// </summary>
	private void FixReferenceSwitch() {
		if (!IsReferenceWithSwitch()) {
			return;
		}
		StyleReference5 entry = entries[entries.Count - 1];
		if (!entry.NameEquals(StringTable2.Lookup(-2076803633)) || !entry.HasEffects()) {
			return;
		}
		FieldChar separator = field.fewl();
		if (!ReferenceEquals(entry.GetEffects().ecdx().EndPoint().dczu(), separator)) {
			return;
		}
		FieldUpdater4.faxq(this);
	}

	private bool IsReferenceWithSwitch() {
		if (field == null) {
			return false;
		}
		if (field.Type != FieldType.FieldRef && field.Type != FieldType.FieldPageRef) {
			return false;
		}
		if (entries.Count == 0) {
			return false;
		}
		return HasEntry(StringTable2.Lookup(-2076804278));
	}

	internal void UpdateFields() {
		ResultUpdater updater = new ResultUpdater(this);
		updater.doks();
	}

	private sealed partial class ResultUpdater {
		/// <summary>
		/// The builder whose fields doks processes; each UpdateFields call creates a fresh updater.
		/// </summary>
		private readonly FieldResultBuilder2 owner;

		internal ResultUpdater(FieldResultBuilder2 owner) {
			this.owner = owner;
		}

		internal sealed partial class StateGrid {
			private StateFlags flags;

			/// <summary>
			/// Allocated with the requested length; the slots are not filled by this constructor.
			/// </summary>
			private readonly StateCell[] cells;

			internal StateGrid(int count) {
				cells = new StateCell[count];
				dokx(StateFlags.Empty);
			}
		}

		/// <summary>
		/// Immutable pair of flags; Empty is a shared instance with both false, so it can be reused
		/// freely.
		/// </summary>
		internal sealed class StateFlags {
			private readonly bool primary;

			private readonly bool secondary;

			internal StateFlags(bool primary, bool secondary) {
				this.primary = primary;
				this.secondary = secondary;
			}

			internal static readonly StateFlags Empty = new StateFlags(false, false);
		}

		internal sealed partial class StateCell {
			private StateFlags firstState;

			private StateFlags secondState;

			private StateFlags thirdState;

			/// <summary>
			/// All three states start as the shared Empty flags.
			/// </summary>
			internal StateCell() {
				dolk(StateFlags.Empty);
				dolj(StateFlags.Empty);
				doli(StateFlags.Empty);
			}
		}
	}
}
