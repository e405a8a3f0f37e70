/*
 * Builds one RangeBase node from the element at the reader's position. An attribute picks the
 * node's concrete class, then the element's attributes and children are read onto it, and the
 * finished node is handed to context.czjb().eyog along with context.cziw() and the caller's flag.
 * Child elements are sent by name to readers for each node type. Attributes and children the node
 * cannot keep raise formatting-loss warnings through context.czir instead of failing. All state
 * lives in the ImportContext and its TokenReader3.
 */
using System;

internal static class NodeImporter
{
    internal static void Import(ImportContext context, bool flag)
    {
        TokenReader3 reader = context.czja();
        string elementName = reader.aavj();
        // The attribute read here, with a null default, selects the node class, and the element
        // name is kept for warnings and as the bound of the child loop.
        RangeBase node = CreateNode(context, ((BibliographyReader)reader).aaux(StringTable.cgza(1247652639), (string)null));
        // CreateNode returns null only for the two names it reports as data loss. The element is
        // then dropped, with no attributes or children read and nothing passed to eyog.
        if (node == null)
        {
            return;
        }
        // Attributes go first: ReadAttributes starts at the element through reader.aava(), while
        // ReadChildren steps the reader through child elements with aaux.
        ReadAttributes(context, elementName, node);
        ReadChildren(context, elementName, node);
        context.czjb().eyog((rzv)node, context.cziw(), flag);
    }

    /// <summary>
    /// Loops while reader.aaux(parentName) reports another child, choosing a reader by both the
    /// child's name and the node's runtime type. Most branches use an as-cast, so when the name
    /// matches but the node is another class, no reader is called for that child.
    /// </summary>
    private static void ReadChildren(ImportContext context, string parentName, RangeBase node)
    {
        TokenReader3 reader = context.czja();
        while (reader.aaux(parentName))
        {
            string name = reader.aavj();
            if (name == StringTable.cgza(1247746120))
            {
                // This branch has no type check, so the as-cast result, which is null for any node
                // that is not a StyleReference, goes straight to iig.byxc.
                iig.byxc(context, node as StyleReference);
            }
            else if (name == StringTable.cgza(1247342374))
            {
                SectionControl section = node as SectionControl;
                if (section != null)
                {
                    erz.baxf(context, section);
                }
            }
            else if (name == StringTable.cgza(1247338872))
            {
                StateHolder holder = node as StateHolder;
                if (holder != null)
                {
                    vda.emmk(context, holder);
                }
            }
            else if (name == StringTable.cgza(1247339733))
            {
                ops target = node as ops;
                if (target != null)
                {
                    // fvr.bmky is an overloaded reader shared by four node classes (ops,
                    // RangeState, asn, qjw), each matched to its own child name.
                    fvr.bmky(context, target);
                }
            }
            else if (name == StringTable.cgza(1247339710))
            {
                RangeState state = node as RangeState;
                if (state != null)
                {
                    fvr.bmky(context, state);
                }
            }
            else if (name == StringTable.cgza(1247339752))
            {
                asn target = node as asn;
                if (target != null)
                {
                    fvr.bmky(context, target);
                }
            }
            else if (name == StringTable.cgza(1247339642))
            {
                qjw target = node as qjw;
                if (target != null)
                {
                    fvr.bmky(context, target);
                }
            }
            else if (name == StringTable.cgza(1247741090))
            {
                // One child name serves two classes: CropBounds goes to hmb.bseo and
                // SectionControl to erz.baxg. Other node types ignore it.
                if (node is CropBounds)
                {
                    hmb.bseo(context, (CropBounds)node);
                }
                else if (node is SectionControl)
                {
                    erz.baxg(context, (SectionControl)node);
                }
            }
            else if (name == StringTable.cgza(1247751383))
            {
                asz target = node as asz;
                if (target != null)
                {
                    mtg.cwzp(context, target);
                }
            }
            else if (name == StringTable.cgza(1247339782))
            {
                LabeledValue labeled = node as LabeledValue;
                if (labeled != null)
                {
                    // Kind and label come from two attributes of the child, with the kind
                    // converted through duz.avde.
                    labeled.SetKind(duz.avde(((BibliographyReader)context.czja()).aaux(StringTable.cgza(1247611961), (string)null)));
                    labeled.SetLabel(((BibliographyReader)context.czja()).aaux(StringTable.cgza(1247339622), (string)null));
                }
                // This warning is raised for the child whatever the node's type, after any kind
                // and label have been copied.
                context.czir(ZenbeMex.WarningType.MajorFormattingLoss, false, StringTable.cgza(1247339594), StringTable.cgza(1247339574));
            }
            else if ((name == StringTable.cgza(1247339672)) || (name == StringTable.cgza(1247797686)))
            {
                // These two child names are not read. Only a warning naming the parent is raised,
                // with true where the other warnings pass false.
                context.czir(ZenbeMex.WarningType.MajorFormattingLoss, true, parentName);
            }
            else
            {
                reader.aauy();
            }
        }
    }

