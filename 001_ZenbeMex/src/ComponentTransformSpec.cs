/*
 * Chooses a string value for the image default and for each tile, based on the per-component
 * filter types held by a FilterSpec and an optional option string read from the parameters. With
 * no option, each choice comes from the filter types alone: differing types give one value, an
 * all-type-0 set gives a second, and any other shared type gives a third obtained from
 * StringDecoder. With an option, its tokens set the default or selected tiles, and any tiles left
 * unset are derived from their filters as in the no-option case. A final pass then keeps, switches
 * or rejects tile values that disagree with the tile's filters. GetCommonFilterType supplies the
 * single shared filter type that the option path and the final pass rely on.
 */
using System;
using TextUtilities;

/// <summary>
/// Stores its choices through the inherited SetDefault and SetTileDefault, and reads them back with
/// GetDefault, GetTileDefault and IsTileDefaultSet.
/// </summary>
internal sealed class ComponentTransformSpec : ModuleSpec, IModuleSpec
{
    /// <summary>
    /// Every filter lookup below reads entry [0][0] without a check, so the filters must hold that
    /// entry for each component default and tile component that is read.
    /// </summary>
    public ComponentTransformSpec(int tiles, int components, byte type, FilterSpec filters, ParameterList parameters) : base(tiles, components, type)
    {
        int tile = default(int);
        int remainingTile = default(int);
        int checkTile = default(int);
        byte state = default(byte);
        int selectedTile = default(int);
        bool[] selectedTiles = default(bool[]);
        int component = default(int);
        int tileComponent = default(int);
        int remainingComponent = default(int);
        int compareIndex = default(int);
        int tileCompareIndex = default(int);
        string token = default(string);
        int index = default(int);
        // A null result selects the path driven purely by filter types; any other value is
        // tokenized below.
        string option = parameters.GetParameter("n=\"g");
        int[] defaultTypes = default(int[]);
        FilterType[][] defaultFilters = default(FilterType[][]);
        int[] tileTypes = default(int[]);
        FilterType[][] tileFilters = default(FilterType[][]);
        int[] remainingTypes = default(int[]);
        FilterType[][] remainingFilters = default(FilterType[][]);
        bool mixedDefault = default(bool);
        bool mixedTile = default(bool);
        if (option == null)
        {
            // With fewer than three components the mixed-type value becomes the default and the
            // method returns before any tile is assigned.
            if (components < 3)
            {
                SetDefault("8{p\\sD");
                return;
            }
            // When this flag is true the decoded value becomes the default and, as in the case
            // above, the per-tile loop is skipped.
            if (parameters.GetBooleanParameter("-Un9"))
            {
                SetDefault(StringDecoder.Decode(-746276211));
                return;
            }
            // Only the first three component defaults are read and compared, even if more
            // components exist; the array is sized by componentCount, so it needs at least three
            // entries.
            defaultTypes = new int[this.componentCount];
            component = 0;
            while (component < 3)
            {
                defaultFilters = (FilterType[][])filters.GetComponentDefault(component);
                defaultTypes[component] = defaultFilters[0][0].GetFilterType();
                component++;
            }
            mixedDefault = false;
            compareIndex = 1;
            while (compareIndex < 3)
            {
                if (defaultTypes[compareIndex] != defaultTypes[0])
                {
                    mixedDefault = true;
                }
                compareIndex++;
            }
            // Worked case: default types {0,0,0} pick the type-0 value, {2,2,2} pick the decoded
            // value, and {0,1,0} pick the mixed-type value.
            if (mixedDefault)
            {
                SetDefault("8{p\\sD");
            }
            else
            {
                defaultFilters = (FilterType[][])filters.GetComponentDefault(0);
                if (defaultFilters[0][0].GetFilterType() == 0)
                {
                    SetDefault("{sKiF~s\\MAG3yv");
                }
                else
                {
                    SetDefault(StringDecoder.Decode(-746276211));
                }
            }
            // Each tile repeats the same three-component test on its own filter values and gets
            // its own value, independent of the default chosen above.
            tile = 0;
            while (tile < tiles)
            {
                tileTypes = new int[this.componentCount];
                tileComponent = 0;
                while (tileComponent < 3)
                {
                    tileFilters = (FilterType[][])filters.GetTileComponentValue(tile, tileComponent);
                    tileTypes[tileComponent] = tileFilters[0][0].GetFilterType();
                    tileComponent++;
                }
                mixedTile = false;
                tileCompareIndex = 1;
                // Compares only the first three entries, the ones that were filled, matching the
                // default check above.
                while (tileCompareIndex < 3)
                {
                    if (tileTypes[tileCompareIndex] != tileTypes[0])
                    {
                        mixedTile = true;
                    }
                    tileCompareIndex++;
                }
                if (mixedTile)
                {
                    SetTileDefault(tile, "8{p\\sD");
                }
                else
                {
                    tileFilters = (FilterType[][])filters.GetTileComponentValue(tile, 0);
                    if (tileFilters[0][0].GetFilterType() == 0)
                    {
                        SetTileDefault(tile, "{sKiF~s\\MAG3yv");
                    }
                    else
                    {
                        SetTileDefault(tile, StringDecoder.Decode(-746276211));
                    }
                }
                tile++;
            }
            return;
        }
        // Tokens are handled in order, and a tile-selection token affects only the token that
        // follows it, because state and selection are reset after every other token.
        StringTokenizer tokenizer = new StringTokenizer(option);
        state = 0;
        selectedTiles = null;
        while (tokenizer.HasMoreTokens())
        {
            token = tokenizer.NextToken();
            switch (token[0])
            {
            // Parses tile indices against tileCount into a flag array; state 2 makes the next
            // transform token apply to those tiles rather than to the default.
            case 't':
                selectedTiles = ModuleSpecHelper.ParseIndices(token, this.tileCount);
                if (state == 1)
                {
                    state = 3;
                    continue;
                }
                state = 2;
                continue;
            // Any token starting with 'c' is rejected outright.
            case 'c':
                throw new ArgumentException("CLXNQCue{nxΰ{xv\\[Kc}");
            }
            if (token.Equals("filtercolumn"))
            {
                switch (state)
                {
                case 0:
                    SetDefault("8{p\\sD");
                    break;
                case 2:
                    // Walks the selected tiles from the highest index down and assigns the
                    // mixed-type value to each flagged one.
                    for (index = selectedTiles.Length - 1; index >= 0; index--)
                    {
                        if (selectedTiles[index])
                        {
                            SetTileDefault(index, "8{p\\sD");
                        }
                    }
                    break;
                }
            }
            else if (token.Equals("filtercolumn2"))
            {
                // Rejected when there are fewer than three components, before any value is set.
                if (components < 3)
                {
                    throw new ArgumentException("\u001a|OKL>K|[xv6|LMunC3\u001a");
                }
                switch (state)
                {
                case 0:
                    SetDefault(StringDecoder.Decode(-746276211));
                    break;
                case 2:
                    for (selectedTile = selectedTiles.Length - 1; selectedTile >= 0; selectedTile--)
                    {
                        if (selectedTiles[selectedTile])
                        {
                            // A tile whose components all share type 1 gets the decoded value, and
                            // any other shared type gets the type-0 value; mixed types make
                            // GetCommonFilterType throw, so the constructor fails.
                            if (GetCommonFilterType(selectedTile, filters) == 1)
                            {
                                SetTileDefault(selectedTile, StringDecoder.Decode(-746276211));
                            }
                            else
                            {
                                SetTileDefault(selectedTile, "{sKiF~s\\MAG3yv");
                            }
                        }
                    }
                    break;
                }
            }
            else
            {
                // Reached for any token that is not a selection, a 'c' token or one of the two
                // transform names; the message carries the whole option string, not just the bad
                // token.
                throw new ArgumentException("Unknown filter type: " + option);
            }
            // Reset so that a later transform token without its own tile selection applies to the
            // default.
            state = 0;
            selectedTiles = null;
        }
        // When the option set only tile values, the default falls back to the mixed-type value,
        // and tiles not reported as set are derived from their filters exactly as in the no-option
        // path.
        if (GetDefault() == null)
        {
            SetDefault("8{p\\sD");
            remainingTile = 0;
            while (remainingTile < tiles)
            {
                if (!IsTileDefaultSet(remainingTile))
                {
                    remainingTypes = new int[this.componentCount];
                    remainingComponent = 0;
                    while (remainingComponent < 3)
                    {
                        remainingFilters = (FilterType[][])filters.GetTileComponentValue(remainingTile, remainingComponent);
                        remainingTypes[remainingComponent] = remainingFilters[0][0].GetFilterType();
                        remainingComponent++;
                    }
                    bool mixedRemaining = false;
                    index = 1;
                    // Same comparison over the first three components as above.
                    while (index < 3)
                    {
                        if (remainingTypes[index] != remainingTypes[0])
                        {
                            mixedRemaining = true;
                        }
                        index++;
                    }
                    if (mixedRemaining)
                    {
                        SetTileDefault(remainingTile, "8{p\\sD");
                    }
                    else
                    {
                        remainingFilters = (FilterType[][])filters.GetTileComponentValue(remainingTile, 0);
                        if (remainingFilters[0][0].GetFilterType() == 0)
                        {
                            SetTileDefault(remainingTile, "{sKiF~s\\MAG3yv");
                        }
                        else
                        {
                            SetTileDefault(remainingTile, StringDecoder.Decode(-746276211));
                        }
                    }
                }
                remainingTile++;
            }
        }
        // Runs from the last tile down and checks every tile value other than the mixed-type one
        // against the tile's common filter type; mixed filters throw inside GetCommonFilterType.
        for (checkTile = tiles - 1; checkTile >= 0; checkTile--)
        {
            if (!((string)GetTileDefault(checkTile)).Equals("8{p\\sD"))
            {
                // The decoded value is kept for common type 1. For type 0 it is replaced by the
                // type-0 value, unless IsTileDefaultSet reports the tile as set, which is an
                // error. Any other type is rejected.
                if (((string)GetTileDefault(checkTile)).Equals(StringDecoder.Decode(-746276211)))
                {
                    switch (GetCommonFilterType(checkTile, filters))
                    {
                    case 1:
                        continue;
                    case 0:
                        if (IsTileDefaultSet(checkTile))
                        {
                            throw new ArgumentException("XP|Φ~vz" + checkTile.ToString());
                        }
                        SetTileDefault(checkTile, "{sKiF~s\\MAG3yv");
                        continue;
                    default:
                        throw new ArgumentException("^x]pSK)\u001aJzKvxω^{nxΰ{xv\\[Kc}");
                    }
                }
                // Any other value is kept for common type 0 and switched to the decoded value for
                // type 1 when the tile is not reported as set. A set tile with type 1 throws, with
                // the tile index appended to the message.
                switch (GetCommonFilterType(checkTile, filters))
                {
                case 0:
                    break;
                case 1:
                    if (IsTileDefaultSet(checkTile))
                    {
                        throw new ArgumentException("gSPqW~AJz5T^,Êωvv^P" + checkTile.ToString());
                    }
                    SetTileDefault(checkTile, StringDecoder.Decode(-746276211));
                    break;
                default:
                    throw new ArgumentException("^x]pSK)\u001aJzKvxω^{nxΰ{xv\\[Kc}");
                }
            }
        }
    }

