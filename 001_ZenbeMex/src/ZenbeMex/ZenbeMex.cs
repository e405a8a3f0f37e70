/*
 * Builds display labels for footnote and endnote references, and adds a few small helpers:
 * unsigned index checks, a type registry that reports duplicates, a key with a changeable string
 * value, and a scorer that turns a stream of read codes into a vote capped at 100. A FootnoteItem
 * labels itself with its note's own mark unless the note is auto-numbered. In that case it takes a
 * number from the section's page setup and caches per-note indexes, each built by chaining to the
 * previous auto-numbered item. ResetNumbering clears those caches along the list so they are
 * rebuilt on next use. The registry throws on a duplicate type with a sorted listing of every
 * registered type.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.IO.Compression;
using System.Text;
using System.Resources;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Numerics;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web.Caching;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using Microsoft.CSharp;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using ZenbeMex.Markup;
using ZenbeMex.Fonts;
#pragma warning disable 1591, 659

namespace ZenbeMex
{
    internal sealed class FootnoteItem : NoteLayoutBase, ILabelPair
    {
        /// <summary>
        /// Section list node for this item, found lazily by Section() or set directly by SetSection
        /// and Clone.
        /// </summary>
        [XAttr.pelvilia]
        [XAttr.xzi]
        private ListInfo section;
        private readonly Notes.Footnote footnote;
        /// <summary>
        /// Cached running index over all notes; 0 also means not yet computed, so the first
        /// auto-numbered note repeats its search on every call.
        /// </summary>
        [XAttr.pelvilia]
        private int continuousIndex;
        /// <summary>
        /// Cached index counted only within this item's own section; 0 is treated as not computed,
        /// as with continuousIndex.
        /// </summary>
        [XAttr.pelvilia]
        private int sectionIndex;
        /// <summary>
        /// Created on first read of ILabelPair.Secondary and kept afterwards.
        /// </summary>
        private string linkTarget;
        internal FootnoteItem(Notes.Footnote d)
        : base(9217)
        {
            footnote = d;
        }
        internal Notes.Footnote GetFootnote()
        {
            return footnote;
        }
        internal override int ItemKind
        {
            get { return 1; }
        }
        /// <summary>
        /// Example: an auto footnote with no earlier auto footnotes gets number 1 from GetNumber,
        /// which NumberFormatter2.apgm renders in the section's footnote style.
        /// </summary>
        internal override string DisplayLabel
        {
            get
            {
                // An item with no parent has no section or page setup, so it has no label.
                if (GetParent() == null)
                    return string.Empty;

                if (!IsAutoNumbered())
                    return footnote.ReferenceMark ?? string.Empty;

                PageSetup3 setup = ((SectionLayout)GetParent().azxa()).dxra();
                // Endnotes pass false here, so GetNumber reads the endnote start number and rule
                // rather than the footnote ones.
                int number = GetNumber(StoryKind() == StoryType.Footnotes);
                NumberStyle style = StoryKind() == StoryType.Footnotes ? setup.GetFootnoteNumberStyle() : setup.GetEndnoteNumberStyle();

                return NumberFormatter2.apgm(number, style, true);
            }
        }
        internal override bool IsLabelEmpty
        {
            get { return string.IsNullOrEmpty(DisplayLabel); }
        }
        /// <summary>
        /// Only a Restart event clears anything. It walks forward from this item's section node
        /// through dqkr() and zeroes both cached indexes on each item, so GetNumber computes them
        /// again.
        /// </summary>
        internal override void ResetNumbering(NumberingEvent numberingEvent)
        {
            if (numberingEvent != NumberingEvent.Restart)
                return;

            for (ListInfo info = Section(); info != null; info = info.dqkr())
            {
                FootnoteItem item = (FootnoteItem)((ListNode)info).abub();
                item.continuousIndex = 0;
                item.sectionIndex = 0;
            }
        }
        [XAttr.xyy]
        private bool IsAutoNumbered()
        {
            return footnote.IsAuto;
        }
        internal override StoryType StoryKind()
        {
            return footnote.StoryType;
        }
        internal override CommentMarkerKind NumberingMode()
        {
            return CommentMarkerKind.Note;
        }
        /// <summary>
        /// The copy shares the same note and section node as this item; its numbering caches start
        /// at zero.
        /// </summary>
        internal override LayoutNode11 Clone()
        {
            LayoutNode11 clone = new FootnoteItem(footnote);
            clone.SetSection(Section());
            exxo(clone);

            return clone;
        }
        /// <summary>
        /// A null section is filled in from the parent chain only while a parent exists; without a
        /// parent this returns null.
        /// </summary>
        internal override ListInfo Section()
        {
            if (section == null && GetParent() != null)
                section = fasf().GetParent().azxa();

            return section;
        }
        internal override void SetSection(ListInfo d)
        {
            section = d;
        }
        string ILabelPair.Secondary
        {
            get
            {
                // The target is made only when GetMetrics().aspx() is true and is built from this
                // object's hash code; until then Secondary returns null.
                if (GetMetrics().aspx() && linkTarget == null)
                    linkTarget = string.Format(StringTable.cgza(1246947900), GetHashCode());
                return linkTarget;
            }
        }
        string ILabelPair.Primary
        {
            get { return null; }
        }
        public string Prefix()
        {
            return null;
        }
        /// <summary>
        /// Recurses through the chain of earlier auto-numbered items: the first one found gets 0,
        /// the next 1, and so on. Mode 21639 lets the search cross section boundaries.
        /// </summary>
        [XAttr.xyy]
        private int GetContinuousIndex()
        {
            if (continuousIndex == 0)
            {
                FootnoteItem previous = FindPreviousAuto(21639);
                continuousIndex = (previous == null) ? 0 : (previous.GetContinuousIndex() + 1);
            }
            return continuousIndex;
        }
        /// <summary>
        /// Same chaining as GetContinuousIndex, but mode 21857 stops the backward search at the
        /// first item from another section, so numbering starts again at 0 in each section.
        /// </summary>
        [XAttr.xyy]
        private int GetSectionIndex()
        {
            if (sectionIndex == 0)
            {
                FootnoteItem previous = FindPreviousAuto(21857);
                sectionIndex = (previous == null) ? 0 : (previous.GetSectionIndex() + 1);
            }
            return sectionIndex;
        }
        /// <summary>
        /// Walks columns backward from the one holding this item, skipping those where bydd() is
        /// true. It counts auto-numbered entries found by repeated FindInStory calls.
        /// </summary>
        private int CountAutoOnPage()
        {
            int count = 0;
            LayoutEntity current = this;
            for (ColumnNode column = (ColumnNode)FindAncestor(DocumentPartKinds.Column); column != null; column = (ColumnNode)column.PreviousEntity())
            {
                if (column.bydd())
                    continue;

                // After the first column, current is null when the inner loop ends, so each
                // earlier column is searched from column.bydc().
                if (current == null)
                    current = column.bydc();

                while (current != null)
                {
                    current = StoryCursor.FindInStory(current, false, StoryKind(), null);
                    if (current != null && ((FootnoteItem)current).IsAutoNumbered())
                        count++;
                }
            }
            return count;
        }
        /// <summary>
        /// Only a start number of exactly 1 lets the numbering rule apply; any other start falls
        /// through to continuous numbering. Example: start 5, with two earlier auto notes, gives
        /// index 2 and number 7 whatever the rule.
        /// </summary>
        private int GetNumber(bool isFootnote)
        {
            PageSetup3 setup = ((SectionLayout)GetParent().azxa()).dxra();
            int startNumber;
            if (isFootnote)
                startNumber = setup.GetFootnoteStartNumber();
            else
                startNumber = setup.GetEndnoteStartNumber();
            if (startNumber == 1)
            {
                Notes.FootnoteNumberingRule rule = isFootnote ? setup.GetFootnoteNumberingRule() : setup.GetEndnoteNumberingRule();
                switch (rule)
                {
                    case Notes.FootnoteNumberingRule.Continuous:
                        return GetContinuousIndex() + startNumber;

                    // Page-based restarts are only allowed for footnotes; endnotes with this rule
                    // throw.
                    case Notes.FootnoteNumberingRule.RestartPage:
                        if (isFootnote == false)
                            throw new InvalidOperationException(StringTable.cgza(1246947857));

                        return CountAutoOnPage() + startNumber;

                    case Notes.FootnoteNumberingRule.RestartSection:
                        return GetSectionIndex() + startNumber;
                }
            }
            // Reached when the start number is not 1, or when the rule matches none of the three
            // cases above.
            return GetContinuousIndex() + startNumber;
        }
        /// <summary>
        /// Mode 21788 searches backward through columns for the nearest auto-numbered entry. Every
        /// other mode walks back through the section list using dqks(). Mode 21639 lets that walk
        /// pass section boundaries; any other mode stops at the first item whose parent's azxa()
        /// differs.
        /// </summary>
        private FootnoteItem FindPreviousAuto(int mode)
        {
            if (mode == 21788)
            {
                LayoutEntity current = this;
                for (ColumnNode column = (ColumnNode)FindAncestor(DocumentPartKinds.Column); column != null; column = (ColumnNode)column.PreviousEntity())
                {
                    if (column.bydd())
                        continue;

                    if (current == null)
                        current = column.bydc();

                    while (current != null)
                    {
                        current = StoryCursor.FindInStory(current, false, StoryKind(), null);
                        if (current == null)
                            break;

                        FootnoteItem item = (FootnoteItem)current;
                        if (item.IsAutoNumbered())
                            return item;
                    }
                }
            }
            else
            {
                ListInfo sectionList = (mode == 21639) ? null : GetParent().azxa();

                for (ListInfo info = Section().dqks(); info != null; info = info.dqks())
                {
                    FootnoteItem item = (FootnoteItem)((ListNode)info).abub();
                    // A node with no item also ends the search, as does leaving the section when
                    // sectionList is set.
                    if (item == null || (sectionList != null && item.GetParent().azxa() != sectionList))
                        break;

                    if (item.IsAutoNumbered())
                        return item;
                }
            }

            return null;
        }
    }

}
namespace ZenbeMex
{
    internal static class IndexChecks
    {
        /// <summary>
        /// The uint cast also rejects negative indexes: -1 becomes 4294967295, which is never less
        /// than a length. Example: index 3 on length 3 is false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsIndexValid<T>(ReadOnlyBuffer<T> buffer, int index)
        {
            return (uint)index < (uint)buffer.GetLength();
        }
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsListIndexValid<T>(ArraySlice<T> slice, int index)
        {
            return (uint)index < (uint)slice.GetLength();
        }
        /// <summary>
        /// Checks that start and count lie within length. Example on the 32-bit path: length 10,
        /// start 4, count 7 gives 6 &lt; 7, so false.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static bool IsRangeValid(int length, int start, int count)
        {
            if (IntPtr.Size == sizeof(int))
            {
                // On 32-bit platforms, 'UInt32' is used to work with IL 'unsigned int'.
                // This improves naturalness of code generation. On 64-bit platforms, the
                // only available type is 'UInt64', and casting 'Int32' values to 'ulong'
                // loses many code generation optimizations.
                if ((uint)length < (uint)start)
                    return false;

                if ((uint)(length - start) < (uint)count)
                    return false;
            }
            else
            {
                // The sum is taken in 64 bits, so start and count both int.MaxValue cannot wrap
                // around. Negative inputs become large unsigned values and fail.
                if ((uint)length < (ulong)(uint)start + (ulong)(uint)count)
                    return false;
            }

            return true;
        }
    }

}
namespace ZenbeMex
{
    internal sealed partial class TypeRegistry
    {
        /// <summary>
        /// Maps each registered type to its insertion order and an implementation type.
        /// </summary>
        private readonly Dictionary<Type, RegistryEntry> entries;
        public TypeRegistry()
        {
            entries = new Dictionary<Type, RegistryEntry>();
        }
        public void EnsureNotRegistered(Type t)
        {
            if (entries.ContainsKey(t))
                throw new InvalidOperationException(BuildDuplicateMessage(t));
        }
        public void Unregister(Type t)
        {
            entries.Remove(t);
        }
        /// <summary>
        /// Overwrites any existing entry. The order is the count at call time, so after Unregister
        /// two entries can share an order value.
        /// </summary>
        public void Register(Type p, Type c)
        {
            entries[p] = new RegistryEntry(entries.Count, c);
        }
        private string BuildDuplicateMessage(Type t)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(ErrorMessages2.bqas(ErrorMessages2.bqaw(), TypeNameFormatter2.FormatType(t, true, false, true, '+')));
            builder.AppendLine();
            AppendRegisteredTypes(builder, t);

            return builder.ToString();
        }
        /// <summary>
        /// Sorts a copy of the entries, so the dictionary itself is untouched. The comparison
        /// delegate is built once from the singleton's esio and cached in a static field.
        /// </summary>
        private void AppendRegisteredTypes(StringBuilder builder, Type t)
        {
            var items = new List<KeyValuePair<Type, RegistryEntry>>(entries);
            items.Sort(SortComparerHolder.cachedComparison ?? (SortComparerHolder.cachedComparison = new Comparison<KeyValuePair<Type, RegistryEntry>>(SortComparerHolder.Instance.esio)));

            foreach (var pair in items)
            {
                Type p = pair.Key, c = pair.Value.esis();
                // A type shown with no distinct partner is written alone. Otherwise both names go
                // into the formatted pair.
                if (c == null || p == c)
                    builder.Append(TypeNameFormatter2.FormatType(p, true, false, true, '+'));
                else
                    builder.AppendFormat(StringTable.cgza(1246956026), TypeNameFormatter2.FormatType(p, true, false, true, '+'), TypeNameFormatter2.FormatType(c, true, false, true, '+'));
                builder.Append(StringTable.cgza(1247511104));
            }
            // The rejected type is appended last, after all registered ones.
            builder.Append(TypeNameFormatter2.FormatType(t, true, false, true, '+'));
        }
        [Serializable]
        private sealed partial class SortComparerHolder
        {
            public static Comparison<KeyValuePair<Type, RegistryEntry>> cachedComparison;
            public static readonly SortComparerHolder Instance = new SortComparerHolder();
        }
        private readonly partial struct RegistryEntry
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly int order;
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private readonly Type implementationType;
            public RegistryEntry(int o, Type c)
            {
                order = o;
                implementationType = c;
            }
        }
    }
    }
namespace ZenbeMex
{
    internal sealed class NamedValue2
    {
        private readonly string key;
        private string value;
        /// <summary>
        /// The value goes through SetValue, so construction and later updates share one path.
        /// </summary>
        internal NamedValue2(string w, string c)
        {
            key = w;
            SetValue(c);
        }
        internal string GetKey()
        {
            return key;
        }
        internal string GetValue()
        {
            return value;
        }
        internal void SetValue(string c)
        {
            value = c;
        }
    }
}
namespace ZenbeMex
{
    internal abstract partial class SequenceScorer : ValueSource
    {
        internal abstract bool TryReadNext(SequenceScorer.ScanState expandGlyphsCommand, CodeInput eVdRulesTable);
        ///<summary>
        /// Calculates EVD vote for given glyphs array and rules table
        ///</summary>
        ///<param name="eVdGlyphsArray">array of glyphs</param>
        ///<param name="eVdRulesTable">manual rules collection</param>
        ///<returns>EVD vote</returns>
        internal int ComputeScore(CodeInput eVdRulesTable, int[] eVdGlyphsArray)
        {
            int vote = 0;
            int glyphCount = 0;
            int wordsUncommon = 0;
            int bigramsMisfit = 0;
            int uncommonLatin = 0;
            int totalWordCount = 0;

            SequenceScorer.ScanState eVdExpandedGlyph = new SequenceScorer.ScanState();
            // The shared state is reset once, then TryReadNext refills it on each loop until it
            // returns false.
            eVdExpandedGlyph.esjd();

            while (TryReadNext(eVdExpandedGlyph, eVdRulesTable))
            {
                totalWordCount++;
                if (eVdExpandedGlyph.isSpecial)
                {
                    wordsUncommon++;
                    continue;
                }
                // The mask makes the code non-negative when read as unsigned, so negative ints are
                // not treated as 255 or less.
                long code = eVdExpandedGlyph.code & 0xffffffff;
                if (code <= 255)
                {
                    uncommonLatin++;
                    continue;
                }
                glyphCount++;

                // A craj result of zero or more is treated as the code being found in the glyph
                // array.
                if (eVdGlyphsArray != null && ArrayHelper.craj(eVdGlyphsArray, 0, eVdGlyphsArray.Length, (int)code) >= 0)
                    bigramsMisfit++;
            }

            // Small samples with no special items: under 10 items and no other codes score 0;
            // otherwise the score is 10 plus the matches. Example: 8 codes with 3 matches give 13.
            if (glyphCount <= 10 && wordsUncommon == 0)
            {
                if (glyphCount == 0 && totalWordCount < 10)
                    vote = 0;
                else
                    vote = 10 + bigramsMisfit;
                return vote;
            }

            // The division is never by zero here. Reaching it needs more than 10 other codes or at
            // least one special item, so the total is at least 1. Above 3% special items scores 0.
            if ((double)wordsUncommon / (double)totalWordCount > 0.03)
            {
                vote = 0;
                return vote;
            }

            if (eVdGlyphsArray == null)
            {
                // for the case then RulesTable bigrams wasn't loaded
                vote = 30 + glyphCount - 20 * wordsUncommon;
                // Limitation to 100
                if (vote > 100)
                    vote = 100;
            }
            else
            {
                // Example: 40 other codes give ln(10) ≈ 2.303 and k ≈ 39.1. 9 matches then give
                // ln(10)·k + 10 = 100; 0 matches give 10.
                double l = Math.Log(glyphCount / 4f);
                double k = 90.0 / l;
                vote = (int)(Math.Log(bigramsMisfit + 1) * k + 10);
                vote = Math.Min(vote, 100);
            }

            return vote;
        }
        internal sealed partial class ScanState
        {
            internal int code;
            internal int secondaryValue;
            internal int stepCount;
            internal bool isSpecial;
            internal bool isFinal;
        }
    }
}
