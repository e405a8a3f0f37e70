/*
 * Implements ISymbolTable over a BinaryStreamReader and a UintValueHolder, both stored exactly as
 * the constructor receives them.
 */
using System.Collections.Generic;

internal sealed class ResolverProvider : ISymbolTable
{
    #region Fields

    private BinaryStreamReader reader;

    private UintValueHolder valueHolder;

    #endregion

    #region Constructors

    public ResolverProvider(BinaryStreamReader reader, UintValueHolder valueHolder)
    {
        this.reader = reader;
        this.valueHolder = valueHolder;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Builds a new, empty SortedDictionary on every call, so entries a caller adds are not seen by
    /// the next call.
    /// </summary>
    public SortedDictionary<string, FontTableWriter2.TableEntry> GetEntries()
    {
        return new SortedDictionary<string, FontTableWriter2.TableEntry>();
    }

    public SlotStore GetIndex()
    {
        return GetIndex();
    }

    #endregion
}
