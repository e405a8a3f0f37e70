/*
 * Keeps an ordered list of CSS declarations (property id, value and importance) and a cache that
 * maps each id to its list index. Names and properties become ids through the context's cshl, and
 * ids become names through cshk. Writes from SetProperty, AddString and ReplaceString all go
 * through the virtual id overload of SetProperty, which appends new ids and overwrites existing
 * ones in place. NormalizeString is the one removal, and it reindexes the entries that follow.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal abstract class DeclarationBlock : IStringList, IEnumerable<string>
{
    /// <summary>
    /// Each id appears at most once, in order of first setting.
    /// </summary>
    private List<Declaration> declarations;
    /// <summary>
    /// Every lookup here treats -1 from Get as "not declared". After each change, positions must
    /// equal each id's index in declarations.
    /// </summary>
    private KeyedCache<int, int> positions;
    private ParseContext context;

    protected DeclarationBlock(ParseContext context)
    {
        this.context = context;
        // cshn only sizes the list's initial capacity.
        int capacity = context.cshn();
        declarations = new List<Declaration>(capacity);
        positions = new KeyedCache<int, int>(-1);
    }

    public IEnumerator<string> GetEnumerator()
    {
        return new Declaration.DeclarationEnumerator(declarations);
    }

    public string ResolveString(string name)
    {
        int id = GetContext().cshl(name);
        int position = positions.Get(id);
        if (position == -1)
        {
            return null;
        }
        return declarations[position].GetValue().ToDisplayString();
    }

    public ValueBase GetTerm(CssProperty property)
    {
        int id = GetContext().cshl(property);
        int position = positions.Get(id);
        if (position == -1)
        {
            return null;
        }
        return declarations[position].GetValue();
    }

    public ValueBase GetTerm(string name)
    {
        int id = GetContext().cshl(name);
        int position = positions.Get(id);
        if (position == -1)
        {
            return null;
        }
        return declarations[position].GetValue();
    }

    /// <summary>
    /// Returns the removed declaration's display text, or null when the name has no declaration.
    /// </summary>
    public virtual string NormalizeString(string name)
    {
        int id = GetContext().cshl(name);
        int position = positions.Get(id);
        if (position == -1)
        {
            return null;
        }
        string text = declarations[position].GetValue().ToDisplayString();
        declarations.RemoveAt(position);
        positions.Remove(id);
        // RemoveAt shifts every later entry down one slot, so this loop rewrites their cached
        // indexes. Example: ids A, B and C sit at 0, 1 and 2. Removing B moves C to index 1, and
        // its entry changes from 2 to 1. Without the loop, later lookups would read the wrong
        // entry or run past the end.
        for (int i = position; i < declarations.Count; i++)
        {
            int movedId = declarations[i].GetId();
            positions.Remove(movedId);
            positions.Put(movedId, i);
        }
        return text;
    }

    /// <summary>
    /// Returns null for a name the context cannot map to an id. It returns an empty string when the
    /// name is undeclared or not important, and a decoded string only for an important declaration.
    /// </summary>
    public string EscapeString(string name)
    {
        int id = GetContext().cshl(name);
        if (id == -1)
        {
            return null;
        }
        int position = positions.Get(id);
        if (position == -1)
        {
            return string.Empty;
        }
        if (declarations[position].IsImportant())
        {
            return StringDecoder.DecodeString(312673447);
        }
        return string.Empty;
    }

    /// <summary>
    /// An unknown name or a null or empty value leaves the block unchanged. Otherwise name, value
    /// and priority are formatted through a decoded pattern and parsed into a separate block, and
    /// each result is merged by id.
    /// </summary>
    public virtual void ReplaceString(string name, string value, string priority)
    {
        if (GetContext().cshl(name) == -1 || string.IsNullOrEmpty(value))
        {
            return;
        }
        priority = priority ?? string.Empty;
        string text = string.Format(StringDecoder.DecodeString(312673463), name, value, priority);
        DeclarationBlock parsed = ParseDeclarations(text);
        if (parsed.GetCount() != 0)
        {
            for (int i = 0; i < parsed.GetCount(); i++)
            {
                int id = parsed.GetIdAt(i);
                SetProperty(id, parsed.GetValueAt(i), parsed.IsImportantAt(i));
            }
        }
    }

    /// <summary>
    /// GetValueAt, GetIdAt and IsImportantAt take a list index from 0 to GetCount() - 1. An index
    /// outside that range throws from List.
    /// </summary>
    public ValueBase GetValueAt(int index)
    {
        return declarations[index].GetValue();
    }

    public int GetIdAt(int index)
    {
        return declarations[index].GetId();
    }

    public bool IsImportantAt(int index)
    {
        return declarations[index].IsImportant();
    }

    public virtual void SetProperty(CssProperty property, ValueBase value, bool important)
    {
        SetProperty(context.cshl(property), value, important);
    }

    /// <summary>
    /// Replacing an existing id keeps its index, so positions needs no update. Only a new id is
    /// appended and recorded. A fresh Declaration is built on each call, and the stored one is
    /// never mutated.
    /// </summary>
    public virtual void SetProperty(int id, ValueBase value, bool important)
    {
        Declaration declaration = new Declaration();
        declaration.SetImportant(important);
        declaration.SetId(id);
        declaration.SetValue(value);
        if (!positions.Contains(id))
        {
            declarations.Add(declaration);
            positions.Put(id, declarations.Count - 1);
            return;
        }
        int position = positions.Get(id);
        declarations[position] = declaration;
    }

    public void SetProperty(string name, ValueBase value, bool important)
    {
        SetProperty(GetContext().cshl(name), value, important);
    }

    public override string ToString()
    {
        return GetHead();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// The context parses the text with a null second argument, and the cast throws if the result
    /// is not a DeclarationBlock.
    /// </summary>
    protected virtual DeclarationBlock ParseDeclarations(string text)
    {
        return (DeclarationBlock)GetContext().__na40ffb7782a8a65ff580713d(text, null);
    }

    /// <summary>
    /// Serializes in list order. The first declaration uses one decoded format and the rest use
    /// another, each given the name from cshk and the value. A decoded suffix follows when a
    /// declaration is important, then a semicolon. An empty block gives an empty string.
    /// </summary>
    public virtual string GetHead()
    {
        if (GetCount() == 0)
        {
            return string.Empty;
        }
        Declaration declaration = declarations[0];
        StringBuilder builder = new StringBuilder();
        builder.AppendFormat(StringDecoder.DecodeString(312673346), GetContext().cshk(declaration.GetId()), declaration.GetValue());
        if (declaration.IsImportant())
        {
            builder.Append(StringDecoder.DecodeString(312673365));
        }
        builder.Append(';');
        for (int i = 1; i < GetCount(); i++)
        {
            declaration = declarations[i];
            builder.AppendFormat(StringDecoder.DecodeString(312673379), GetContext().cshk(declaration.GetId()), declaration.GetValue());
            if (declaration.IsImportant())
            {
                builder.Append(StringDecoder.DecodeString(312673365));
            }
            builder.Append(';');
        }
        return builder.ToString();
    }

    /// <summary>
    /// Null or empty text is ignored. Otherwise each parsed declaration is merged in parsed order,
    /// overwriting matching ids in place and appending new ones.
    /// </summary>
    public virtual void AddString(string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            DeclarationBlock parsed = ParseDeclarations(text);
            if (parsed.GetCount() != 0)
            {
                int i = 0;
                while (i < parsed.GetCount())
                {
                    int id = parsed.GetIdAt(i);
                    SetProperty(id, parsed.GetValueAt(i), parsed.IsImportantAt(i));
                    i++;
                }
            }
        }
    }

    public int GetCount()
    {
        return declarations.Count;
    }

    /// <summary>
    /// The indexer takes a property id, not a list index. An undeclared id gives null instead of
    /// throwing.
    /// </summary>
    public string this[int id]
    {
        get
        {
            int position = positions.Get(id);
            if (position == -1)
            {
                return null;
            }
            return declarations[position].GetValue().ToDisplayString();
        }
    }

    ICssRule IStringList.ToSnapshot()
    {
        return ToSnapshot();
    }

    /// <summary>
    /// The base returns null. The explicit IStringList member forwards here, so a subclass override
    /// is what the interface exposes.
    /// </summary>
    public virtual CssRuleBase ToSnapshot()
    {
        return null;
    }

    protected ParseContext GetContext()
    {
        return context;
    }

    private sealed class Declaration
    {
        private ValueBase value;
        private int id;
        private bool important;

        public ValueBase GetValue()
        {
            return value;
        }

        public void SetValue(ValueBase value)
        {
            this.value = value;
        }

        public int GetId()
        {
            return id;
        }

        public void SetId(int id)
        {
            this.id = id;
        }

        public bool IsImportant()
        {
            return important;
        }

        public void SetImportant(bool important)
        {
            this.important = important;
        }

        /// <summary>
        /// Yields each value's ToString text in list order. Changing the block during enumeration
        /// makes the underlying List enumerator throw.
        /// </summary>
        public sealed class DeclarationEnumerator : IEnumerator<string>
        {
            private IEnumerator<Declaration> inner;

            public DeclarationEnumerator(IList<Declaration> declarations)
            {
                inner = declarations.GetEnumerator();
            }

            public void Dispose()
            {
                inner.Dispose();
            }

            public bool MoveNext()
            {
                return inner.MoveNext();
            }

            public void Reset()
            {
                inner.Reset();
            }

            public string Current
            {
                get
                {
                    return inner.Current.GetValue().ToString();
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }
        }
    }
}
