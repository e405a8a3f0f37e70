/*
 * Maps each character position in text data to the character properties of the run that covers it.
 */
using System.Collections.Generic;

internal class IndexedValueMap
{
    private List<int> mIndexToColorIndex;
    private List<CharacterProperties> colors;

    public IndexedValueMap(PsdTextData palette)
    {
        this.mIndexToColorIndex = new List<int>();
        this.colors = new List<CharacterProperties>();
        this.MapRunsToIndexes(palette);
    }

    public IndexedValueMap()
    {
    }

    public virtual CharacterProperties GetPropertiesAt(int index)
    {
        // A position past the end maps to -1, so the first run's properties are returned.
        int colorIndex = GetIndexAt(index);
        if (colorIndex < 0)
        {
            return this.colors[0];
        }

        return this.colors[colorIndex];
    }

    public virtual int GetIndexAt(int index)
    {
        // When the parameterless constructor was used, colors is null and every lookup returns -1;
        // a negative index is not caught here and reaches the list indexer.
        if (colors == null || index >= mIndexToColorIndex.Count)
        {
            return -1;
        }

        return this.mIndexToColorIndex[index];
    }

    /// <summary>
    /// Run i adds its properties once and its index as many times as its length. Runs of 3 and 2
    /// give positions [0,0,0,1,1]. A zero-length run adds properties but no positions.
    /// </summary>
    private void MapRunsToIndexes(PsdTextData palette)
    {
        int j;
        var pixels = palette.GetRunLengths();
        for (int i = 0; i < pixels.Count; i++)
        {
            int pixelsCount = pixels[i];
            CharacterProperties pixel = palette.GetCharacterProperties(i);
            this.colors.Add(pixel);
            for (j = 0; j < pixelsCount; j++)
            {
                this.mIndexToColorIndex.Add(i);
            }
        }
    }
}
