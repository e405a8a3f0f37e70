/*
 * Builds an element from parts and writes it as one dictionary through IBinaryWriter: first a name
 * entry, then an optional scope block, then each part in list order. One constructor takes an
 * explicit name; the other uses a fixed looked-up name plus a scope.
 */
using System.Collections.Generic;

internal sealed class XmlElement2
{
    public XmlElement2(string name, params ElementPart[] children)
    {
        this.name = name;
        // The params array is copied into a new list, so later changes to the caller's array do
        // not reach the element.
        this.children = new List<ElementPart>(children);
    }

    public XmlElement2(ElementScope scope, params ElementPart[] children)
    {
        this.name = StringTable2.Lookup(-2076953718);
        this.scope = scope;
        this.children = new List<ElementPart>(children);
    }

    public void WriteElement(IBinaryWriter writer)
    {
        // With no parts nothing is written, not even the name.
        bool flag = this.GetChildren().Count == 0;
        if (!flag)
        {
            writer.BeginDictionary();
            writer.WriteStringEntry(StringTable2.Lookup(-2076965819), this.GetName());
            bool flag2 = this.GetScope() != null;
            if (flag2)
            {
                // The scope must also be a BlockWriter, or the cast throws.
                writer.WriteBlockEntry(StringTable2.Lookup(-2076953721), (BlockWriter)this.GetScope());
            }
            foreach (ElementPart part in this.GetChildren())
            {
                part.WriteTo(writer);
            }
            writer.EndDictionary();
        }
    }

    public string GetName()
    {
        return this.name;
    }

    public ElementScope GetScope()
    {
        return this.scope;
    }

    public List<ElementPart> GetChildren()
    {
        return this.children;
    }

    private readonly string name;

    private readonly ElementScope scope;

    private readonly List<ElementPart> children;
}
