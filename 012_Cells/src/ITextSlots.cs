/*
 * Indexed collection contract for ITextSlot with a count, AddSlot and Clear. The IndexerName
 * attribute exposes the indexer under the name celx.
 */
using System.Drawing;

internal interface ITextSlots
{
    int Count { get; }

    [System.Runtime.CompilerServices.IndexerName("celx")]
    ITextSlot this[int i] { get; }

    ITextSlot AddSlot(string dataLabel, Font font, Color color, IFlagSet ce, hbt position, double angle);

    void Clear();
}
