/*
 * Reads a markup tree from a TokenReader into the model reached through
 * context.bdhs.apnn().bcya(). ReadElements requires a specific root element via ReadHeader,
 * applies two recognised root attributes, then walks the child elements. One child kind adds a
 * value to the nvc() collection, another is parsed by ReadContainer into a ContentRun, and every
 * other node is skipped with ajhx. ReadContainer builds a NestedContent for each recognised child
 * element and fills it in ReadNestedAttributes, where the useStringValues flag fixed at
 * construction chooses how one attribute is read.
 */
using System;

internal sealed class ElementParser
{
    private ParserContext2 context;

    private bool useStringValues;

    internal ElementParser(ParserContext2 context, bool useStringValues)
    {
        this.context = context;
        this.useStringValues = useStringValues;
    }

    internal void ReadElements(TokenReader reader)
    {
        // ReadHeader runs before the try block below, so a wrong or missing root reaches the
        // caller as a FormulaException.
        ReadHeader(reader);
        if (reader.ajig())
        {
            return;
        }
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                string text = reader.ajii();
                if (text == StringPool.Lookup(-187696177))
                {
                    context.bdhs.apnn().bcya().nvd(reader.ajiq());
                    continue;
                }
                if (text == StringPool.Lookup(-187984569))
                {
                    context.bdhs.apnn().bcya().nvc(reader.ajiq());
                    continue;
                }
            }
        }
        reader.ajhq();
        try
        {
            // Loops until the reader reports EndElement; ajic is called at the start of each pass,
            // before the node kind is checked.
            while (reader.ajik() != NodeKind2.EndElement)
            {
                reader.ajic();
                if (reader.ajik() != NodeKind2.Element)
                {
                    reader.ajhx();
                    continue;
                }
                if (reader.ajii() == StringPool.Lookup(-187972669))
                {
                    context.bdhs.apnn().bcya().nvc().Add(reader.ajit());
                    continue;
                }
                if (reader.ajii() == StringPool.Lookup(-187984551))
                {
                    ReadContainer(reader);
                    continue;
                }
                reader.ajhx();
            }
        }
        catch (Exception)
        {
        }
    }

    internal void ReadContainer(TokenReader reader)
    {
        ContentRun run;
        NestedContent nested;
        // The run is handed to nvc before any of its attributes are read, so it is registered with
        // the model whatever the attribute loop finds.
        run = new ContentRun(context.bdhs.apnn());
        context.bdhs.apnn().bcya().nvc(run);
        bool hasAttributes = reader.ajif();
        while (hasAttributes && reader.ajie())
        {
            // Each attribute name maps to one setter on the run, and several names share a setter
            // while differing in how the value is read: for cbit, one name uses ajho(1), another
            // ajiq and a third ajhr(false). Names not listed are ignored.
            if (reader.ajii() == StringPool.Lookup(-187811387))
            {
                run.cbit(reader.ajho(1));
            }
            else if (reader.ajii() == StringPool.Lookup(-187811574))
            {
                run.cbit(reader.ajiq());
            }
            else if (reader.ajii() == StringPool.Lookup(-187984605))
            {
                run.cbiu(reader.ajiq());
            }
            else if (reader.ajii() == StringPool.Lookup(-187984579))
            {
                run.cbiv(reader.ajiq());
            }
            else if (reader.ajii() == StringPool.Lookup(-187984638))
            {
                run.cbiz(reader.ajhr(false));
            }
            else if (reader.ajii() == StringPool.Lookup(-187984405))
            {
                run.cbiu(reader.ajhr(false));
            }
            else if (reader.ajii() == StringPool.Lookup(-187984391))
            {
                run.cbit(reader.ajhr(false));
            }
            else if (reader.ajii() == StringPool.Lookup(-187984436))
            {
                run.cbiy(reader.ajhr(false));
            }
            else if (reader.ajii() == StringPool.Lookup(-187984479))
            {
                run.cbiv(reader.ajhr(false));
            }
        }
        reader.ajid();
        // When ajig is true after the attributes, the element is finished with ajhx and no
        // children are read; otherwise the child loop runs and ajhy ends it.
        if (reader.ajig())
        {
            reader.ajhx();
            return;
        }
        reader.ajhq();
        while (reader.ajik() != NodeKind2.EndElement)
        {
            reader.ajic();
            if (reader.ajik() != NodeKind2.Element)
            {
                reader.ajhx();
            }
            else if (reader.ajii() == StringPool.Lookup(-187984452))
            {
                // A new NestedContent is made for every matching child and passed to run.cbit, so
                // several such children all reach the run.
                nested = new NestedContent(context.bdhs.apnn(), run);
                run.cbit(nested);
                ReadNestedAttributes(reader, nested);
                reader.ajhx();
            }
            else
            {
                reader.ajhx();
            }
        }
        reader.ajhy();
    }

    private void ReadNestedAttributes(TokenReader reader, NestedContent nested)
    {
        if (reader.ajif())
        {
            while (reader.ajie())
            {
                if (reader.ajii() == StringPool.Lookup(-187984498))
                {
                    // For this attribute useStringValues selects ajiq, otherwise ajhr(true); each
                    // of the other names uses one fixed read.
                    if (useStringValues)
                    {
                        nested.aygy(reader.ajiq());
                    }
                    else
                    {
                        nested.aygv(reader.ajhr(true));
                    }
                }
                else if (reader.ajii() == StringPool.Lookup(-187984817))
                {
                    nested.aygw(reader.ajiq());
                }
                else if (reader.ajii() == StringPool.Lookup(-187984488))
                {
                    nested.aygv(reader.ajho(1));
                }
                else if (reader.ajii() == StringPool.Lookup(-187984779))
                {
                    nested.aygv(ColorCodec.agvp(reader.ajil()));
                }
                else if (reader.ajii() == StringPool.Lookup(-187984859))
                {
                    nested.aygv(reader.ajiq());
                }
                else
                {
                    // Any attribute name not matched above is read with ajil and passed through
                    // ColorCodec.agvp before aygv, the same path as the name checked just before
                    // it.
                    nested.aygv(ColorCodec.agvp(reader.ajil()));
                }
            }
            reader.ajid();
        }
    }

    private void ReadHeader(TokenReader reader)
    {
        // Only the first node is examined; a non-element node and an element with a different name
        // raise the same error.
        reader.ajic();
        if (reader.ajik() != NodeKind2.Element)
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187972650));
        }
        if (reader.ajii() != StringPool.Lookup(-187984527))
        {
            throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187972650));
        }
    }
}
