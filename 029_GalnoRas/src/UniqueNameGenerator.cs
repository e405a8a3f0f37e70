/*
 * Generates identifiers of several kinds. Tag-based names join the key prefix, a normalized tag
 * name and a three-digit counter kept per tag. There are also numbered Element_ and Style_ ids,
 * suffixed reserved names, and page-based indexes that start at the first page number given. The
 * tag counters are guarded by one static lock and the two id seeds use atomic increments, while
 * the reserved-name and index counters use no synchronization.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

internal sealed class UniqueNameGenerator
{
    public UniqueNameGenerator()
    {
    }

    internal string GetPrefix()
    {
        return this._keyPrefix;
    }

    internal void SetPrefix(string value)
    {
        // Null or empty resets the prefix to empty. Otherwise the first character must be a letter
        // or an underscore, so 'x1' is kept and '1x' throws.
        if (string.IsNullOrEmpty(value))
        {
            this._keyPrefix = string.Empty;
            return;
        }
        char c = value[0];
        if (!char.IsLetter(c) && c != '_')
        {
            throw new ArgumentException("The first symbol of custom key prefix must be the letter or '_'.");
        }
        this._keyPrefix = value;
    }

    internal string GetNameFor(Node2 node)
    {
        if (node == null)
        {
            throw new ArgumentNullException("genericType");
        }
        return this.GenerateId(node.GetTagName());
    }

    internal string GetNameForType<T>() where T : Node2, new()
    {
        // Builds a temporary instance only to read its tag name.
        Node2 node = Activator.CreateInstance<T>();
        return this.GenerateId(node.GetTagName());
    }

    internal string NextId()
    {
        // Interlocked.Increment gives concurrent callers distinct numbers; the first call returns
        // Element_1.
        return "Element_" + Interlocked.Increment(ref this._elementKeySeed).ToString();
    }

    internal string NextAltId()
    {
        return "Style_" + Interlocked.Increment(ref this._styleKeySeed).ToString();
    }

    internal string Reserve(string name)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            throw new ArgumentException();
        }
        string result;
        // The first reservation of a name returns it unchanged and later ones add an increasing
        // suffix: 'row' gives 'row', then 'row_1', then 'row_2'.
        if (!this._fqnTypeSuffixes.ContainsKey(name))
        {
            this._fqnTypeSuffixes.Add(name, 1);
            result = name;
        }
        else
        {
            int b = this._fqnTypeSuffixes[name];
            result = string.Format(CultureInfo.InvariantCulture, "{0}_{1}", name, b);
            this._fqnTypeSuffixes[name] = b + 1;
        }
        return result;
    }

    internal int NextIndex(int externalPageNumber, bool useDefault)
    {
        // Each of the two counters is seeded by its first call and then ignores the page number.
        // For example, calls with 5, 2 and 9 return 5, 6 and 7.
        if (externalPageNumber < 1)
        {
            throw new ArgumentOutOfRangeException("externalPageNumber");
        }
        if (useDefault)
        {
            if (this._defaultReferenceCounter == 0)
            {
                this._defaultReferenceCounter = externalPageNumber;
                return externalPageNumber;
            }
            return ++this._defaultReferenceCounter;
        }
        else
        {
            if (this._fallbackReferenceCounter == 0)
            {
                this._fallbackReferenceCounter = externalPageNumber;
                return externalPageNumber;
            }
            return ++this._fallbackReferenceCounter;
        }
    }

    private string GenerateId(string tagName)
    {
        string text = UniqueNameGenerator.NormalizeTagName(tagName);
        string result;
        // The lock is static, so all generators share it even though each has its own counter
        // dictionary.
        lock (SyncRoot)
        {
            if (this._idPrefix.ContainsKey(text))
            {
                this._idPrefix[text] = this._idPrefix[text] + 1;
                // Counts are padded to three digits: with prefix 'k' and a tag that normalizes
                // unchanged to T, the first two calls give kT001 and kT002, and counts past 999
                // print with more digits.
                result = this._idPrefix[text].ToString("D3", CultureInfo.InvariantCulture);
            }
            else
            {
                this._idPrefix.Add(text, 1);
                result = 1.ToString("D3", CultureInfo.InvariantCulture);
            }
        }
        return this._keyPrefix + text + result;
    }

    private static string NormalizeTagName(string tagName)
    {
        if (TextFlow.IsEmptyOrWhiteSpace(tagName))
        {
            throw new ArgumentException();
        }
        // Several tag names are mapped onto shared names, so they draw on one counter; the
        // comparisons are ordinal, and any tag not listed is used unchanged.
        if (tagName == StringTable.Lookup(678620613)
            || tagName == StringTable.Lookup(678620636)
            || tagName == StringTable.Lookup(678620459)
            || tagName == StringTable.Lookup(678620450)
            || tagName == StringTable.Lookup(678620473)
            || tagName == StringTable.Lookup(678620464)
            || tagName == StringTable.Lookup(678619218))
        {
            return StringTable.Lookup(678623219);
        }
        if (tagName == StringTable.Lookup(678447870))
        {
            return StringTable.Lookup(678597006);
        }
        if (tagName == StringTable.Lookup(678618285))
        {
            return StringTable.Lookup(678559916);
        }
        if (tagName == StringTable.Lookup(678618756))
        {
            return StringTable.Lookup(678623176);
        }
        if (tagName == StringTable.Lookup(678620104) || tagName == StringTable.Lookup(678620103))
        {
            return StringTable.Lookup(678437208);
        }
        if (tagName == StringTable.Lookup(678597987))
        {
            return StringTable.Lookup(678623173);
        }
        return tagName;
    }

    /// <summary>
    /// Per-tag counters holding the last number issued for each normalized tag name.
    /// </summary>
    private readonly Dictionary<string, int> _idPrefix = new Dictionary<string, int>();

    private string _keyPrefix = string.Empty;

    private int _elementKeySeed;

    private int _styleKeySeed;

    /// <summary>
    /// Zero means NextIndex has not yet seeded this counter.
    /// </summary>
    private int _defaultReferenceCounter;

    private int _fallbackReferenceCounter;

    private readonly Dictionary<string, int> _fqnTypeSuffixes = new Dictionary<string, int>();

    private static readonly object SyncRoot = new object();
}