    /// <summary>
    /// Returns the filter type shared by every component of a tile, reading component defaults when
    /// tile is -1. Unlike the constructor's checks it compares all componentCount components, so a
    /// fourth component with a different type throws here even if the first three agree. Example:
    /// types {1,1,1} return 1, while {1,0,1} throws ArgumentException.
    /// </summary>
    private int GetCommonFilterType(int tile, FilterSpec filters)
    {
        int component = default(int);
        int[] types = new int[this.componentCount];
        component = 0;
        while (component < this.componentCount)
        {
            FilterType[][] componentFilters = default(FilterType[][]);
            if (tile == -1)
            {
                componentFilters = (FilterType[][])filters.GetComponentDefault(component);
            }
            else
            {
                componentFilters = (FilterType[][])filters.GetTileComponentValue(tile, component);
            }
            // Only entry [0][0] of each component's filter array is taken as that component's
            // type.
            types[component] = componentFilters[0][0].GetFilterType();
            component++;
        }
        bool mixed = false;
        for (int i = 1; i < this.componentCount; i++)
        {
            if (types[i] != types[0])
            {
                mixed = true;
            }
        }
        if (mixed)
        {
            throw new ArgumentException("NAHqJ,P~Cx5T^ωpvLMunCx@z\\>񉰒C~zqū");
        }
        // With a single component the comparison loop never runs and that component's type is
        // returned directly.
        return types[0];
    }
}
