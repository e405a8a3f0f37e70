/*
 * Splits a field's code into positional arguments (mItems) and switches (mEntries), with
 * mAllEntries holding the same objects in source order, and rewrites the field by editing that
 * code. One constructor scans a bare code string against a caller's lookup; the other scans a
 * Field and also captures its locale, bidi flag, nesting level and run. Most edits call
 * PrepareForChange, which evaluates, then a FieldCodeWriter method, then Refresh. Refresh rescans
 * the field into the same list objects and may normalise a trailing switch.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.XAttr;

internal sealed partial class FieldEvaluator : IKeyLookup2, IFieldArguments
{
    private string mFieldCode;
    private int mNestingLevel;
    private string mErrorMessage;
    [NonOwningReference]
    private readonly Field mField;
    [NonOwningReference]
    private readonly IKeyLookup2 mLookup;
    private readonly int mMaxOptionCount;
    private readonly bool mNoRecurse;
    /// <summary>
    /// Set to 1024 by the string constructor after scanning, and to the scanner's value on each
    /// rescan of a Field.
    /// </summary>
    private int mLocaleId;
    private int mLocaleIdBi;
    private bool mBidi;
    /// <summary>
    /// Run whose font receives locale and bidi changes; only a Field rescan sets it, so it stays
    /// null for an evaluator built from a code string.
    /// </summary>
    private Inline mInline;
    private FieldMarker mFieldTypeMarker;
    private readonly bool mSwitchesMergedIntoField;
    private readonly List<FieldMarker> mItems = new List<FieldMarker>();
    private readonly List<FieldSwitch> mEntries = new List<FieldSwitch>();
    /// <summary>
    /// The three lists are readonly and cleared in place on each rescan, so lists handed out by
    /// GetItems, GetEntries and GetAllEntries follow the current scan.
    /// </summary>
    private readonly List<object> mAllEntries = new List<object>();

    internal FieldEvaluator(string fieldCode, IKeyLookup2 lookup)
    {
        mLookup = lookup;
        mMaxOptionCount = FieldUtil.GetMaxArgumentCount(fieldCode);
        mNoRecurse = FieldUtil.IsNoRecurse(fieldCode);
        using (FieldScanner scanner = new FieldScanner(fieldCode, this))
        {
            DoFieldScanner(scanner);
        }

        mLocaleId = 1024;
    }

    internal FieldEvaluator(Field field)
    {
        mField = field;
        // The as-cast leaves the lookup null when the field does not implement IKeyLookup2, and
        // FindEntry then reports None for every switch that needs no argument.
        mLookup = field as IKeyLookup2;
        mMaxOptionCount = FieldUtil.GetMaxArgumentCount(field.Type);
        mNoRecurse = FieldUtil.IsNoRecurse(field.Type);
        RefreshResults();
        mSwitchesMergedIntoField = true;
    }

    private void RefreshResults()
    {
        mItems.Clear();
        mEntries.Clear();
        mAllEntries.Clear();
        using (FieldScanner scanner = new FieldScanner(mField, this))
        {
            DoFieldScanner(scanner);
            mLocaleId = scanner.GetLocaleId();
            SetNestingLevel(scanner.GetNestingLevel());
            mLocaleIdBi = scanner.GetLocaleIdBi();
            mBidi = scanner.GetBidi();
            mInline = scanner.GetFieldRun();
        }
    }

    /// <summary>
    /// Walks the tokens once and holds at most one pending switch in varName until the next token
    /// decides whether that token is its argument. Example with a switch \s that takes one: after
    /// the type token, the tokens a, \s, b, c give items [a, c], entries [\s = b] and mAllEntries
    /// [a, \s, c].
    /// </summary>
    private void DoFieldScanner(FieldScanner scanner)
    {
        scanner.Start(mNoRecurse);
        // The first token is the field type; it becomes mFieldCode, its marker becomes
        // mFieldTypeMarker, and it never enters mItems.
        SetFieldCode(scanner.GetToken());
        mFieldTypeMarker = CreateMarker(scanner);
        string varName = null;
        BarcodeResult varRange = null;
        // The first flag is true when the argument list is full and no switch waits for a value;
        // the second says whether a switch may appear now, judged by name when one is pending.
        while (scanner.MoveNext(IsArgumentListFull() && varName == null, IsSwitchAllowed(varName)))
        {
            if (scanner.IsSwitch())
            {
                // A new switch ends the pending one, which is stored without a value; an error is
                // noted if that switch required an argument.
                if (varName != null)
                {
                    if (FieldSwitch.RequiresArgument(varName))
                        SetErrorMessage(StringTable.Get(1247239296));

                    AddEntry(varRange, varName);
                    varName = null;
                    varRange = null;
                }

                // Switches the lookup does not recognise are dropped: they are neither stored nor
                // made pending.
                if (FindEntry(scanner.GetToken()) != FieldKind2.None)
                {
                    varName = scanner.GetToken();
                    varRange = scanner.GetTokenRange();

                    // Only switches already stored in mEntries are checked, and a later
                    // SetErrorMessage call replaces an earlier message.
                    if (FieldSwitch.IsExclusive(varName))
                    {
                        if (HasPrimaryExclusiveEntry())
                            SetErrorMessage(StringTable.Get(1247239260));
                        else if (HasSecondaryExclusiveEntry())
                            SetErrorMessage(StringTable.Get(1247239212));
                    }
                }
            }
            else
            {
                // The token goes to the pending switch only when FindEntry reports WithArgument
                // for it; any other kind flushes the switch without a value and makes the token a
                // positional argument.
                bool commonProcessing = varName == null || FindEntry(varName) != FieldKind2.WithArgument;
                FieldMarker varResult = CreateMarker(scanner);

                if (commonProcessing)
                {
                    if (varName != null)
                    {
                        AddEntry(varRange, varName);
                        varName = null;
                        varRange = null;
                    }

                    AddItem(varResult);
                }
                else
                {
                    AddEntry(varRange, varName, varResult);
                    varName = null;
                    varRange = null;
                }

                // Every non-switch marker, whether argument or switch value, is also passed to the
                // field's marker collector when it has one.
                if (mField != null && mField.HasMarkerCollector())
                    mField.GetMarkerCollector().Add(varResult);
            }
        }

        // A switch still pending when the tokens run out is stored without a value.
        if (varName != null)
            AddEntry(varRange, varName);
    }

    private FieldMarker CreateMarker(FieldScanner scanner)
    {
        return new FieldMarker(mField, scanner.GetToken(), scanner.GetRawText(), scanner.GetTokenRange(), scanner.GetValueRange(), scanner.IsQuoted());
    }

    private bool HasSecondaryExclusiveEntry()
    {
        foreach (FieldSwitch entry in mEntries)
        {
            if (entry.IsSecondaryExclusive())
                return true;
        }
        return false;
    }

    private bool HasPrimaryExclusiveEntry()
    {
        foreach (FieldSwitch entry in mEntries)
        {
            if (entry.IsPrimaryExclusive())
                return true;
        }
        return false;
    }

    private void AddEntry(BarcodeResult range, string switchName)
    {
        AddEntry(range, switchName, null);
    }

    private void AddEntry(BarcodeResult range, string switchName, FieldMarker value)
    {
        FieldSwitch entry = new FieldSwitch(range, switchName, value);
        mEntries.Add(entry);
        mAllEntries.Add(entry);
    }

    private void AddItem(FieldMarker item)
    {
        mItems.Add(item);
        mAllEntries.Add(item);
    }

    /// <summary>
    /// The index is into mAllEntries; the same object is then found in mEntries by IndexOf, so both
    /// lists get the replacement. The cast throws if that position holds an argument rather than a
    /// switch.
    /// </summary>
    private void ReplaceEntry(int index, FieldSwitch entry)
    {
        int position = mEntries.IndexOf((FieldSwitch)mAllEntries[index]);
        mEntries[position] = entry;
        mAllEntries[index] = entry;
    }

    private void ReplaceItem(int index, FieldMarker item)
    {
        int position = mItems.IndexOf((FieldMarker)mAllEntries[index]);
        mItems[position] = item;
        mAllEntries[index] = item;
    }

    public bool HasEntry(string name)
    {
        return FindLastEntry(name) != null;
    }

    /// <summary>
    /// Uses the last switch of that name, so with two occurrences the later one wins; returns null
    /// when no such switch exists.
    /// </summary>
    internal FieldMarker FindItem(string name)
    {
        FieldSwitch entry = FindLastEntry(name);
        if (entry == null)
            return null;
        return entry.GetValue();
    }

    /// <summary>
    /// Unlike FindItem, collects every same-named switch that has a value, in source order.
    /// </summary>
    internal IEnumerable<FieldMarker> GetItemsNamed(string name)
    {
        List<FieldMarker> results = new List<FieldMarker>();
        foreach (FieldSwitch entry in mEntries)
        {
            if (entry.IsNamed(name) && entry.HasValue())
                results.Add(entry.GetValue());
        }
        return results;
    }

    internal BarcodeResult GetNodeRange(string name)
    {
        return CreateNodeRange(FindItem(name));
    }

    internal string GetStringValue(string name)
    {
        return GetStringOrDefault(name, false);
    }

    /// <summary>
    /// Returns null when the switch is absent or its text is null, unless isEmptyDefaultDesired
    /// asks for string.Empty instead.
    /// </summary>
    internal string GetStringOrDefault(string name, bool isEmptyDefaultDesired)
    {
        FieldMarker option = FindItem(name);
        string result = option != null ? option.GetText() : null;
        if (result != null)
            return result;
        if (!isEmptyDefaultDesired)
            return null;
        return string.Empty;
    }

    internal RunList GetValueObject(string name)
    {
        return GetValueObject(name, false);
    }

    private RunList GetValueObject(string name, bool isEmptyDefaultDesired)
    {
        FieldMarker option = FindItem(name);
        RunList runs = option != null ? option.GetRuns() : null;
        if (runs != null)
            return runs;
        if (!isEmptyDefaultDesired)
            return null;
        return RunList.Empty;
    }

    internal IList<string> GetStringValues(string name)
    {
        List<string> results = new List<string>();
        foreach (FieldMarker option in GetItemsNamed(name))
        {
            string result = option.GetText();
            if (result != null)
                results.Add(result);
        }
        return results;
    }

    /// <summary>
    /// Throws InvalidOperationException when the switch is absent; otherwise parsing is left to
    /// DateFormatter2.ParseDate.
    /// </summary>
    internal DateValue GetRequiredValue(string name)
    {
        if (!HasEntry(name))
            throw new System.InvalidOperationException();
        return DateFormatter2.ParseDate(GetStringValue(name));
    }

    /// <summary>
    /// Returns -1 both when the switch is absent and when its text parses to NaN, so a real -1
    /// cannot be told apart from those cases.
    /// </summary>
    internal double GetDoubleValue(string name)
    {
        if (!HasEntry(name))
            return -1d;
        double number = DateFormatter2.ParseNumber(GetStringValue(name));
        if (double.IsNaN(number))
            return -1d;
        return number;
    }

    internal bool IsValidIndex(int index)
    {
        return index >= 0 && index < mItems.Count;
    }

    internal FieldMarker GetItemAt(int index)
    {
        if (!IsValidIndex(index))
            return null;
        return mItems[index];
    }

    internal FieldSwitch GetEntryAt(int index)
    {
        if (index < 0 || index >= mEntries.Count)
            return null;
        return mEntries[index];
    }

    internal BarcodeResult GetNodeRangeAt(int index)
    {
        return CreateNodeRange(GetItemAt(index));
    }

    /// <summary>
    /// Without a marker, creates a new Run in the field's document and returns a range over it;
    /// this dereferences mField, so it needs an evaluator built from a Field.
    /// </summary>
    private BarcodeResult CreateNodeRange(FieldMarker marker)
    {
        if (marker != null)
            return marker.GetRange();

        Run node = new Run(mField.GetDocument());
        return new BarcodeResult(node, true, node, false);
    }

    /// <summary>
    /// Clears the type marker's range before writing, so the new text takes the place of that
    /// token; unlike the other edits, this one does not call PrepareForChange.
    /// </summary>
    internal void SetResultText(string textToAdd)
    {
        mFieldTypeMarker.GetRange().RemoveContent();
        FieldCodeWriter.SetText(this, mFieldTypeMarker, textToAdd, false);
        Refresh();
    }

    internal void SetItemValue(int index, string textToAdd)
    {
        PrepareForChange();
        // True only when index equals the argument limit from FieldUtil; the flag is passed
        // through to FieldCodeWriter.
        bool isLastArgument = FieldUtil.GetMaxArgumentCount(mField.Type) == index;
        FieldMarker opt = GetItemAt(index);
        if (opt != null)
        {
            // A null value removes an argument only when it is the last one; for an earlier index
            // the null is handed to SetText instead.
            if (textToAdd == null && index == mItems.Count - 1)
                FieldCodeWriter.Remove(opt);
            else
                FieldCodeWriter.SetText(this, opt, textToAdd, isLastArgument);
            Refresh();
            return;
        }

        // Past the end, pads with null arguments up to the index: with one argument and index 3
        // the array is [null, null, text], so three arguments are appended. A null value past the
        // end changes nothing.
        if (textToAdd != null)
        {
            string[] options = new string[index - mItems.Count + 1];
            options[options.Length - 1] = textToAdd;
            FieldCodeWriter.AppendArguments(this, options, isLastArgument);
            Refresh();
        }
    }

    /// <summary>
    /// Makes a switch present or absent. With keep, it returns at the first same-named switch
    /// without any change, or appends a switch with no value when none exists. Without keep, it
    /// removes every same-named switch. Refresh runs only when something was written.
    /// </summary>
    internal void RemoveEntries(string name, bool keep)
    {
        PrepareForChange();
        bool changed = false;
        foreach (FieldSwitch entry in mEntries)
        {
            if (entry.IsNamed(name))
            {
                if (keep)
                    return;

                FieldCodeWriter.Remove(entry);
                changed = true;
            }
        }

        if (changed)
        {
            Refresh();
            return;
        }

        if (keep)
        {
            FieldCodeWriter.AppendSwitch(this, name, null);
            Refresh();
        }
    }

    internal void SetIntValue(string name, int value)
    {
        SetStringValue(name, value.ToString());
    }

    internal void SetDoubleValue(string name, double value)
    {
        SetStringValue(name, DateFormatter2.FormatNumber(value));
    }

    internal void SetStringValue(string name, string value)
    {
        SetStringValueCore(name, value, -1);
    }

    internal void SetIntFromString(string name, string value)
    {
        int num = DateFormatter2.ParseInteger(value);
        SetIntValue(name, num);
    }

    internal void SetDoubleFromString(string name, string value)
    {
        double num = DateFormatter2.ParseDouble(value);
        SetDoubleValue(name, num);
    }

    internal void SetStringValueAt(string name, string value, int index)
    {
        SetStringValueCore(name, value, index);
    }

    /// <summary>
    /// An index of -1 targets every switch of that name; otherwise it targets the index-th
    /// occurrence, counting from zero among same-named switches only. A null value removes the
    /// target. When nothing matched, a non-null value is appended through AppendSwitch as a new
    /// switch, even if an index was given.
    /// </summary>
    private void SetStringValueCore(string name, string value, int index)
    {
        PrepareForChange();
        int varIndex;
        bool hasIndex = index != -1;
        bool changed = false;
        varIndex = 0;

        foreach (FieldSwitch varOption in mEntries)
        {
            if (varOption.IsNamed(name))
            {
                // Example: with three switches named s and index 1, the first is skipped and
                // varIndex becomes 1, the second is edited, and the loop breaks.
                if (hasIndex && index != varIndex)
                {
                    varIndex++;
                }
                else
                {
                    if (value != null)
                        FieldCodeWriter.SetText(this, varOption.GetValue(), value, false);
                    else
                        FieldCodeWriter.Remove(varOption);

                    changed = true;
                    if (hasIndex)
                        break;
                }
            }
        }

        if (changed)
        {
            Refresh();
            return;
        }

        if (value != null)
        {
            FieldCodeWriter.AppendSwitch(this, name, value);
            Refresh();
        }
    }

    public string GetStringAt(int index)
    {
        return GetStringAtOrDefault(index, true);
    }

    internal string GetStringAtOrDefault(int index, bool escape)
    {
        return ReadStringAt(index, escape, false);
    }

    /// <summary>
    /// With isNullDefaultDesired true a missing argument yields string.Empty; with false it yields
    /// null.
    /// </summary>
    internal string ReadStringAt(int index, bool escape, bool isNullDefaultDesired)
    {
        FieldMarker option = GetItemAt(index);
        if (option == null)
        {
            if (!isNullDefaultDesired)
                return null;
            return string.Empty;
        }

        return option.GetText(escape);
    }

    private FieldSwitch FindLastEntry(string name)
    {
        FieldSwitch selection = null;
        foreach (FieldSwitch entry in mEntries)
        {
            if (entry.IsNamed(name))
                selection = entry;
        }

        return selection;
    }

    /// <summary>
    /// Switches that require an argument are recognised before the lookup is consulted. The lookup
    /// receives the name lower-cased with the invariant culture.
    /// </summary>
    public FieldKind2 FindEntry(string name)
    {
        if (FieldSwitch.RequiresArgument(name))
            return FieldKind2.WithArgument;

        if (mLookup == null)
            return FieldKind2.None;

        return mLookup.FindEntry(name.ToLowerInvariant());
    }

    internal IList<FieldMarker> GetItems()
    {
        return mItems;
    }

    internal IList<FieldSwitch> GetEntries()
    {
        return mEntries;
    }

    internal IList<object> GetAllEntries()
    {
        return mAllEntries;
    }

    internal string GetFieldCode()
    {
        return mFieldCode;
    }

    private void SetFieldCode(string fieldCode)
    {
        mFieldCode = fieldCode;
    }

    internal Field GetSourceField()
    {
        return mField;
    }

    internal int GetLocaleId()
    {
        return mLocaleId;
    }

    /// <summary>
    /// Does nothing while mInline is null, as on an evaluator built from a code string; otherwise
    /// it updates both the cached value and the run's font.
    /// </summary>
    internal void SetLocaleId(int value)
    {
        if (mInline == null)
            return;
        mLocaleId = value;
        mInline.Font.LocaleId = value;
    }

    internal int GetNestingLevel()
    {
        return mNestingLevel;
    }

    private void SetNestingLevel(int value)
    {
        mNestingLevel = value;
    }

    internal int GetLocaleIdBi()
    {
        return mLocaleIdBi;
    }

    internal void SetLocaleIdBi(int value)
    {
        if (mInline == null)
            return;
        mLocaleIdBi = value;
        mInline.Font.LocaleIdBi = value;
    }

    internal bool GetBidi()
    {
        return mBidi;
    }

    internal void SetBidi(bool value)
    {
        if (mInline == null)
            return;
        mBidi = value;
        mInline.Font.Bidi = value;
    }

    private bool IsArgumentListFull()
    {
        return mItems.Count == mMaxOptionCount;
    }

    private bool IsSwitchAllowed(string name)
    {
        FieldType fieldType = FieldUtil.GetFieldType(GetFieldCode());
        if (name == null)
            return FieldUtil.IsSwitchAllowed(fieldType, mItems.Count);

        return FieldUtil.IsSwitchAllowed(fieldType, name);
    }

    internal string GetErrorMessage()
    {
        return mErrorMessage;
    }

    private void SetErrorMessage(string description)
    {
        mErrorMessage = description;
    }

    internal bool HasError()
    {
        return GetErrorMessage() != null;
    }

    /// <summary>
    /// Evaluate runs here before FieldCodeWriter touches the code.
    /// </summary>
    private void PrepareForChange()
    {
        Evaluate();
    }

    private void Refresh()
    {
        RefreshResults();
        FixTrailingSwitch();
    }

    /// <summary>
    /// Normalises only when all of these hold: the field is a FieldRef or FieldPageRef carrying the
    /// checked switch, the last switch has the other checked name and a value, and that value's
    /// range ends right before the field's separator character, compared by reference.
    /// </summary>
    private void FixTrailingSwitch()
    {
        if (!HasTrailingSwitchCandidate())
            return;

        FieldSwitch lastEntry = mEntries[mEntries.Count - 1];
        if (!lastEntry.IsNamed(StringTable.Get(1247237103)))
            return;

        if (!lastEntry.HasValue())
            return;

        FieldChar fieldChar = mField.GetSeparatorChar();
        if ((object)lastEntry.GetValue().GetRange().GetEndNode().GetNextNode() != fieldChar)
            return;

        FieldCodeWriter.Normalize(this);
    }

    private bool HasTrailingSwitchCandidate()
    {
        if (mField == null)
            return false;

        if (mEntries.Count == 0)
            return false;

        switch (mField.Type)
        {
            case FieldType.FieldRef:
                return HasEntry(StringTable.Get(1247239786));
            case FieldType.FieldPageRef:
                return HasEntry(StringTable.Get(1247239786));
            default:
                return false;
        }
    }

    internal void Evaluate()
    {
        EvaluationContext context = new EvaluationContext(this);
        context.Execute();
    }

    private sealed partial class EvaluationContext
    {
        private readonly FieldEvaluator mEvaluator;

        internal EvaluationContext(FieldEvaluator evaluator)
        {
            mEvaluator = evaluator;
        }

        internal sealed partial class StateTable
        {
            private StateFlags mFlags;
            /// <summary>
            /// Allocated at the requested size; its slots start null until cells are stored in
            /// them.
            /// </summary>
            private readonly StateCell[] mCells;

            internal StateTable(int size)
            {
                mCells = new StateCell[size];
                SetFlags(StateFlags.Default);
            }
        }

        internal sealed class StateFlags
        {
            private readonly bool mFirst;
            private readonly bool mSecond;

            internal StateFlags(bool first, bool second)
            {
                mFirst = first;
                mSecond = second;
            }

            /// <summary>
            /// Shared immutable instance with both flags false, used as the starting value by
            /// StateTable and StateCell.
            /// </summary>
            internal static readonly StateFlags Default = new StateFlags(false, false);
        }

        internal sealed partial class StateCell
        {
            private StateFlags mFirstState;
            private StateFlags mSecondState;
            private StateFlags mThirdState;

            internal StateCell()
            {
                SetThirdState(StateFlags.Default);
                SetSecondState(StateFlags.Default);
                SetFirstState(StateFlags.Default);
            }
        }
    }
}
