/*
 * Holds CSS declarations in insertion order, keyed by each item's PropertyName, so a block cannot
 * hold two declarations with the same name. Typed lookups use reflection to turn a declaration
 * type into its constant Name field, then look up by that key. Blocks can be merged, compared
 * regardless of order, copied, and written as a brace-wrapped CSS fragment in which each
 * declaration writes itself.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Text;

internal sealed class CssDeclarationBlock : KeyedCollection<string, IValueItem>, IValueList, ICssValue, System.Collections.Generic.IList<IValueItem>, System.Collections.Generic.ICollection<IValueItem>, System.Collections.Generic.IEnumerable<IValueItem>, System.Collections.IEnumerable, IEquatable<CssDeclarationBlock>, ICloneable
{
    internal CssDeclarationBlock(IValueItem firstDeclaration)
    {
        if (firstDeclaration == null)
        {
            throw new ArgumentNullException("firstDeclaration");
        }
        Add(firstDeclaration);
    }

    /// <summary>
    /// Builds a new block that shares the same IValueItem instances as origin.
    /// </summary>
    internal CssDeclarationBlock(CssDeclarationBlock origin)
    {
        if (origin == null)
        {
            throw new ArgumentNullException("origin");
        }
        foreach (IValueItem item in origin)
        {
            Add(item);
        }
    }

    /// <summary>
    /// KeyedCollection calls this on every add. A null item throws here, and a duplicate name makes
    /// the add throw.
    /// </summary>
    protected override string GetKeyForItem(IValueItem item)
    {
        if (item == null)
        {
            throw new ArgumentNullException("item");
        }
        return item.PropertyName();
    }

    public bool IsEmpty()
    {
        return base.Count == 0;
    }

    public IValueItem GetFirst()
    {
        if (IsEmpty())
        {
            throw new InvalidOperationException("Cannot return first item, as this declaration block is empty");
        }
        return base[0];
    }

    public IValueItem GetLast()
    {
        if (IsEmpty())
        {
            throw new InvalidOperationException("Cannot return last item, as this declaration block is empty");
        }
        return base[base.Count - 1];
    }

    /// <summary>
    /// Reads TDecl's public field named Name and uses its compile-time constant value as the lookup
    /// key. CssDeclaration2 is refused, and a type without that field or with a blank value throws.
    /// </summary>
    private static string GetDeclarationName<TDecl>() where TDecl : IValueItem
    {
        Type typeFromHandle = typeof(TDecl);
        if (typeFromHandle == typeof(CssDeclaration2))
        {
            throw new ArgumentException("'UnknownCssDeclaration' instance is not allowed in this method");
        }
        System.Reflection.FieldInfo field = typeFromHandle.GetField("Name");
        if (field == null)
        {
            throw new InvalidOperationException(string.Format("Internal error - Cannot get a constant field 'Name' from ICssDeclaration inheritor '{0}'", typeFromHandle.FullName));
        }
        string text = (string)field.GetRawConstantValue();
        if (TextDirectionAlt.IsNullOrWhiteSpace(text))
        {
            throw new InvalidOperationException(string.Format("Internal error - string value of the constant field 'Name' in '{0}' cannot be NULL, empty or whitespaces", typeFromHandle.FullName));
        }
        return text;
    }

    public bool DoesNotContain<TDecl>() where TDecl : IValueItem
    {
        return !Contains(CssDeclarationBlock.GetDeclarationName<TDecl>());
    }

    /// <summary>
    /// Matches names ignoring case and replaces in place, so the new declaration keeps the old
    /// one's position. Returns true on replace and false when it appends at the end.
    /// </summary>
    public bool AddOrReplace(IValueItem newDeclaration)
    {
        if (newDeclaration == null)
        {
            throw new ArgumentNullException("newDeclaration");
        }
        for (int i = 0; i < base.Count; i++)
        {
            if (base[i].PropertyName().Equals(newDeclaration.PropertyName(), StringComparison.OrdinalIgnoreCase))
            {
                RemoveItem(i);
                InsertItem(i, newDeclaration);
                return true;
            }
        }
        Add(newDeclaration);
        return false;
    }

    /// <summary>
    /// When the block has no declaration of that type, returns default(TDecl) (null for reference
    /// types) and does not throw.
    /// </summary>
    public TDecl GetDeclaration<TDecl>() where TDecl : IValueItem
    {
        string key = CssDeclarationBlock.GetDeclarationName<TDecl>();
        if (!Contains(key))
        {
            return default(TDecl);
        }
        return (TDecl)((object)base[key]);
    }

    /// <summary>
    /// Unlike GetDeclaration, the key here is the given name, not TDecl's Name field. The cast
    /// throws if the stored item is not a TDecl.
    /// </summary>
    public TDecl GetDeclarationByName<TDecl>(string declarationName) where TDecl : IValueItem, new()
    {
        if (TextDirectionAlt.IsNullOrWhiteSpace(declarationName))
        {
            string message = string.Format("{0} cannot be NULL, empty or whitespaces", "Declaration property name");
            throw new ArgumentException(message, "declarationName");
        }
        if (!Contains(declarationName))
        {
            return default(TDecl);
        }
        return (TDecl)((object)base[declarationName]);
    }

    public IValueItem Find(string declarationName)
    {
        if (!Contains(declarationName))
        {
            return null;
        }
        return base[declarationName];
    }

    public string ToCssString(IStringAttributes formattingOpts)
    {
        StringBuilder sb = new StringBuilder();
        using (StringWriter tw = new StringWriter(sb))
        {
            WriteCss(formattingOpts, tw);
        }
        return sb.ToString();
    }

    /// <summary>
    /// An empty block prints "{ }". Otherwise the output is "{ ", an optional line break when
    /// formatting is preserved, each declaration's own text, then "}". No separator is added
    /// between declarations here.
    /// </summary>
    public void WriteCss(IStringAttributes formattingOpts, TextWriter tw)
    {
        if (IsEmpty())
        {
            tw.Write("{ }");
            return;
        }
        tw.Write("{ ");
        if (formattingOpts.GetIsPreserved())
        {
            tw.WriteLine();
        }
        foreach (IValueItem item in this)
        {
            ((ICssValue)item).WriteCss(formattingOpts, tw);
        }
        tw.Write("}");
    }

    /// <summary>
    /// With override set, each incoming declaration is added or replaces the existing one. Without
    /// it, equal duplicates are skipped and a differing one throws. Declarations before that index
    /// are already added by then, so the block can be left partly merged.
    /// </summary>
    internal void MergeFrom(CssDeclarationBlock otherDeclBlock, bool overrideAllPropernFromOtherBlock)
    {
        if (SequenceUtilities.IsNullOrEmpty<IValueItem>(otherDeclBlock))
        {
            return;
        }
        if (overrideAllPropernFromOtherBlock)
        {
            foreach (IValueItem item in otherDeclBlock)
            {
                AddOrReplace(item);
            }
            return;
        }
        for (int i = 0; i < otherDeclBlock.Count; i++)
        {
            IValueItem val = otherDeclBlock[i];
            if (Contains(val.PropertyName()))
            {
                IValueItem val2 = this.Find(val.PropertyName());
                if (val2.Equals(val))
                {
                    continue;
                }
                throw new InvalidOperationException($"Cannot inject a '{val.PropertyName()}' CSS declaration with value '{val.Value()}' from specified 'otherDeclBlock' (located at 0-based index {i}), because this CssDeclarationBlock already contains it, but with different value '{val2.Value()}'");
            }
            Add(val);
        }
    }

    /// <summary>
    /// The same reference counts as equal. Otherwise the counts must match and each item must be
    /// found in other by item equality, so order does not matter.
    /// </summary>
    public bool Equals(CssDeclarationBlock other)
    {
        if (object.Equals(this, other))
        {
            return true;
        }
        if (other == null)
        {
            return false;
        }
        if (base.Count != other.Count)
        {
            return false;
        }
        foreach (IValueItem item in this)
        {
            if (!other.Contains(item))
            {
                return false;
            }
        }
        return true;
    }

    object ICloneable.Clone()
    {
        return CopyBlock();
    }

    public CssDeclarationBlock CopyBlock()
    {
        return new CssDeclarationBlock(this);
    }
}
