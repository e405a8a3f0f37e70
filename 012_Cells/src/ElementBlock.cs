/*
 * Models a block that holds an ordered list of child blocks, other identified items and integer
 * text, and serializes itself through an ITableWriter. Process writes the block's own record
 * first, including a bracketed list of its items' identifiers. Only after that record is closed
 * does it call Process on each identified item, so children are emitted after their parent rather
 * than inside it. Adding a child block through AddChild or InsertChild stamps the parent's id text
 * into the child's formula field, which Process later writes.
 */
using System.Collections;
using System.Text;

internal class ElementBlock : IdentifiedItem
{
    private string name;

    private string formula;

    private string displayText;

    private ArrayList items;

    private string typeName;

    public ElementBlock(ElementContext2 elementContext, string name)
        : base(elementContext)
    {
        this.name = name;
        items = new ArrayList();
    }

    public override void Process(ITableWriter writer)
    {
        writer.bxzt(this);
        writer.boew();
        if (!string.IsNullOrEmpty(typeName))
        {
            writer.boev(StringPool.Lookup(-187833552), typeName);
        }
        // The list is the pooled prefix, then each item followed by one space, then ']'. For items
        // [child with id text "A", text "5"] it ends as "A 5 ]", and with no items it is just the
        // prefix and ']'.
        StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187830418));
        foreach (object item in items)
        {
            if (item is IdentifiedItem identified)
            {
                stringBuilder.Append(identified.GetIdText());
                stringBuilder.Append(' ');
                continue;
            }
            stringBuilder.Append(item);
            stringBuilder.Append(' ');
        }
        stringBuilder.Append(']');
        writer.boet(StringPool.Lookup(-187853094), stringBuilder.ToString());
        writer.boet(StringPool.Lookup(-187830704), formula);
        if (!string.IsNullOrEmpty(displayText))
        {
            writer.boet(StringPool.Lookup(-187830450), displayText);
        }
        writer.boet(StringPool.Lookup(-187854713), name);
        writer.boet(StringPool.Lookup(-187854816), StringPool.Lookup(-187833595));
        writer.boex();
        writer.bxzu();
        ProcessChildren(writer);
    }

    private void ProcessChildren(ITableWriter writer)
    {
        foreach (object item in items)
        {
            if (item is IdentifiedItem identified)
            {
                identified.Process(writer);
            }
        }
    }

    public int AddChild(ElementBlock child)
    {
        // The child's formula becomes this block's id text and replaces any value set earlier;
        // AddText and AddNode do not touch formulas.
        child.SetFormula(GetIdText());
        return items.Add(child);
    }

    public void InsertChild(int index, ElementBlock child)
    {
        child.SetFormula(GetIdText());
        items.Insert(index, child);
    }

    public int AddText(int value)
    {
        return items.Add(value.ToString());
    }

    public int AddNode(IdentifiedItem node)
    {
        return items.Add(node);
    }

    public ArrayList GetItems()
    {
        return items;
    }

    public string GetFormula()
    {
        return formula;
    }

    public void SetFormula(string value)
    {
        formula = value;
    }

    public string GetDisplayText()
    {
        return displayText;
    }

    public void SetDisplayText(string value)
    {
        displayText = value;
    }

    public string GetName()
    {
        return name;
    }

    public string GetTypeName()
    {
        return typeName;
    }

    public void SetTypeName(string value)
    {
        typeName = value;
    }
}
