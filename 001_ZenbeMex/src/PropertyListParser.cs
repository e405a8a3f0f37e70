/*
 * Builds a tree of vs nodes from the token reader of a Cell2. ReadBody sends two element names to
 * tda, which call back through the mtp methods here. BeginNode and BeginNodeWith push a node and
 * EndNode pops it, so each begin needs a matching end. Parse returns the root, or an empty vs with
 * an OfficeMathParagraphFilter when no node was begun.
 */
using System.Collections.Generic;
using ZenbeMex;

internal sealed partial class PropertyListParser : DrawingMlHelper, mtp
{
    private readonly Cell2 source;

    private vs root;

    private readonly Stack<vs> stack = new Stack<vs>();

    private PropertyListParser(Cell2 source)
    {
        this.source = source;
    }

    internal static vs Parse(Cell2 source)
    {
        PropertyListParser parser = new PropertyListParser(source);
        parser.ReadBody();
        vs result = ((parser.root == null) ? new vs(new OfficeMathParagraphFilter()) : parser.root);
        // zda(true) is applied to both the parsed root and the empty fallback.
        result.zda(true);
        return result;
    }

    private void ReadBody()
    {
        while (this.Tokens().aaux(StringTable.cgza(1247024201)))
        {
            string name = this.Tokens().aavj();
            if (name == StringTable.cgza(1247595881))
            {
                tda.edon(this);
            }
            else if (name == StringTable.cgza(1247595877))
            {
                tda.edom(this);
            }
            else
            {
                DrawingMlHelper.FinishUnexpectedWarning(this.Tokens());
            }
        }
    }

    public void BeginNode(MathObjectHandler handler)
    {
        this.BeginNodeWith(handler, new srh());
    }

    public void BeginNodeWith(MathObjectHandler handler, elt properties)
    {
        vs node = new vs(handler, (srh)properties);
        // When bmpj() is null the node becomes the root, replacing any earlier root; otherwise it
        // is added through bmpj().zda.
        if (this.bmpj() == null)
        {
            this.root = node;
        }
        else
        {
            this.bmpj().zda(node);
        }
        this.stack.Push(node);
    }

    public void EndNode()
    {
        this.stack.Pop();
    }

    public elt CreateHandler()
    {
        return new srh();
    }

    public void AttachPending()
    {
        tov pending = ElementCopier.ekac((FieldNode3)this.Source());
        // A null result from ElementCopier.ekac adds nothing.
        if (pending != null)
        {
            this.bmpj().zda(pending);
        }
    }

    public void ReadEntries(elt properties)
    {
        while (this.Tokens().aaux(StringTable.cgza(1247595843)))
        {
            // Only the one named entry is copied into properties. Any other name is reported as a
            // formatting loss, and the loop continues.
            if (this.Tokens().aavj() == StringTable.cgza(1247595861))
            {
                ElementCopier.ekaa((srh)properties, (FieldNode3)this.Source());
            }
            else
            {
                this.Tokens().ReportFormattingLoss();
            }
        }
    }

    public Cell2 Source()
    {
        return this.source;
    }

    public WordsFieldReader Tokens()
    {
        return this.source.abfq();
    }
}
