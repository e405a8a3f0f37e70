/*
 * Keeps a list of IElement items and flattens input as it arrives. Strings become StringValue2
 * elements, enumerables are expanded item by item, and other non-IElement objects are converted
 * through ToString. Add, Insert and the indexer setter send enumerable values through AddObject,
 * so a nested collection such as another ElementList is spliced in as its members rather than
 * stored as one item. The list is itself an IElement, and its text form is each item's text on its
 * own line.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Security;

[ArrayLayout (v = ClassKind.Collection)]
class ElementList : IList<IElement>, IElement
{
    [Length]
    private readonly List<IElement> items = new List<IElement> ();

    [ConstructorMarker]
    public ElementList ()
    {
    }

    public int Count { get { return items.Count; } }
    public bool IsReadOnly { get { return false; } }
    public IElement this[int index] {
        get { return items[index]; }
        set {
            // An enumerable value replaces the slot with its flattened members: setting index 1 of
            // [a, b, c] to a collection [x, y] gives [a, x, y, c].
            if (value is System.Collections.IEnumerable) {
                var spliced = new ElementList ();
                spliced.AddObject (value);
                items.RemoveAt (index);
                items.InsertRange (index, spliced);
                return;
            }
            items[index] = value;
        }
    }

    public void AddText (string names)
    {
        AddObject ((object) names);
    }

    /// <summary>
    /// String is checked first because a string is itself enumerable and would otherwise become one
    /// element per character; enumerables are checked before IElement, so an enumerable IElement is
    /// expanded rather than added whole.
    /// </summary>
    public void AddObject (object names)
    {
        var list = names as string;
        if (list != null) {
            Add (new StringValue2 (list));
            return;
        }

        var enumerable = names as System.Collections.IEnumerable;
        if (enumerable != null) {
            foreach (object element in enumerable) {
                AddObject (element);
            }
            return;
        }

        var elem = names as IElement;
        if (elem != null) {
            Add (elem);
            return;
        }

        if (names != null) {
            AddObject (names.ToString()); // this is the last resort for "else"
            return;
        }

        // Reached only for null, including a null member of an enumerable, and in that case the
        // members before it have already been added.
        throw new ArgumentNullException (ResourceCache.Lookup (596773151));
    }

    public int IndexOf (IElement item)
    {
        return items.IndexOf (item);
    }

    public void Insert (int index, IElement value)
    {
        // An enumerable value is inserted as its flattened members, in order, starting at index.
        if (value is System.Collections.IEnumerable) {
            var spliced = new ElementList ();
            spliced.AddObject (value);
            items.InsertRange (index, spliced);
            return;
        }
        items.Insert (index, value);
    }

    public void RemoveAt (int index)
    {
        items.RemoveAt (index);
    }

    public void Add (IElement item)
    {
        // Enumerable elements are flattened through AddObject rather than stored as a single item.
        if (item is System.Collections.IEnumerable) {
            AddObject (item);
            return;
        }
        items.Add (item);
    }

    public void Clear ()
    {
        items.Clear ();
    }

    public bool Contains (IElement item)
    {
        return items.Contains (item);
    }

    public void CopyTo (IElement[] array, int arrayIndex)
    {
        items.CopyTo (array, arrayIndex);
    }

    public bool Remove (IElement item)
    {
        return items.Remove (item);
    }

    public IEnumerator<IElement> GetEnumerator ()
    {
        return items.GetEnumerator ();
    }

    IEnumerator IEnumerable.GetEnumerator ()
    {
        return items.GetEnumerator ();
    }

    public string ToText ()
    {
        return ToString ();
    }

    public string ToPlainText ()
    {
        return ToString ();
    }

    /// <summary>
    /// AppendLine puts a newline after every item, including the last; an empty list gives an empty
    /// string.
    /// </summary>
    public override string ToString ()
    {
        StringBuilder ret = new StringBuilder ();
        foreach (IElement elem in this) {
            ret.AppendLine (EscapeNode ((object) elem));
        }
        return ret.ToString ();
    }

    protected static string EscapeNode (object obj)
    {
        IElement elem = obj as IElement; // if it's not an IElement; just go with the XML-escaped ToString()
        return elem == null ? SecurityElement.Escape (obj.ToString()) : elem.ToText ();
    }
}
