/*
 * Keeps four per-level cells in step with per-level settings from LookupCache and hands them out
 * as a read-only list. Refresh replaces a level's cell only when its enabled state flips, using
 * the cell's name as the marker of which state it was built for. It then copies values, boolean
 * flags and x/y direction pairs from the level's SessionConfig into the cell. GetItems refreshes
 * first, so callers see values as of their call.
 */
using System.Collections.Generic;

internal sealed class BorderGrid : IListProvider
{
    private readonly IList<ObservableDocumentBase> view;
    /// <summary>
    /// Owns the cells; view wraps this same list, so a cell replaced here shows through view
    /// without rebuilding it.
    /// </summary>
    private readonly List<ObservableDocumentBase> cells = new List<ObservableDocumentBase>();

    internal BorderGrid()
    {
        view = cells.AsReadOnly();
        // Every level starts as a disabled cell with no values or flags, named DisabledName so the
        // first Refresh can detect a switch to enabled.
        for (int level = 0; level < 4; level++)
        {
            cells.Add(new BorderCell(level, 0, 0));
            cells[level].SetName(DisabledName);
        }
    }

    private static readonly string EnabledName = StringTable2.Lookup(-2077896378);
    private static readonly string DisabledName = StringTable2.Lookup(-2077896339);

    public void Refresh()
    {
        for (int level = 0; level < 4; level++)
        {
            int channelIndex;
            float x;
            float y;
            int valueIndex;
            int flagIndex;
            IndexKind valueKind;
            SlotIndex slot;
            int targetIndex;
            IndexKind targetKind;
            ChannelId channel;
            LevelKey key = LookupCache.GetNameEntry(level);
            // The value count reserves two slots per tertiary channel after the primary slots,
            // e.g. primary 3 and tertiary 2 give 3 + 2*2 = 7 values.
            if (key.IsEnabled() && cells[level].GetUrl() == DisabledName)
            {
                cells[level] = new BorderCell(level, key.GetPrimary() + 2 * key.GetTertiary(), key.GetSecondary());
                cells[level].SetName(EnabledName);
            }
            else
            {
                if (!key.IsEnabled() && cells[level].GetUrl() != DisabledName)
                {
                    cells[level] = new BorderCell(level, 0, 0);
                    cells[level].SetName(DisabledName);
                }
            }
            SessionConfig config = LookupCache.GetTypeEntry(level);
            for (valueIndex = 0; valueIndex < key.GetPrimary(); valueIndex++)
            {
                valueKind = (IndexKind)valueIndex;
                cells[level].SetValue(valueKind, config.epcn(valueKind));
            }
            for (flagIndex = 0; flagIndex < key.GetSecondary(); flagIndex++)
            {
                slot = (SlotIndex)flagIndex;
                cells[level].SetFlag(slot, config.epcn(slot) == BorderState.cvrc);
            }
            for (channelIndex = 0; channelIndex < key.GetTertiary(); channelIndex++)
            {
                // Channel pairs follow the primary slots, x then y: with primary 3, channel 1
                // writes slots 5 and 6; a pair starting at 11 or beyond is skipped.
                targetIndex = key.GetPrimary() + 2 * channelIndex;
                if (targetIndex < 11)
                {
                    channel = (ChannelId)channelIndex;
                    CellFlags flags = config.epcn(channel);
                    targetKind = (IndexKind)targetIndex;
                    // Each axis starts at 0 and each flag moves it by 1, so opposing flags cancel:
                    // axxm and axxl both set leave y at 0.
                    x = 0f;
                    y = 0f;
                    if (flags.axxm())
                        y -= 1f;
                    if (flags.axxl())
                        y += 1f;
                    if (flags.axxn())
                        x -= 1f;
                    if (flags.axxo())
                        x += 1f;
                    cells[level].SetValue(targetKind, x);
                    cells[level].SetValue((IndexKind)((int)targetKind + 1), y);
                }
            }
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public System.Collections.Generic.IList<ObservableDocumentBase> GetItems()
    {
        Refresh();
        return view;
    }

    private sealed class BorderCell : ObservableDocumentBase
    {
        public BorderCell(int level, int valueCount, int flagCount) : base(level, valueCount, flagCount)
        {
        }
    }
}
