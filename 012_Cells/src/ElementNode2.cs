/*
 * A node in a doubly linked chain that holds an element's kind, scope and name, five fixed text
 * properties, and a list of other name/value attributes. SetAttribute sends five pooled names into
 * dedicated fields and every other name into Attributes. ToHashtable and AppendTo read both stores
 * back out, with the named fields given priority or placed first. SetState keeps the node's format
 * and its lazily created NamedStyle2 bridge in step. Create chooses ExtendedMeta for two kinds,
 * and Process runs the virtual hooks in a fixed order.
 */
using System.Collections;
using System.Text;
internal class ElementNode2
{
    internal fhd Scope;

    internal dox Attributes;

    internal ElementNode2 Previous;

    internal ElementNode2 Next;

    /// <summary>
    /// Null until the first GetExtrasTable call creates it.
    /// </summary>
    internal Hashtable Extras;

    internal string Name;

    internal CharsetCode Kind;

    internal string Title;

    internal string Description;

    internal string Comment;

    internal string[] Tags;

    internal string Reference;

    internal string Source;

    /// <summary>
    /// Set by every SetAttribute call, cleared by Reset, and carried over by Clone.
    /// </summary>
    internal bool IsModified;

    /// <summary>
    /// Created on demand by GetBridge; once it exists, SetState also writes each new format into
    /// it.
    /// </summary>
    internal NamedStyle2 Bridge;

    private CellFormat7 state;

    internal CellEditor Editor;

    /// <summary>
    /// Scope and Kind start at their zero values, and Attributes is allocated at once so the
    /// attribute methods can enumerate it without a null check.
    /// </summary>
    internal ElementNode2()
    {
        this.Scope = 0;
        this.Kind = 0;
        this.Attributes = new dox();
    }

    internal ElementNode2(fhd scope, CharsetCode kind, string name)
    {
        this.Scope = scope;
        this.Kind = kind;
        this.Name = name;
        this.Attributes = new dox();
    }

    internal Hashtable GetExtrasTable()
    {
        if (this.Extras == null)
        {
            this.Extras = new Hashtable();
        }
        return this.Extras;
    }

    /// <summary>
    /// Only sets the two links between this node and node. The former successor is not relinked and
    /// node.Next is left as it was, so inserting into the middle of a chain needs extra steps from
    /// the caller.
    /// </summary>
    internal void LinkAfter(ElementNode2 node)
    {
        this.Next = node;
        node.Previous = this;
    }

    /// <summary>
    /// Removes the successor, not this node. For A↔B↔C, A.Unlink() leaves A↔C and clears both of
    /// B's links. Next must be non-null.
    /// </summary>
    internal void Unlink()
    {
        ElementNode2 removed = this.Next;
        this.Next = this.Next.Next;
        if (this.Next != null)
        {
            this.Next.Previous = this;
        }
        removed.Previous = null;
        removed.Next = null;
    }

    internal CellFormat7 GetState()
    {
        ElementNode2 node = this;
        return node.state;
    }

    internal void SetState(CellFormat7 format)
    {
        this.state = format;
        if (this.Bridge != null)
        {
            this.Bridge.brsz = format;
        }
    }

    internal bool IsValid()
    {
        return true;
    }

    /// <summary>
    /// ExtendedA and ExtendedB get an ExtendedMeta instance; any other kind gets a plain node.
    /// </summary>
    internal static ElementNode2 Create(fhd scope, CharsetCode kind, string name)
    {
        if (kind != CharsetCode.ExtendedA && kind != CharsetCode.ExtendedB)
        {
            return new ElementNode2(scope, kind, name);
        }
        return new ExtendedMeta(scope, kind, name);
    }

    internal void SetKindAndName(CharsetCode kind, string name)
    {
        this.Kind = kind;
        this.Name = name;
    }

    /// <summary>
    /// The kind is derived from the name through CharsetLookup instead of being passed in.
    /// </summary>
    internal void SetKindFromName(string name)
    {
        this.Kind = CharsetLookup.aecw(name);
        this.Name = name;
    }

    /// <summary>
    /// Clears the attributes, the five named text fields and the modified flag. Name, Kind, Scope,
    /// Tags, Extras, state, Bridge and Editor are kept.
    /// </summary>
    internal void Reset()
    {
        this.Attributes.Clear();
        string text = null;
        this.Title = text;
        this.Comment = text;
        this.Description = null;
        this.Reference = (this.Source = null);
        this.IsModified = false;
    }

    /// <summary>
    /// Searches only the Attributes list and returns the first match. Names that SetAttribute
    /// stored in dedicated fields are not found here, and an absent name yields null.
    /// </summary>
    internal string FindAttribute(string name)
    {
        foreach (StyleAttribute attribute in this.Attributes)
        {
            if (!(attribute.bmcw() == name))
            {
                continue;
            }
            return attribute.bmcx();
        }
        return null;
    }

