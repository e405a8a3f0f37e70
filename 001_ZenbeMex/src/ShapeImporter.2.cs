/*
 * Reads one shape element from the reader and hands the finished shape to the context's document
 * via fcxp. Import first collects up to four attribute values, one of them parsed as a color, then
 * moves back to the element and calls ReadShapeContent on its children. ReadShapeContent,
 * ReadCompositeShape and ReadContainerShape call each other, so nested elements are read the same
 * way at any depth. Collected values are applied only after the shape exists, as properties keyed
 * by number.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal static class ShapeImporter
{
    internal static void Import(ReaderContext context)
    {
        ReaderBase2 reader = context.akhr();
        ColorValue2 color = null;
        string firstValue = null;
        string secondValue = null;
        string thirdValue = null;
        string name;

        // Attributes may come in any order; a repeated name overwrites the earlier value, and
        // unmatched names are skipped without warning.
        while (reader.HasAttributes())
        {
            name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076904382))
            {
                color = SpecifierCodec.ParseCode(reader.GetValue());
                // A color equal to ColorValue2.dibu counts as absent, so no color property is set
                // for it.
                if (color == ColorValue2.dibu)
                {
                    color = null;
                }
            }
            else if (name == StringTable2.Lookup(-2077014560))
            {
                firstValue = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2077015017))
            {
                secondValue = reader.GetValue();
            }
            else if (name == StringTable2.Lookup(-2077015034))
            {
                thirdValue = reader.GetValue();
            }
        }

        // Returns the reader from the attribute list to the element, which ReadShapeContent needs
        // before it walks the children.
        reader.MoveToElement();

        ZenbeMex.Drawing.Shape shape = ReadShapeContent(context);
        // When no child element produced a shape, a plain rectangle is used, so the property
        // assignments below always have a target.
        if (shape == null)
        {
            shape = CreateRectangle(context.akhs());
        }

        context.akhs().fcxp(shape);

        if (color != null)
        {
            shape.fekm(385, color);
        }

        if (firstValue != null)
        {
            shape.fekm(4147, firstValue);
        }

        if (secondValue != null)
        {
            shape.fekm(4148, secondValue);
        }

        if (thirdValue != null)
        {
            shape.fekm(4149, thirdValue);
        }
    }

    private static ZenbeMex.Drawing.Shape CreateRectangle(ZenbeMex.DocumentBase document)
    {
        return new ZenbeMex.Drawing.Shape(document, ShapeType.Rectangle);
    }

    private static ZenbeMex.Drawing.Shape ReadShapeContent(ReaderContext context)
    {
        ReaderBase2 reader = context.akhr();
        ZenbeMex.Drawing.Shape shape = null;
        string elementName = reader.GetLocalName();

        // Each recognised child replaces the shape found so far, so only the last one is returned;
        // unknown children are skipped whole.
        while (reader.bcub(elementName))
        {
            string name = reader.GetLocalName();

            if (name == StringTable2.Lookup(-2076357280))
            {
                shape = CreateRectangle(context.akhs());
                VmlShapeReader.ReadShapeAttributes((IShapeHost)context, shape);
            }
            else if (name == StringTable2.Lookup(-2076324063))
            {
                shape = ReadCompositeShape(context);
            }
            else if (name == StringTable2.Lookup(-2076312160))
            {
                // The resolved shape is taken out of the document's child list at once; Import
                // later passes it to fcxp.
                shape = (ZenbeMex.Drawing.Shape)((IShapeResolver2)context).ResolveShape(new FontProperties());
                context.akhs().RemoveChild(shape);
            }
            else
            {
                reader.SkipToEnd();
            }
        }

        return shape;
    }

    private static ZenbeMex.Drawing.Shape ReadCompositeShape(ReaderContext context)
    {
        ZenbeMex.Drawing.Shape container = null;
        ZenbeMex.Drawing.Shape inner = null;
        ReaderBase2 reader = context.akhr();
        while (reader.bcub(StringTable2.Lookup(-2076324063)))
        {
            string name = reader.GetLocalName();
            if (name == StringTable2.Lookup(-2076324022))
            {
                container = ReadContainerShape(context);
            }
            else if (name == StringTable2.Lookup(-2076324027))
            {
                inner = ReadShapeContent(context);
            }
            else
            {
                reader.RaiseWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.Nrx, reader.GetLocalName());
            }
        }

        // With inner content but no container, a VML shape is returned as is. Any other inner
        // shape gets a new rectangle with an empty wrapper as its container. The inner shape is
        // then put into a new paragraph added to the container's wrapper. A container without
        // inner content gets bfvw(790) instead.
        if (inner != null)
        {
            if (container == null)
            {
                if (inner.MarkupLanguage == ZenbeMex.Drawing.ShapeMarkupLanguage.Vml)
                {
                    return inner;
                }

                container = CreateRectangle(context.akhs());
                container.fent().afgc(new ParagraphWrapper());
            }

            ParagraphWrapper wrapper = container.fent().afjb();
            Paragraph paragraph = new Paragraph(context.akhs());
            paragraph.AppendChild(inner);
            wrapper.ante(paragraph);
        }
        else if (container != null)
        {
            container.fent().bfvw(790);
        }

        return container;
    }

    private static ZenbeMex.Drawing.Shape ReadContainerShape(ReaderContext context)
    {
        ReaderBase2 reader = context.akhr();
        bool found = false;

        ParagraphWrapper wrapper = new ParagraphWrapper();

        // Only the one named attribute counts; its value must pass StringHelper.IsValid and the
        // bqke check on its namespace lookup to mark the container found. Other attributes raise a
        // warning but reading goes on.
        while (reader.HasAttributes())
        {
            if (reader.GetLocalName() == StringTable2.Lookup(-2076319542))
            {
                string value = reader.GetValue();
                if (StringHelper.IsValid(value) && BoolParser.bqke(reader.LookupNamespace(value)))
                {
                    found = true;
                    wrapper.ante(value);
                }
            }
            else
            {
                reader.EmitWarning(ZenbeMex.WarningType.UnexpectedContent, ZenbeMex.WarningSource.Nrx, reader.GetLocalName());
            }
        }

        reader.MoveToElement();
        // Without a qualifying attribute, the element's content is skipped and null is returned,
        // so ReadCompositeShape sees no container.
        if (found)
        {
            ZenbeMex.Drawing.Shape shape = ReadShapeContent(context);
            if (shape == null)
            {
                shape = CreateRectangle(context.akhs());
            }

            shape.fent().afgc(wrapper);
            return shape;
        }

        reader.SkipToEnd();
        return null;
    }
}
