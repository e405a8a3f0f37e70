using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// List of rulesets
/// </summary>
[SuppressMessage("ReSharper", "InheritdocConsiderUsage")]
internal sealed class RulesetList2 : IEnumerable<StyleEntry>
{
    /// <summary>
    /// Keyed by the selector's text. Together with _selectors it must hold exactly the same
    /// selectors, while the list gives their order.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Dictionary<string, StyleEntry> _rulesets;

    /// <summary>
    /// Gives the ruleset order; 1-based position k is element k - 1 here.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly List<IEquatableLink> _selectors;

    /// <summary>
    /// Initializes a new instance of the <see cref="RulesetList2" /> class.
    /// </summary>
    public RulesetList2()
    {
        _rulesets = new Dictionary<string, StyleEntry>();
        _selectors = new List<IEquatableLink>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RulesetList2" /> class.
    /// </summary><param name="capacity">Initial capacity of rulesets list.</param>
    public RulesetList2(int capacity)
    {
        // Both stores are pre-sized alike because they always hold the same number of entries.
        _rulesets = new Dictionary<string, StyleEntry>(capacity);
        _selectors = new List<IEquatableLink>(capacity);
    }

    /// <summary>
    /// Gets total amount of contained elements
    /// </summary>
    public int Count() => _rulesets.Count;

    /// <summary>
    /// Adds a ruleset to the end of the list
    /// </summary>
    /// <param name="ruleset">Ruleset to add</param>
    public void Add(StyleEntry ruleset)
    {
        if (ruleset == null)
        {
            throw new ArgumentNullException(nameof(ruleset));
        }

        // int.MaxValue lies past any valid position, so Insert always appends here.
        Insert(int.MaxValue, ruleset);
    }

    /// <summary>
    /// Adds a ruleset to the beginning of the list
    /// </summary>
    /// <param name="ruleset">Ruleset to add</param>
    public void AddFirst(StyleEntry ruleset)
    {
        if (ruleset == null)
        {
            throw new ArgumentNullException(nameof(ruleset));
        }

        // Position 1 makes Insert put the ruleset before all others.
        Insert(1, ruleset);
    }

    /// <summary>
    /// Inserts a ruleset at the specified 1-based position; negative positions count from the end
    /// </summary>
    /// <param name="index">1-based position, cannot be zero</param>
    /// <param name="ruleset">Ruleset to insert</param>
    /// <returns>1-based position of the inserted ruleset</returns>
    public int Insert(int index, StyleEntry ruleset)
    {
        if (ruleset == null)
        {
            throw new ArgumentNullException(nameof(ruleset));
        }

        if (index == 0)
        {
            throw new ArgumentOutOfRangeException(nameof(index), index, "Index is 1-based and cannot be a zero (but can be negative)");
        }

        // Stops the returned 1-based position, Count() + 1, from overflowing.
        if (Count() == int.MaxValue)
        {
            throw new InvalidOperationException(string.Format("Cannot add a new element into collection, because it contains the max possible elements ({0}) and is full", int.MaxValue));
        }

        // Checked before anything changes, so a duplicate leaves both stores untouched. Selectors
        // with the same text count as duplicates.
        if (_rulesets.ContainsKey(ruleset.GetSelector().ToString()))
        {
            int existingIndex = _selectors.IndexOf(ruleset.GetSelector());
            throw new ArgumentException(string.Format("Ruleset with specified selector '{0}' already exists in this ruleset list at 1-based position '{1}'", ruleset.GetSelector().ToString(), existingIndex + 1), nameof(ruleset));
        }

        int position;
        // Count() still returns the old size here because _rulesets is only added to at the end.
        // With 3 rulesets, index 9 or -1 appends at position 4.
        if (index > Count() || index == -1)
        {
            _selectors.Add(ruleset.GetSelector());
            position = Count() + 1;
        }
        else if (index == 1 || index < 0 && Math.Abs(index) > Count())
        {
            // Position 1, or a negative index reaching past the start, puts the ruleset first.
            _selectors.Insert(0, ruleset.GetSelector());
            position = 1;
        }
        else
        {
            // A negative index names the position counted from the end after the insert. With 3
            // rulesets, index -2 gives list index 2, and the new ruleset ends up at position 3 of
            // 4, second from the end.
            int listIndex = index > 0 ? index - 1 : Count() + index + 1;
            _selectors.Insert(listIndex, ruleset.GetSelector());
            position = listIndex + 1;
        }

        // Added last so that every Count() call above saw the size before the insert.
        _rulesets.Add(ruleset.GetSelector().ToString(), ruleset);
        return position;
    }

    /// <summary>
    /// Adds a ruleset or merges its declarations into the ruleset with the same selector
    /// </summary>
    /// <param name="newRuleset">Ruleset to add or merge</param>
    /// <param name="overwrite">Whether existing declarations are overwritten</param>
    public void AddOrMerge(StyleEntry newRuleset, bool overwrite)
    {
        if (newRuleset == null)
        {
            throw new ArgumentNullException(nameof(newRuleset));
        }

        // Looked up by selector text. When a match exists, declarations are merged into it in
        // place, so its position stays and newRuleset itself is not stored.
        StyleEntry existing = GetRulesetBySelector(newRuleset.GetSelector(), false);
        if (existing == null)
        {
            Add(newRuleset);
            return;
        }

        existing.GetDeclarations().Merge(newRuleset.GetDeclarations(), overwrite);
    }

    /// <summary>
    /// Checks whether a ruleset with the specified selector is contained
    /// </summary>
    public bool ContainsSelector(IEquatableLink selector)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(nameof(selector));
        }

