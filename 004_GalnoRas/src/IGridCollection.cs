/*
 * Mutable collection of ICharacter entries with a settable count and an int indexer, whose rows
 * come back as an ILineCollection. Every Add, Insert, SetRows and Resize method returns
 * IGridCollection, so calls can be chained. These methods add or insert characters keyed by a
 * char, a name or an index, add rows or string pairs, insert a named range from a list, and resize
 * to a row and column count.
 */
using System.Collections.Generic;

internal interface IGridCollection
{
    int GetCount();

    void SetCount(int count);

    ICharacter this[int index] { get; set; }

    ILineCollection GetRows();

    IGridCollection Add(ICharacter character);

    IGridCollection AddRow(ILineCollection row);

    IGridCollection AddChar(char value, ICharacter character);

    IGridCollection AddCharAt(char value, int index, ICharacter character);

    IGridCollection AddNamed(string name, ICharacter character);

    IGridCollection InsertChar(int index, char value, ICharacter character);

    IGridCollection InsertNamed(int index, string name, ICharacter character);

    IGridCollection InsertRange(int index, string name, int count, IList<ICharacter> characters);

    IGridCollection AddPair(string first, string second);

    IGridCollection SetRows(int index, char value, ICharacter character);

    IGridCollection Resize(int rows, int columns);
}
