/*
 * Reads a glossary part by walking nested elements. Each method loops while reader.bcub stays
 * inside its element, branches on the name from bcun, and hands any unmatched child to bcuc. akhp
 * passes one child to ShapeImporter and another to ReadDocParts, which calls ReadDocPart for each
 * matching child. ReadDocPart puts a new BuildingBlock into the shared buildingBlock field, and
 * the property readers below write into that field. They are therefore only meaningful while a doc
 * part is being read.
 */
using System;
using ZenbeMex;
using ZenbeMex.BuildingBlocks;
using ZenbeMex.Loading;

/// <summary> 
/// Reads the glossary document part and its building blocks.
/// </summary>
internal sealed class GlossaryPartReader : ReaderContext
{
    /// <summary>
    /// This document is given to every new BuildingBlock and to akhk when a doc part's body is
    /// read.
    /// </summary>
    private readonly GlossaryDocument glossaryDocument;
    /// <summary>
    /// Holds the current doc part; it is replaced at the start of each ReadDocPart.
    /// </summary>
    private BuildingBlock buildingBlock;

    internal GlossaryPartReader(ArchiveBase context, ArchiveEntry parent, GlossaryDocument glossaryDocument, LoadOptions loadOptions, ParseState3 processedIds, foi markupIgnorer, TokenDispatcher documentProperties, NumberingReader settings, vql themeToWrite) : base(context, parent, glossaryDocument, loadOptions, processedIds, markupIgnorer, documentProperties, settings, themeToWrite)
    {
        this.glossaryDocument = glossaryDocument;
    }

    internal override bool bbmd() { return false; }

    /// <summary>
    /// Reads this part from the XML.
    /// </summary>
    protected override void akhp()
    {
        var reader = akhr();

        while (reader.bcub(StringTable2.Lookup(-2076404493)))
        {
            string name = reader.bcun();

            if (name == StringTable2.Lookup(-2076357280))
            {
                ShapeImporter.auki(this);
                continue;
            }

            if (name == StringTable2.Lookup(-2076984306))
            {
                ReadDocParts();
                continue;
            }

            reader.bcuc();
        }
    }

    private void ReadDocParts()
    {
        var reader = akhr();

        while (reader.bcub(StringTable2.Lookup(-2076984306)))
        {
            if (reader.bcun() == StringTable2.Lookup(-2076404508))
                ReadDocPart();
            else
                reader.bcuc();
        }
    }

    private void ReadDocPart()
    {
        // A fresh block for each doc part keeps properties from one part out of the next.
        buildingBlock = new BuildingBlock(glossaryDocument);
        dzap(buildingBlock);

        var reader = akhr();

        while (reader.bcub(StringTable2.Lookup(-2076404508)))
        {
            string name = reader.bcun();

            if (name == StringTable2.Lookup(-2076403946))
            {
                ReadDocPartProperties();
                continue;
            }

            if (name == StringTable2.Lookup(-2076403962))
            {
                // The body child goes to akhk with the glossary document, followed by akhq, before
                // the loop moves on.
                akhk(glossaryDocument);
                akhq();
                continue;
            }

            reader.bcuc();
        }

        // Pairs with the dzap(buildingBlock) call above and runs only after every child of the doc
        // part has been consumed.
        dzap(NodeType.BuildingBlock);
    }

    private void ReadDocPartProperties()
    {
        var reader = akhr();

        // Children may come in any order, and a repeated child overwrites the earlier value.
        while (reader.bcub(StringTable2.Lookup(-2076403946)))
        {
            string name = reader.bcun();

            if (name == StringTable2.Lookup(-2076403916)) { ReadBehaviors(); continue; }
            if (name == StringTable2.Lookup(-2076742937)) { ReadCategory(); continue; }
            if (name == StringTable2.Lookup(-2076746012)) { buildingBlock.Description = reader.ebys(); continue; }
            // new Guid throws FormatException when the text is not a valid GUID, which stops
            // reading this part.
            if (name == StringTable2.Lookup(-2076403932)) { buildingBlock.Guid = new Guid(reader.ebys()); continue; }
            if (name == StringTable2.Lookup(-2076914704)) { ReadName(); continue; }
            if (name == StringTable2.Lookup(-2076937115)) { buildingBlock.fckz(reader.ebys()); continue; }
            if (name == StringTable2.Lookup(-2076747371)) { ReadTypes(); continue; }

            reader.bcuc();
        }
    }

    private void ReadBehaviors()
    {
        var reader = akhr();
        while (reader.bcub(StringTable2.Lookup(-2076403916)))
        {
            // If several matching children appear, the last one decides Behavior.
            if (reader.bcun() == StringTable2.Lookup(-2076403887))
                buildingBlock.Behavior = EnumStringConverter.ParseBuildingBlockBehavior(reader.ebys());
            else
                reader.bcuc();
        }
    }

    private void ReadCategory()
    {
        var reader = akhr();

        while (reader.bcub(StringTable2.Lookup(-2076742937)))
        {
            string name = reader.bcun();

            // Gallery and the fcky value come from separate children of the same element, and
            // either may be absent.
            if (name == StringTable2.Lookup(-2076403902)) { buildingBlock.Gallery = EnumStringConverter.ParseBuildingBlockGallery(reader.ebys()); continue; }
            if (name == StringTable2.Lookup(-2076914704)) { buildingBlock.fcky(reader.ebys()); continue; }

            reader.bcuc();
        }
    }

    /// <summary>
    /// Loops with bcuf instead of bcub. Both matching names feed fckx, one through bcuv and the
    /// other through bcuq, and other names pass without a bcuc call.
    /// </summary>
    private void ReadName()
    {
        var reader = akhr();

        while (reader.bcuf())
        {
            string name = reader.bcun();

            if (name == StringTable2.Lookup(-2076403844)) { buildingBlock.fckx(reader.bcuv()); continue; }
            if (name == StringTable2.Lookup(-2076800189)) { buildingBlock.fckx(reader.bcuq()); continue; }
        }
    }

    private void ReadTypes()
    {
        var reader = akhr();

        // The flag from the bcuf loop is applied only after the child loop, so a true flag
        // overrides any type parsed from the children. For example, a child giving some type
        // followed by a true flag leaves Type as All.
        var hasAll = false;
        while (reader.bcuf())
        {
            if (reader.bcun() == StringTable2.Lookup(-2076936327))
                hasAll = reader.bcuv();
        }

        while (reader.bcub(StringTable2.Lookup(-2076747371)))
        {
            if (reader.bcun() == StringTable2.Lookup(-2076907344))
                buildingBlock.Type = EnumStringConverter.ParseBuildingBlockType(reader.ebys());
            else
                reader.bcuc();
        }

        if (hasAll)
            buildingBlock.Type = BuildingBlockType.All;
    }
}