    /// <summary>
    /// The five reserved names overwrite their field. Any other name is appended, so setting the
    /// same name twice leaves two entries, and FindAttribute then returns the earlier value.
    /// </summary>
    public void SetAttribute(string name, string value)
    {
        this.IsModified = true;
        if (name == StringPool.Lookup(-187747897))
        {
            this.Description = value;
        }
        else if (name == StringPool.Lookup(-187846160))
        {
            this.Comment = value;
        }
        else if (name == StringPool.Lookup(-187707662))
        {
            this.Title = value;
        }
        else if (name == StringPool.Lookup(-187870036))
        {
            this.Reference = value;
        }
        else if (name == StringPool.Lookup(-187869850))
        {
            this.Source = value;
        }
        else
        {
            this.Attributes.Add(new StyleAttribute(name, value));
        }
    }

    /// <summary>
    /// Kind comes through Create, so extended kinds clone as ExtendedMeta. Tags, Extras, state,
    /// Bridge and Editor are left at their defaults in the copy.
    /// </summary>
    internal ElementNode2 Clone()
    {
        ElementNode2 copy = Create(this.Scope, this.Kind, this.Name);
        copy.Scope = this.Scope;
        copy.Name = this.Name;
        copy.Title = this.Title;
        copy.Description = this.Description;
        copy.Comment = this.Comment;
        copy.Reference = this.Reference;
        copy.Source = this.Source;
        copy.IsModified = this.IsModified;
        foreach (StyleAttribute value in this.Attributes)
        {
            copy.Attributes.Add(value);
        }
        return copy;
    }

    /// <summary>
    /// Attributes are inserted first and the non-null named fields after them, so a named field
    /// overwrites an attribute entry with the same key. Among duplicate attributes, the last one
    /// wins.
    /// </summary>
    internal Hashtable ToHashtable()
    {
        Hashtable hashtable = new Hashtable();
        foreach (StyleAttribute attribute in this.Attributes)
        {
            hashtable[attribute.bmcw()] = attribute.bmcx();
        }
        if (this.Description != null)
        {
            hashtable[StringPool.Lookup(-187747897)] = this.Description;
        }
        if (this.Title != null)
        {
            hashtable[StringPool.Lookup(-187707662)] = this.Title;
        }
        if (this.Comment != null)
        {
            hashtable[StringPool.Lookup(-187846160)] = this.Comment;
        }
        if (this.Reference != null)
        {
            hashtable[StringPool.Lookup(-187870036)] = this.Reference;
        }
        if (this.Source != null)
        {
            hashtable[StringPool.Lookup(-187869850)] = this.Source;
        }
        return hashtable;
    }

    /// <summary>
    /// Writes name, separator, value and terminator; a null value writes nothing at all.
    /// </summary>
    private void AppendPair(StringBuilder a, string b, string e)
    {
        if (e == null)
        {
            return;
        }
        a.Append(b);
        a.Append(StringPool.Lookup(-187846204));
        a.Append(e);
        a.Append(StringPool.Lookup(-187864205));
    }

    /// <summary>
    /// The named fields come first in a fixed order, then each attribute with its own separator and
    /// terminator strings. An attribute whose value is null still gets its name and delimiters
    /// written.
    /// </summary>
    internal void AppendTo(StringBuilder a)
    {
        this.AppendPair(a, StringPool.Lookup(-187747897), this.Description);
        this.AppendPair(a, StringPool.Lookup(-187707662), this.Title);
        this.AppendPair(a, StringPool.Lookup(-187846160), this.Comment);
        this.AppendPair(a, StringPool.Lookup(-187870036), this.Reference);
        this.AppendPair(a, StringPool.Lookup(-187869850), this.Source);
        foreach (StyleAttribute attribute in this.Attributes)
        {
            a.Append(attribute.bmcw());
            a.Append(StringPool.Lookup(-187698685));
            a.Append(attribute.bmcx());
            a.Append(StringPool.Lookup(-187867757));
        }
    }

    internal NamedStyle2 GetBridge()
    {
        if (this.Bridge == null)
        {
            this.Bridge = new NamedStyle2(this);
        }
        return this.Bridge;
    }

    internal virtual void OnAttached()
    {
    }

    internal virtual void OnDetached()
    {
    }

    internal virtual void OnPrepare()
    {
    }

    internal virtual void OnFinish()
    {
    }

    /// <summary>
    /// The hooks run as OnPrepare, OnDetached, OnFinish and then OnAttached. The context argument
    /// is not passed to any of them.
    /// </summary>
    internal virtual void Process(ISheetContext context)
    {
        ElementNode2 node = this;
        node.OnPrepare();
        node.OnDetached();
        node.OnFinish();
        this.OnAttached();
    }
}
