/*
 * Holds arrays of palettes, levels and brushes and returns one entry by byte index. Each getter
 * throws ArgumentOutOfRangeException when the index is at or past that array's length. A byte
 * cannot be negative, so no lower bound check is needed.
 */
using System;

internal sealed class LookupTables8
{
    private PixelBuffer5[] palettes;
    private PixelRegion[] levels;
    private ElementChain[] brushes;

    private PixelBuffer5[] Palettes
    {
        get => this.palettes;
        set => this.palettes = value;
    }

    private PixelRegion[] Levels
    {
        get => this.levels;
        set => this.levels = value;
    }

    private ElementChain[] Brushes
    {
        get => this.brushes;
        set => this.brushes = value;
    }

    internal PixelBuffer5 GetPalette(byte index)
    {
        if (index >= this.Palettes.Length)
        {
            throw new ArgumentOutOfRangeException();
        }

        return this.Palettes[index];
    }

    internal ElementChain GetBrush(byte index)
    {
        if (index >= this.Brushes.Length)
        {
            throw new ArgumentOutOfRangeException();
        }

        return this.Brushes[index];
    }

    internal PixelRegion GetLevel(byte index)
    {
        if (index >= this.Levels.Length)
        {
            throw new ArgumentOutOfRangeException();
        }

        return this.Levels[index];
    }

    internal byte GetPaletteCount()
    {
        // The length is cast to byte, so 256 entries would report 0.
        return (byte)this.Palettes.Length;
    }
}
