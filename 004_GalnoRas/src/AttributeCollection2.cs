using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Text;

/// <summary>
/// Represents a collection of attributes keyed by their names.
/// </summary>
internal sealed class AttributeCollection2 : KeyedCollection<string, IPrintable>, ITextExporter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private SubstringView sourceStartTag;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly bool caseInsensitive;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly ClassAttributeList classAttributes;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly StyleAccessor styleAccessor;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IdAttributeCollection idAttributes;

    /// <summary>
    /// Keys are compared ordinally and ignoring case, so "Class" and "class" are treated as the
    /// same attribute.
    /// </summary>
    internal AttributeCollection2()
        : base(StringComparer.OrdinalIgnoreCase)
    {
        classAttributes = new ClassAttributeList(this);
        styleAccessor = new StyleAccessor(this);
        idAttributes = new IdAttributeCollection(this);
    }

    /// <summary>
    /// The html flag is only reported by IsParsed; key lookups ignore case whatever its value.
    /// </summary>
    internal AttributeCollection2(SubstringView tag, bool html)
        : this()
    {
        sourceStartTag = tag;
        caseInsensitive = html;
    }

    /// <summary>
    /// Extracts the key from the specified element.
    /// </summary>
    /// <param name="attribute">The element from which to extract the key.</param>
    /// <returns>The key for the specified element.</returns>
    protected override string GetKeyForItem(IPrintable attribute)
    {
        // The key is whatever ToText() returns; AddOrReplace, CopyExcept and the equality checks
        // compare this same text.
        return attribute.ToText();
    }

    /// <summary>
    /// Gets information on the tag and location of the attributes in the source.
    /// </summary>
    public SubstringView GetOwner()
    {
        return sourceStartTag;
    }
    
    /// <summary>
    /// Gets a value indicating whether the attribute names and values should be compared in a case insensitive way.
    /// </summary>
    public bool IsParsed()
    {
        // Only a collection that still has its source tag can answer this; after DetachOwner the
        // method throws as well.
        if (sourceStartTag == null)
        {
            throw new InvalidOperationException(
                "This attribute collection was not produced by the parsing and thus this property is not appropriate");
        }
        return caseInsensitive;
    }

    /// <summary>
    /// Clears information on the tag and location of the attributes in the source.
    /// </summary>
    /// <returns>
    /// true if the source start tag was non-null.
    /// </returns>
    public bool DetachOwner()
    {
        if (sourceStartTag == null)
            return false;

        sourceStartTag = null;
        return true;
    }

    public IdAttributeCollection GetNameAccessor()
    {
        return idAttributes;
    }

    public ClassAttributeList GetStyleAccessor()
    {
        return classAttributes;
    }

    public StyleAccessor GetClassAccessor()
    {
        return styleAccessor;
    }

    /// <summary>
    /// Gets the attribute value.
    /// </summary>
    public string GetValue(string name)
    {
        // A missing name returns null instead of the KeyNotFoundException the indexer would throw.
        if (Contains(name))
        {
            return base[name].Value;
        }
        return null;
    }

    /// <summary>
    /// Gets the attribute.
    /// </summary>
    public IPrintable GetAttribute(string name)
    {
        if (Contains(name))
        {
            return base[name];
        }
        return null;
    }

    /// <summary>
    /// Gets a value indicating whether the collection holds any attributes.
    /// </summary>
    public bool HasAttributes()
    {
        return Count > 0;
    }

    /// <summary>
    /// Sets the attribute value.
    /// </summary>
    public void SetAttribute(string name, string value)
    {
        // A blank name is rejected before any attribute is created.
        if (TextDirectionHelper.IsWhiteSpaceOnly(name))
        {
            throw new ArgumentException("Attribute key is invalid", "key");
        }

        IPrintable newAttribute = SpecFactory.CreateAttribute(name, value);
        this.AddOrReplace(newAttribute);
    }

    /// <summary>
    /// Adds the attribute or replaces the one with the same name.
    /// </summary>
    public void AddOrReplace(IPrintable newAttribute)
    {
        if (newAttribute == null)
        {
            throw new ArgumentNullException("newAttribute");
        }

        // Replacing at the same index keeps the attribute's position, so the export order does not
        // change.
        for (int i = 0; i < Count; i++)
        {
            if (this[i].ToText().Equals(newAttribute.ToText(), StringComparison.OrdinalIgnoreCase))
            {
                // Removing and then inserting keeps the key lookup in step; a plain Add with an
                // existing key would throw ArgumentException.
                RemoveItem(i);
                InsertItem(i, newAttribute);
                return;
            }
        }

        Add(newAttribute);
    }
    
    /// <summary>
    /// Gets the string value of the current element.
    /// </summary>
    public string Export(RenderSettings6 writer)
    {
        // Each attribute is followed by a space, and the trailing space is trimmed afterwards.
        System.Text.StringBuilder result = new System.Text.StringBuilder();
        foreach (IPrintable attr in this)
        {
            result.Append(attr.ToText(writer.GetMode()));
            result.Append(' ');
        }
        
        StringBuilderUtils2.TrimEnd(result, 1);
        return result.ToString();
   }

    /// <summary>
    /// Writes the string value of the current element to a TextWriter object.
    /// </summary>
    public void ExportTo(RenderSettings6 writer, TextWriter textWriter)
    {
        // Separators are written only between attributes, so an empty collection writes nothing.
        if (Count == 0)
            return;

        for (int i = 0; i < Count - 1; i++)
        {
            this[i].WriteTo(writer.GetMode(), textWriter);
            textWriter.Write(' ');
        }

        this[Count - 1].WriteTo(writer.GetMode(), textWriter);
    }

    /// <summary>
    /// Copies this instance of the attribute collection into the destination attribute collection.
    /// </summary>
    internal static void CopyExcept(AttributeCollection2 collection, AttributeCollection2 destination, string[] exclusions)
    {
        // A null or empty source returns before destination is checked, so a null destination is
        // accepted in that case.
        if (CollectionExtensions.IsNullOrEmpty<IPrintable>(collection))
            return;

        if (destination == null)
            throw new ArgumentNullException("destination");

        if (CollectionExtensions.IsNullOrEmpty<string>(exclusions))
        {
            foreach (IPrintable attr in collection)
            {
                // Add throws ArgumentException if the destination already holds an attribute with
                // the same name.
                destination.Add(attr);
            }
            return;
        }

        foreach (IPrintable attr in collection)
        {
            // Exclusions are matched against attribute names ignoring case.
            if (!CollectionExtensions.ContainsWithComparison(exclusions, attr.ToText(), StringComparison.OrdinalIgnoreCase))
            {
                destination.Add(attr);
            }
        }
    }

    /// <summary>
    /// Compares two attribute collections.
    /// </summary>
    public static bool ContentEquals(AttributeCollection2 a, AttributeCollection2 b)
    {
        if (a == b)
            return true;

        if (a == null || b == null)
            return false;

        // Because keys are unique, equal counts plus every attribute of a having an equal match in
        // b means both collections hold the same set; order does not matter.
        if (a.Count != b.Count)
            return false;

        foreach (IPrintable attr in a)
        {
            if (!b.Contains(attr.ToText()))
                return false;

            if (!attr.Equals(b[attr.ToText()]))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Compares two attribute collections, skipping the excluded attributes.
    /// </summary>
    public static bool EqualExcept(AttributeCollection2 a, AttributeCollection2 b, string[] exclusions)
    {
        if (a == b)
            return true;

        if (a == null || b == null)
            return false;

        if (CollectionExtensions.IsNullOrEmpty<string>(exclusions))
        {
            return ContentEquals(a, b);
        }

        // Counts are not compared here because excluded names may differ between the collections,
        // so each side is checked against the other instead.
        foreach (IPrintable attr in a)
        {
            if (CollectionExtensions.ContainsWithComparison(exclusions, attr.ToText(), StringComparison.OrdinalIgnoreCase))
                continue;

            if (!b.Contains(attr.ToText()))
                return false;

            if (!attr.Equals(b[attr.ToText()]))
                return false;
        }
        
        // This second pass catches non-excluded attributes that exist only in b.
        foreach (IPrintable attr in b)
        {
            if (CollectionExtensions.ContainsWithComparison(exclusions, attr.ToText(), StringComparison.OrdinalIgnoreCase))
                continue;

            if (!a.Contains(attr.ToText()))
                return false;
            
            IPrintable other = b[attr.ToText()];
            if (!attr.Equals(other))
                return false;
        }

        return true;
    }
}
