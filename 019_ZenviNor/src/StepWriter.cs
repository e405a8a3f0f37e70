/*
 * Writes a STEP exchange text for an StpImage. The header section comes first, then a data section
 * where each item is written as an id, an equals sign, its parameter tokens and a semicolon. Ids
 * are given out on first reference through _itemsMap, and items receive this writer while listing
 * their parameters, so they can call ResolveReference, GetReference and CreateBooleanValue to
 * refer to other items. Data lines wrap near 80 characters, while header lines do not wrap.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using ZenviNor.FileFormats.Stp;
using ZenviNor.FileFormats.Stp.Items;
using ZenviNor.ImageOptions;

internal sealed class StepWriter
{
    private readonly int _approximateEstimatedSize;
    private readonly StpImage _image;
    /// <summary>
    /// This maps each item to its numeric id. An item keeps the same id for the whole run, whether
    /// it is first met as a reference or when it is written.
    /// </summary>
    private readonly Dictionary<StepRepresentationItem, int> _itemsMap;
    private StringBuilder _content;
    private int _currentLineLength;
    private int _idCounter;
    private readonly RasterizationQualityValue _qualityOption;
    /// <summary>
    /// This flag switches line wrapping in write; ConvertImageToStp sets it false for the header
    /// and true for the data section.
    /// </summary>
    private bool _isDataSection = true;

    internal StepWriter(
        StpImage stpImage = null,
        RasterizationQualityValue qualityOption = RasterizationQualityValue.High,
        int approximateEstimatedSize = 0)
    {
        _image = stpImage;
        _approximateEstimatedSize = approximateEstimatedSize;
        _itemsMap = new Dictionary<StepRepresentationItem, int>();
        _qualityOption = qualityOption;
    }

    private string ConvertImageToStp()
    {
        const int recordLength = 80;
        // The initial capacity is about 0.73 records of 80 characters per estimated item, with at
        // least 1024. An estimate of 100 reserves 5840 characters.
        var size = Math.Max(
            1024,
            (int)(0.73f * _approximateEstimatedSize * recordLength));
        _content = new StringBuilder(size);
        _isDataSection = false;

        this.writeLine(ResourceStrings2.GetString(-923465207));
        this.writeLine(ResourceStrings2.GetString(-923320277));
        foreach (SourceKey headerItem in _image.GetHeaderSyntax().GetHeaders())
        {
            this.WriteHeaderItem(headerItem);
        }

        this.writeLine(ResourceStrings2.GetString(-923320121));
        _isDataSection = true;
        this.writeLine(ResourceStrings2.GetString(-923465139));
        foreach (StepRepresentationItem item in _image.Items)
        {
            this.WriteItem(item);
        }

        this.writeLine(ResourceStrings2.GetString(-923320121));
        this.writeLine(ResourceStrings2.GetString(-923464730));
        return _content.ToString();
    }

    private void WriteHeaderItem(SourceKey headerItem)
    {
        this.write(headerItem.GetSourceName());
        this.write(headerItem.GetSourceInfo().GetTokens());
        this.write(SemicolonSymbol.GetInstance());
        this.writeNewLine();
    }

    private void WriteItem(StepRepresentationItem item)
    {
        // Children that have no id yet are pushed here and written after their parent, so items
        // reached only through references still get their own records.
        var itemQueue = new Stack<StepRepresentationItem>();
        do
        {
            foreach (StepRepresentationItem childItem in item.GetChildren())
            {
                if (childItem == null)
                {
                    continue;
                }

                // The map is checked before ResolveReference runs for the parent, so a child that
                // already has an id is not queued again.
                if (!_itemsMap.ContainsKey(childItem))
                {
                    itemQueue.Push(childItem);
                }
            }

            var syntax = this.ResolveReference(item, out var itemId);
            this.write(new IndexedItem2(itemId, -1, -1));
            this.write(EqualityOperator.GetInstance());
            // A complex item is written as a bracketed list of typed parts, and a simple item is
            // written as a single typed parameter list.
            var itemSet = syntax as ItemSet3;
            if (itemSet != null)
            {
                this.write(SentinelToken.GetSentinel());
                foreach (HandleObject element in itemSet.GetItems())
                {
                    this.write(element.GetTokens());
                }
                this.write(RightParenToken.GetInstance());
            }
            else
            {
                this.write(syntax.GetTokens());
            }
            this.write(SemicolonSymbol.GetInstance());
            this.writeNewLine();

            if (itemQueue.Count > 0)
            {
                item = itemQueue.Pop();
            }
            else
            {
                item = null;
            }
        }
        while (item != null);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void write(IEnumerable<IndexRange2> constant)
    {
        foreach (var stpObject in constant)
        {
            this.write(stpObject);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void write(IndexRange2 constant) => this.write(constant.ToString());

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void writeLine(string value)
    {
        this.write(value);
        this.write(SemicolonSymbol.GetInstance());
        this.writeNewLine();
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void write(string value)
    {
        // Wrapping happens before a token is appended, so a token is never split. A single token
        // longer than 80 characters still ends up on its own over-long line.
        if (_isDataSection && _currentLineLength + value.Length > 80)
        {
            this.writeNewLine();
        }
        _content.Append(value);
        _currentLineLength += value.Length;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private void writeNewLine()
    {
        _content.Append(ResourceStrings2.GetString(-923318997));
        _currentLineLength = 0;
    }

    private EqualityHelper ResolveReference(StepRepresentationItem item, out int itemId)
    {
        if (!_itemsMap.TryGetValue(item, out itemId))
        {
            // The counter is pre-incremented from 0, so ids start at 1 and follow the order of
            // first reference.
            itemId = ++_idCounter;
            _itemsMap.Add(item, itemId);
        }

        InstanceValue syntax;
        var complexItem = item as StepComplexItem;
        // Each part of a complex item becomes a type name paired with its own parameter node, all
        // held in one ItemSet3.
        if (complexItem != null)
        {
            var itemSet = new ItemSet3(-1, -1);
            foreach (StepRepresentationItem child in complexItem.Items)
            {
                var childNode = new Node3(-1, -1, child.EnumerateNameValues(this));
                itemSet.GetItems().Add(new HandleObject(StepItemTypeExtensions.ToStepName(child.ItemType), childNode));
            }

            syntax = itemSet;
        }
        else
        {
            var node = new Node3(-1, -1, item.EnumerateNameValues(this));
            syntax = new HandleObject(StepItemTypeExtensions.ToStepName(item.ItemType), node);
        }

        return syntax;
    }

    internal RasterizationQualityValue GetQuality() => _qualityOption;

    /// <summary>
    /// This gives a reference for a parameter and assigns an id if the item has none yet. A null
    /// item yields null.
    /// </summary>
    internal EqualityHelper ResolveReference(StepRepresentationItem item)
    {
        if (item != null)
        {
            if (!_itemsMap.TryGetValue(item, out int itemId))
            {
                itemId = ++_idCounter;
                _itemsMap.Add(item, itemId);
            }

            return new PositionedItem2(itemId);
        }

        return null;
    }

    internal EqualityHelper GetReference(StepRepresentationItem item)
    {
        // Unlike ResolveReference, a null item here yields an ItemSequence instead of null.
        return item == null ? new ItemSequence() : this.ResolveReference(item);
    }

    internal static EqualityHelper CreateBooleanValue(bool data)
        => new EnumerationParameter(data ? ResourceStrings2.GetString(-923324919) : ResourceStrings2.GetString(-923330711));

    /// <summary>
    /// This splits into pieces of at most maxLength; a 10-character string with maxLength 4 gives
    /// pieces of 4, 4 and 2. Null gives one empty string, and an empty string gives an empty list.
    /// maxLength must be positive for index to advance.
    /// </summary>
    internal static IEnumerable<string> SplitIntoChunks(string value, int maxLength)
    {
        List<string> fractions = new List<string>();
        if (value != null)
        {
            int index = 0;
            while (index < value.Length)
            {
                int len = Math.Min(maxLength, value.Length - index);
                fractions.Add(value.Substring(index, len));
                index += len;
            }
        }
        else
        {
            fractions.Add(string.Empty);
        }
        return fractions;
    }
}
