/*
 * Groups CAD entity values into named blocks per layout while reading a value stream. ReadBlock
 * starts from a value already read and keeps pulling values from the reader: a group-102 value
 * beginning with '{' opens a block, an ENDBLK value closes it, and other values join the open
 * block. The shared dictionary maps each layout to its blocks in opening order.
 */
using SelneNo.CoreExceptions;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using System;
using System.Collections.Generic;

[Label]
internal sealed class CadBlockParser
{
    /// <summary>
    /// Duplicate block names may share a layout list; FindBlockEntity returns the first.
    /// </summary>
    private Dictionary<string, List<NamedLayerSet>> _blocks;

    /// <summary>
    /// Initializes a new instance of the <see cref="CadBlockParser"/> class.
    /// </summary>
    public CadBlockParser()
    {
        _blocks = new Dictionary<string, List<NamedLayerSet>>();
    }

    /// <summary>
    /// Gets the blocks.
    /// </summary>
    public Dictionary<string, List<NamedLayerSet>> GetBlocks()
    {
        // Returns the live dictionary, so changes made by the caller affect later parsing.
        return this._blocks;
    }

    /// <summary>
    /// Sets the blocks.
    /// </summary>
    public void SetBlocks(Dictionary<string, List<NamedLayerSet>> blocks)
    {
        this._blocks = blocks;
    }

    /// <summary>
    /// Gets the block.
    /// </summary>
    public NamedLayerSet FindBlockEntity(string blockName, string layoutName)
    {
        // Throws KeyNotFoundException if layoutName has no entry; a missing block inside an
        // existing entry gives null.
        foreach (NamedLayerSet block in this._blocks[layoutName])
        {
            if (string.Equals(block.GetLayerName(), blockName))
            {
                return block;
            }
        }

        return null;
    }

    internal CadEntityValue ReadBlock(IPageContainer dxfReader, CadEntityValue baseEntityTBD, string layoutName)
    {
        NamedLayerSet blockEntity = null;
        string currentBlok = string.Empty;

        if (!this._blocks.ContainsKey(layoutName))
        {
            this._blocks.Add(layoutName, new List<NamedLayerSet>());
        }

        // Counts blocks opened while an empty block was still open; a later ENDBLK with nothing
        // open uses one up. Example: {A, {B, ENDBLK, ENDBLK passes, while one more ENDBLK with the
        // count at zero throws.
        int bracesCount = 0;

        while (true)
        {
            if (baseEntityTBD.GetEntityAttribute() == CadEntityAttribute.Cad102)
            {
                if (baseEntityTBD.GetRawValue()[0] == '{')
                {
                    if (blockEntity != null)
                    {
                        if (blockEntity.GetLayers().Count > 0)
                        {
                            throw new ImageLoadException("Bad blocks.");
                        }

                        bracesCount++;
                    }

                    // A value of "{BLK1" names the block BLK1, and the block is stored before any
                    // entities arrive.
                    currentBlok = baseEntityTBD.GetRawValue().Remove(0, 1);
                    blockEntity = new NamedLayerSet(currentBlok);
                    this._blocks[layoutName].Add(blockEntity);
                }
                else if (string.Equals(baseEntityTBD.GetRawValue(), "ENDBLK") || string.Equals(baseEntityTBD.GetRawValue(), currentBlok + "ENDBLK"))
                {
                    if (blockEntity == null)
                    {
                        if (bracesCount == 0)
                        {
                            throw new ImageLoadException("Braces mismatch");
                        }

                        bracesCount--;
                    }

                    blockEntity = null;
                }
                else
                {
                    // Other group-102 values end block reading and are returned for the caller to
                    // handle.
                    return baseEntityTBD;
                }
            }
            else
            {
                if (blockEntity == null)
                {
                    // A non-102 value outside any block also ends reading and is returned below.
                    break;
                }

                blockEntity.GetLayers().Add(baseEntityTBD);
            }

            baseEntityTBD = dxfReader.GetHeader();
        }

        return baseEntityTBD;
    }
}