        return _rulesets.ContainsKey(selector.ToString());
    }

    /// <summary>
    /// Gets 1-based position of the ruleset with the specified selector, or zero if it is absent
    /// </summary>
    public int IndexOfSelector(IEquatableLink selector)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(nameof(selector));
        }

        if (!_rulesets.ContainsKey(selector.ToString()))
        {
            // Zero is never a valid position, so it signals absence.
            return 0;
        }

        // The list lookup uses the selector's own equality, while the dictionary uses its text.
        return _selectors.IndexOf(selector) + 1;
    }

    /// <summary>
    /// Gets or sets the ruleset at the specified 1-based position; negative positions count from the end
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public StyleEntry this[int index]
    {
        get
        {
            if (index == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, "Index is 1-based and cannot be a zero (but can be negative)");
            }

            if (index > Count())
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, string.Format("Positive index cannot exceed the total amount of elements ('{0}')", Count()));
            }

            if (index < 0 && Math.Abs(index) > Count())
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, string.Format("Negative index cannot exceed the total amount of elements ('{0}')", Count()));
            }

            // Unlike Insert, -1 maps to the last existing ruleset. With 3 rulesets, -1 gives list
            // index 2.
            int listIndex = index > 0 ? index - 1 : Count() + index;
            IEquatableLink selector = _selectors[listIndex];
            return _rulesets[selector.ToString()];
        }
        set
        {
            if (index == 0)
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, "Index is 1-based and cannot be a zero (but can be negative)");
            }

            // Count() + 1 is allowed and appends; negative indexes can only replace.
            if (index > Count() + 1)
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, string.Format("Positive index cannot exceed the total amount of elements ('{0}') plus one", Count()));
            }

            if (index < 0 && Math.Abs(index) > Count())
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, string.Format("Negative index cannot exceed the total amount of elements ('{0}')", Count()));
            }

            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            int listIndex = index > 0 ? index - 1 : Count() + index;
            // Reassigning a selector at its own position is allowed. Anywhere else it would create
            // a duplicate.
            if (_rulesets.ContainsKey(value.GetSelector().ToString()))
            {
                int existingIndex = _selectors.IndexOf(value.GetSelector());
                if (listIndex != existingIndex)
                {
                    throw new ArgumentException(string.Format("Ruleset with specified selector '{0}' already exists in this ruleset list at position '{1}'", value.GetSelector().ToString(), existingIndex + 1), nameof(value));
                }
            }

            // Reached only with a positive index of Count() + 1.
            if (listIndex == Count())
            {
                _selectors.Add(value.GetSelector());
                _rulesets.Add(value.GetSelector().ToString(), value);
                return;
            }

            // The old selector's dictionary entry must go so both stores keep the same selectors.
            // Removing before adding also covers a value whose selector text is unchanged.
            IEquatableLink oldSelector = _selectors[listIndex];
            _selectors[listIndex] = value.GetSelector();
            if (!_rulesets.Remove(oldSelector.ToString()))
            {
                throw new InvalidOperationException(string.Format("Internal error - Hashtable and indexed list are desynced in case of selector '{0}', which should be removed and replaced onto '{1}'", oldSelector.ToString(), value.GetSelector().ToString()));
            }

            _rulesets.Add(value.GetSelector().ToString(), value);
        }
    }

    /// <summary>
    /// Gets the ruleset with the specified selector text
    /// </summary>
    /// <param name="selector">Selector text</param>
    /// <param name="throwIfMissing">Whether to throw when no such ruleset exists</param>
    public StyleEntry GetRuleset(string selector, bool throwIfMissing)
    {
        // The parsed selector's text is used as the key, matching how keys are stored from
        // GetSelector().ToString().
        IEquatableLink parsed = SelectorParser.ParseSelectors(selector);
        if (parsed == null)
        {
            throw new ArgumentOutOfRangeException(nameof(selector), selector, "Specified string contains syntactically invalid selector");
        }

        StyleEntry ruleset;
        if (_rulesets.TryGetValue(parsed.ToString(), out ruleset))
        {
            return ruleset;
        }

        if (throwIfMissing)
        {
            throw new KeyNotFoundException(string.Format("This ruleset list doesn't contain a ruleset with '{0}' selector", parsed.ToString()));
        }

        return null;
    }

    /// <summary>
    /// Gets the ruleset with the specified selector
    /// </summary>
    /// <param name="selector">Selector</param>
    /// <param name="throwIfMissing">Whether to throw when no such ruleset exists</param>
    public StyleEntry GetRulesetBySelector(IEquatableLink selector, bool throwIfMissing)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(nameof(selector));
        }

        StyleEntry ruleset;
        if (_rulesets.TryGetValue(selector.ToString(), out ruleset))
        {
            return ruleset;
        }

        if (throwIfMissing)
        {
            throw new KeyNotFoundException(string.Format("This ruleset list doesn't contain a ruleset with '{0}' selector", selector.ToString()));
        }

        return null;
    }

    /// <summary>
    /// Removes the ruleset at the specified 1-based position; negative positions count from the end
    /// </summary>
    /// <returns>Removed ruleset</returns>
    public StyleEntry RemoveAt(int index)
    {
        if (index == 0)
        {
            throw new ArgumentOutOfRangeException(nameof(index), index, "Index is 1-based and cannot be a zero (but can be negative)");
        }

        if (index > Count())
        {
            throw new ArgumentOutOfRangeException(nameof(index), index, string.Format("Positive index '{0}' cannot exceed the total amount of elements ('{1}')", index, Count()));
        }

        if (index < 0 && Math.Abs(index) > Count())
        {
            throw new ArgumentOutOfRangeException(nameof(index), index, string.Format("Negative index '{0}' cannot exceed the total amount of elements ('{1}')", index, Count()));
        }

        // Same mapping as the getter: -1 is the last ruleset.
        int listIndex = index > 0 ? index - 1 : Count() + index;
        IEquatableLink selector = _selectors[listIndex];
        _selectors.RemoveAt(listIndex);
        StyleEntry ruleset;
        if (!_rulesets.TryGetValue(selector.ToString(), out ruleset))
        {
            throw new InvalidOperationException(string.Format("Internal error - Hashtable and indexed list are desynced in case of selector '{0}', ruleset with which should be deleted at index '{1}'", selector.ToString(), index));
        }

        _rulesets.Remove(selector.ToString());
        return ruleset;
    }

    /// <summary>
    /// Removes the ruleset with the specified selector
    /// </summary>
    /// <returns>Whether a ruleset was removed</returns>
    public bool Remove(IEquatableLink selector)
    {
        if (selector == null)
        {
            throw new ArgumentNullException(nameof(selector));
        }

        // The dictionary is checked first, so an absent selector returns false without touching
        // the list.
        if (!_rulesets.Remove(selector.ToString()))
        {
            return false;
        }

        if (!_selectors.Remove(selector))
        {
            throw new InvalidOperationException(string.Format("Internal error — Ruleset with specified selector '{0}' was successfully removed from hashtable, which now has '{1}' items, but cannot be found in indexed list, which has '{2}' items", selector.ToString(), _rulesets.Count, _selectors.Count));
        }

        return true;
    }

    /// <summary>
    /// Removes all rulesets
    /// </summary>
    /// <returns>Amount of removed rulesets</returns>
    public int Clear()
    {
        // Captured before clearing because the return value is the number removed.
        int count = Count();
        _rulesets.Clear();
        _selectors.Clear();
        return count;
    }

    public IEnumerator<StyleEntry> GetEnumerator() => new Enumerator2(this);

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    /// <summary>
    /// Walks the list through the 1-based indexer and reads each ruleset when MoveNext is called.
    /// </summary>
    private sealed class Enumerator2 : IEnumerator<StyleEntry>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly RulesetList2 _list;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StyleEntry _current;

        /// <summary>
        /// Number of rulesets yielded so far, which is also the 1-based position of Current.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _position;

        internal Enumerator2(RulesetList2 list)
        {
            _list = list;
            _position = 0;
            _current = null;
        }

        public void Dispose()
        {
        }

        public void Reset()
        {
            _position = 0;
            _current = null;
        }

        public StyleEntry Current => _current;

        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            // Past the end, Current becomes null and further calls keep returning false.
            if (_position >= _list.Count())
            {
                _current = null;
                return false;
            }

            _position++;
            _current = _list[_position];
            return true;
        }
    }
}
