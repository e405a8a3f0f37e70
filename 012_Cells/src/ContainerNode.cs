/*
 * Writes a node's own record to a table writer, then renders each of its children in insertion
 * order. Process builds two text summaries, one of the children list and one of the entries list,
 * and writes them with the entry count and a fixed style block before closing the record. Children
 * arrive through AddChild, which stamps each with this node's id text. The class itself never adds
 * to entries; callers fill them through the live list GetEntries returns.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class ContainerNode : IdentifiedItem
{
    /// <summary>
    /// Mixed list: the summary in Process includes non-IdentifiedItem elements as text, but
    /// ProcessChildren renders only the IdentifiedItem ones.
    /// </summary>
    private System.Collections.ArrayList children;
    /// <summary>
    /// Each element is either an ArrayList whose elements must all be strings, or any other object,
    /// which is appended through its ToString.
    /// </summary>
    private System.Collections.ArrayList entries;

    public ContainerNode(ElementContext2 parent) : base(parent)
    {
        children = new System.Collections.ArrayList();
        entries = new System.Collections.ArrayList();
    }

    /// <summary>
    /// Returns the field itself, so changes a caller makes show up in the next Process.
    /// </summary>
    public System.Collections.ArrayList GetEntries()
    {
        return entries;
    }

    public int CountEntries()
    {
        return entries.Count;
    }

    public override void Process(ITableWriter htmlWriter)
    {
        htmlWriter.bxzt(this);

        htmlWriter.boew();
        // Children summary: pooled prefix, then each child's id text (or the object itself) plus a
        // space, then "]". Children with ids a and b give prefix + "a b ]"; an empty list gives
        // prefix + "]".
        System.Text.StringBuilder parameterBuilder = new System.Text.StringBuilder(StringPool.Lookup(-187830418));

        System.Collections.IEnumerator parameters = children.GetEnumerator();
        object obj = null;
        IdentifiedItem p = null;

        while (parameters.MoveNext())
        {
            obj = parameters.Current;
            if (obj is IdentifiedItem)
            {
                p = (IdentifiedItem)obj;
                parameterBuilder.Append(p.GetIdText());
                parameterBuilder.Append(" ");
            }
            else
            {
                parameterBuilder.Append(obj);
                parameterBuilder.Append(" ");
            }
        }
        parameterBuilder.Append("]");
        htmlWriter.boet(StringPool.Lookup(-187853094), parameterBuilder.ToString());

        // Entries summary, each entry preceded by its index: entries ["x", list {"p","q"}] yield
        // "0 x 1 ", then the pooled opener, "p q " and the pooled closer.
        parameterBuilder = new System.Text.StringBuilder(StringPool.Lookup(-187830418));

        for (int i = 0; i < entries.Count; i++)
        {
            parameterBuilder.Append(i);
            parameterBuilder.Append(" ");

            Object x = entries[i];
            if (x is System.Collections.ArrayList)
            {
                System.Collections.ArrayList param = (System.Collections.ArrayList)x;

                parameterBuilder.Append(StringPool.Lookup(-187830418));

                parameters = param.GetEnumerator();

                while (parameters.MoveNext())
                {
                    // A non-string element in a nested list throws InvalidCastException here,
                    // after bxzt and boew have already been called.
                    String par = (String)parameters.Current;
                    parameterBuilder.Append(par);
                    parameterBuilder.Append(" ");
                }
                parameterBuilder.Append(StringPool.Lookup(-187833577));
            }
            else
            {
                parameterBuilder.Append(x);
                parameterBuilder.Append(" ");
            }
        }
        parameterBuilder.Append(StringPool.Lookup(-187750729));
        htmlWriter.boet(StringPool.Lookup(-187833570), StringPool.Lookup(-187833368) + parameterBuilder.ToString() + StringPool.Lookup(-187833352));
        htmlWriter.boet(StringPool.Lookup(-187833406), CountEntries());
        htmlWriter.boet(StringPool.Lookup(-187854816), StringPool.Lookup(-187854298));
        htmlWriter.boet(StringPool.Lookup(-187833435));

        // The cast requires the runtime writer to be a PointWriter; any other ITableWriter throws
        // InvalidCastException at this point.
        WriteStyleBlock((PointWriter)htmlWriter);

        htmlWriter.boex();

        htmlWriter.bxzu();

        // Runs after bxzu, so every child's output is written once this node's record is finished.
        ProcessChildren(htmlWriter);
    }

    private void ProcessChildren(ITableWriter htmlWriter)
    {
        System.Collections.IEnumerator items = children.GetEnumerator();
        while (items.MoveNext())
        {
            object item = items.Current;
            if (item is IdentifiedItem)
            {
                ((IdentifiedItem)item).Process(htmlWriter);
            }
        }
    }

    private static void WriteStyleBlock(PointWriter writer)
    {
        writer.WriteStartBlock();
        writer.WriteNamedString(StringPool.Lookup(-187852852), StringPool.Lookup(-187833430));
        writer.WriteNamedString(StringPool.Lookup(-187830719), StringPool.Lookup(-187833414));
        writer.WriteNamedString(StringPool.Lookup(-187833458), StringPool.Lookup(-187833444));
        writer.WriteNamedString(StringPool.Lookup(-187833760), StringPool.Lookup(-187833444));
        writer.WriteNamedString(StringPool.Lookup(-187833738), StringPool.Lookup(-187833786));
        writer.WriteNamedString(StringPool.Lookup(-187833782), StringPool.Lookup(-187833786));
        writer.WriteNamedString(StringPool.Lookup(-187830693), StringPool.Lookup(-187833444));
        writer.WriteNamedString(StringPool.Lookup(-187830665), StringPool.Lookup(-187833414));
        writer.WriteNamedString(StringPool.Lookup(-187833765), StringPool.Lookup(-187833444));
        writer.WriteNamedString(StringPool.Lookup(-187833816), StringPool.Lookup(-187833444));
        writer.WriteNamedString(StringPool.Lookup(-187830781), StringPool.Lookup(-187833444));
        writer.WriteNamedString(StringPool.Lookup(-187830738), StringPool.Lookup(-187833444));
        writer.WriteEndBlock();
    }

    public int AddChild(ElementBlock node)
    {
        // The child's formula is set to this node's id text before it is stored; the return value
        // is the child's zero-based index from ArrayList.Add, 0 for the first.
        node.SetFormula(GetIdText());
        return children.Add(node);
    }

    public System.Collections.ArrayList GetChildNodes()
    {
        return children;
    }
}
