/*
 * Plain mutable state record with public fields and no behavior; it starts with a 100-entry slot
 * array and three slot indices set to -1, below any valid array index.
 */
using System.Collections;

internal sealed class ParserState
{
    public bool IsComplete;

    public GrammarSymbol[] Slots = new GrammarSymbol[100];

    public int FirstSlotIndex = -1;

    public bool IsNested;

    public int SecondSlotIndex = -1;

    public int Position;

    public int Count;

    public IDictionary[] Dictionaries;

    public IRegion Region;

    public int ThirdSlotIndex = -1;

    public int StartIndex;

    public int EndIndex;

    public int LevelIndex;

    public int LevelLimit;

    public string Label;
}