    /// <summary>
    /// Compares the selecting value against string-table entries in turn and returns a fresh node
    /// of the first class that matches.
    /// </summary>
    private static RangeBase CreateNode(ImportContext context, string name)
    {
        if (name == StringTable.cgza(1247207609))
        {
            return new StyleReference();
        }
        if (name == StringTable.cgza(1247021708))
        {
            return new SectionControl();
        }
        if (name == StringTable.cgza(1247021916))
        {
            return new StateHolder();
        }
        if (name == StringTable.cgza(1247037764))
        {
            return new ops();
        }
        if (name == StringTable.cgza(1247610059))
        {
            return new RangeState();
        }
        if (name == StringTable.cgza(1247610108))
        {
            return new asn();
        }
        if (name == StringTable.cgza(1247610040))
        {
            return new qjw();
        }
        if (name == StringTable.cgza(1247600415))
        {
            return new CropBounds();
        }
        if (name == StringTable.cgza(1247250033))
        {
            return new asz();
        }
        if (name == StringTable.cgza(1247682547))
        {
            return new LabeledValue();
        }
        // These two names raise a DataLoss warning naming the value and yield null, which makes
        // Import stop for this element.
        if ((name == StringTable.cgza(1247755522)) || (name == StringTable.cgza(1247339548)))
        {
            context.czir(ZenbeMex.WarningType.DataLoss, string.Format(StringTable.cgza(1247339521), name));
            return null;
        }
        // Any value not listed above ends the import with an InvalidOperationException carrying
        // the name.
        throw new InvalidOperationException(string.Format(StringTable.cgza(1247337345), name));
    }

    /// <summary>
    /// Walks the attributes while reader.aavb() reports another one. Each attribute is offered
    /// first to ImportContext.czir, and it counts as consumed when czir returns true.
    /// </summary>
    private static void ReadAttributes(ImportContext context, string elementName, RangeBase node)
    {
        TokenReader3 reader = context.czja();
        reader.aava();
        while (reader.aavb())
        {
            if (ImportContext.czir(reader, (rzv)node))
            {
                continue;
            }
            string value = reader.aavm();
            string name = reader.aavj();
            if (name == StringTable.cgza(1247652639))
            {
                // This is the same attribute Import used to pick the node class, and its value is
                // also stored on the node through egpp.
                node.egpp(value);
            }
            else if (name == StringTable.cgza(1247344330))
            {
                // FieldHelper.agsw converts the text here and for the egpr and egps attributes
                // below.
                node.egpq(FieldHelper.agsw(value));
            }
            else if (name == StringTable.cgza(1247337319))
            {
                // Only a SectionControl with a non-empty value records anything, and what it
                // records is reader.aavn() minus one, not the value.
                if ((node is SectionControl) && TextUtilities.HasContent(value))
                {
                    ((SectionControl)node).ejxg(reader.aavn() - 1);
                }
            }
            else if (name == StringTable.cgza(1247337283))
            {
                node.egpr(FieldHelper.agsw(value));
            }
            else if (name == StringTable.cgza(1247744228))
            {
                node.egps(FieldHelper.agsw(value));
            }
            else if ((name == StringTable.cgza(1247337259)) || (name == StringTable.cgza(1247346283))
                || (name == StringTable.cgza(1247337245)) || (name == StringTable.cgza(1247103215))
                || (name == StringTable.cgza(1247337219)) || (name == StringTable.cgza(1247337202)))
            {
                // These six attributes are dropped with a MajorFormattingLoss warning naming the
                // element.
                context.czir(ZenbeMex.WarningType.MajorFormattingLoss, false, elementName);
            }
            else
            {
                // Any other attribute is reported with the element and attribute names.
                context.czir(elementName, reader.aavj());
            }
        }
    }
}
