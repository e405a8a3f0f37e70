/// <summary>
/// Fills seven counter entries of an encoder state with indices into eight candidate values derived
/// from the decoder's auxiliary bytes. Entries 0 and 3 are set to Level and Quality. The other
/// entries are chosen by comparing the values with a threshold. Any entry still unset at the end
/// takes the index of the smallest value.
/// </summary>
internal sealed class PaletteSlotAssigner {
    private readonly BlockDecoder2 decoder;
    /// <summary>
    /// Holds target entries plus one, so these name counters 1, 2, 4, 5 and 6.
    /// </summary>
    private readonly int[] slotOrder = new int[]{2, 3, 5, 6, 7};
    public PaletteSlotAssigner(BlockDecoder2 decoder) {
        this.decoder = decoder;
    }
    public void AssignSlots(EncoderState state, DecoderState6 decoderState, BlockFrame frame) {
        int slot;
        bool[] used;
        int[] values;
        int threshold;
        int i;
        int j;
        int k;
        int m;
        int orderIndex;
        int lowest;
        int target;
        int value;
        int levelValue;
        for (m = 0; m < 7; m++) {
            state.Counters[m] = -1;
        }
        state.Counters[0] = state.Level;
        state.Counters[3] = state.Quality;
        used = new bool[8];
        int u;
        for (u = 0; u < 8; u++) {
            used[u] = false;
        }
        used[state.Level] = true;
        used[state.Quality] = true;
        // Shift binds looser than subtraction, so this is 1 << (cmke - 1), for example 128 when
        // cmke is 8. Each value is this threshold plus the decoded offset.
        threshold = 1 << frame.cmke - 1;
        values = new int[8];
        for (i = 0; i < 8; i++) {
            values[i] = (int)(threshold + decoder.djcb.dbxm(decoderState.GetAuxBytes()[i], state.GreenChannel));
        }
        levelValue = values[state.Level];
        // Both the level slot and the quality slot must fall below the threshold; otherwise
        // validation fails.
        if (levelValue >= threshold) {
            throw new ValidationException3(StringTable.GetString(1523015400));
        }
        if (values[state.Quality] >= threshold) {
            throw new ValidationException3(StringTable.GetString(1523015324));
        }
        lowest = -1;
        int highest = -1;
        // The largest unused value at or above the threshold goes to entry 6. The two smallest
        // that remain at or above it go to entries 4 and 5.
        slot = FindHighestAtOrAbove(used, values, threshold, ref highest);
        if (slot >= 0) {
            state.Counters[6] = slot;
            used[slot] = true;
        }
        slot = FindLowestAtOrAbove(used, values, threshold, ref lowest);
        if (slot >= 0) {
            state.Counters[4] = slot;
            used[slot] = true;
        }
        slot = FindLowestAtOrAbove(used, values, threshold, ref lowest);
        if (slot >= 0) {
            state.Counters[5] = slot;
            used[slot] = true;
        }
        // Entries 1 and 2, and any of 4 to 6 still unset, each take the largest unused value below
        // the threshold.
        for (orderIndex = 0; orderIndex < 5; orderIndex++) {
            target = slotOrder[orderIndex];
            if (state.Counters[target - 1] < 0) {
                slot = FindHighestBelow(used, values, threshold, ref levelValue);
                if (slot >= 0) {
                    state.Counters[target - 1] = slot;
                    used[slot] = true;
                }
            }
        }
        slot = -1;
        // The fallback is the index of the smallest of all eight values, used or not, taking the
        // earliest index on ties.
        for (j = 0; j < 8; j++) {
            value = values[j];
            if (slot < 0 || value < lowest) {
                slot = j;
                lowest = value;
            }
        }
        for (k = 0; k < 7; k++) {
            if (state.Counters[k] < 0) {
                state.Counters[k] = slot;
            }
        }
    }
    /// <summary>
    /// The value passed in as best never blocks a result, because the first unused match is always
    /// taken. The comparison is &gt;=, so among equal values the later index wins.
    /// </summary>
    private int FindHighestAtOrAbove(bool[] used, int[] values, int threshold, ref int best) {
        int result = -1;
        for (int i = 0; i < 8; i++) {
            int value = values[i];
            if (!used[i] && value >= threshold) {
                if (result < 0 || value >= best) {
                    result = i;
                    best = value;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Strict &lt; means that among equal values the earliest index wins.
    /// </summary>
    private int FindLowestAtOrAbove(bool[] used, int[] values, int threshold, ref int best) {
        int result = -1;
        for (int i = 0; i < 8; i++) {
            int value = values[i];
            if (!used[i] && value >= threshold) {
                if (result < 0 || value < best) {
                    result = i;
                    best = value;
                }
            }
        }
        return result;
    }
    private int FindHighestBelow(bool[] used, int[] values, int threshold, ref int best) {
        int result = -1;
        for (int i = 0; i < 8; i++) {
            int value = values[i];
            if (!used[i] && value < threshold) {
                if (result < 0 || value >= best) {
                    result = i;
                    best = value;
                }
            }
        }
        return result;
    }
}
