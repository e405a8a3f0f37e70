/// <summary>
/// Builds, for every tile and component, a pair of one-element ConvolutionBase arrays, either from
/// a configuration parameter or, if that is absent, from what the quantizationTypes grid holds at
/// the same place. With no parameter, each cell takes the same spec level (default, component, tile
/// or tile-component) that quantizationTypes uses there, and picks one of two fixed filter words by
/// testing that grid's value at that level. With a parameter, tokens starting with T or C build a
/// selection and each W token assigns filters to it. A final pass checks every cell against
/// quantizationTypes and either repairs it or throws. The accessors and ToString read the stored
/// pair back through GetSpec.
/// </summary>
internal sealed class GridLayoutLoader : GridBase
{
    public GridLayoutLoader(int tileCount, int componentCount, byte specType, NotationGrid quantizationTypes, ConfigStore config) : base(tileCount, componentCount, specType)
    {
        // Gives config the 'F' key and the names from ConvolutionBase.GetDefaultNames() before any
        // parameter is read.
        config.CheckList('F', ConfigStore.ToNameArray(ConvolutionBase.GetDefaultNames()));
        int tile, comp;
        byte specKind;
        int checkTile, checkComp;
        char firstChar;
        bool[] tileSpec, compSpec;
        string word;
        int specTile, specComp, pairTile, pairComp, firstTileComp, firstCompTile;
        ConvolutionBase[][] filters;
        int countTile, countComp;
        bool isFilterSpecified;
        int defaultSpecCount;
        string parameter = config.GetParameter(StringTable2.Lookup(-2076533097));
        // Records whether an explicit filter parameter exists; the last loop uses it to choose
        // between repairing a mismatched cell and throwing.
        isFilterSpecified = true;
        if (parameter == null) {
            isFilterSpecified = false;
            // With no filter parameter and this flag set, one default is built from a fixed word
            // and the per-cell loop is skipped.
            if (config.GetBooleanParameter(StringTable2.Lookup(-2076501448))) {
                SetDefault(ParseFilters(StringTable2.Lookup(-2076536790)));
                return;
            }
            // The guards in each case mean a shared default, component, tile or cell value is
            // built once, even though many cells reach it.
            for (tile = tileCount - 1; tile >= 0; tile--) {
                for (comp = componentCount - 1; comp >= 0; comp--) {
                    switch (quantizationTypes.GetSpecValueType(tile, comp)) {
                    case 0:
                        if (GetDefault() == null) {
                            if (config.GetBooleanParameter(StringTable2.Lookup(-2076501448))) {
                                SetDefault(ParseFilters(StringTable2.Lookup(-2076536790)));
                            }
                            // The filter word depends on whether quantizationTypes' value at the
                            // same level equals one fixed string; cases 1 to 3 repeat this test at
                            // their own level.
                            if (((string)quantizationTypes.GetDefault()).Equals(StringTable2.Lookup(-2076494977))) {
                                SetDefault(ParseFilters(StringTable2.Lookup(-2076536790)));
                            } else {
                                SetDefault(ParseFilters(StringTable2.Lookup(-2076536771)));
                            }
                        }
                        SpecValueTypes[tile][comp] = 0;
                        break;
                    case 1:
                        if (!IsComponentSpecified(comp)) {
                            if (((string)quantizationTypes.GetComponentDefault(comp)).Equals(StringTable2.Lookup(-2076494977))) {
                                SetComponentDefault(comp, ParseFilters(StringTable2.Lookup(-2076536790)));
                            } else {
                                SetComponentDefault(comp, ParseFilters(StringTable2.Lookup(-2076536771)));
                            }
                        }
                        SpecValueTypes[tile][comp] = 1;
                        break;
                    case 2:
                        if (!IsTileSpecified(tile)) {
                            if (((string)quantizationTypes.GetTileDefault(tile)).Equals(StringTable2.Lookup(-2076494977))) {
                                SetTileDefault(tile, ParseFilters(StringTable2.Lookup(-2076536790)));
                            } else {
                                SetTileDefault(tile, ParseFilters(StringTable2.Lookup(-2076536771)));
                            }
                        }
                        SpecValueTypes[tile][comp] = 2;
                        break;
                    case 3:
                        if (!IsTileComponentSpecified(tile, comp)) {
                            if (((string)quantizationTypes.GetTileComponentValue(tile, comp)).Equals(StringTable2.Lookup(-2076494977))) {
                                SetTileComponentValue(tile, comp, ParseFilters(StringTable2.Lookup(-2076536790)));
                            } else {
                                SetTileComponentValue(tile, comp, ParseFilters(StringTable2.Lookup(-2076536771)));
                            }
                        }
                        SpecValueTypes[tile][comp] = 3;
                        break;
                    default:
                        // Spec types outside 0 to 3 are rejected.
                        throw new System.ArgumentException(StringTable2.Lookup(-2076536793));
                    }
                }
            }
            return;
        }
        // specKind tracks the current selection: 0 none, 1 components only, 2 tiles only, 3
        // tile-component pairs.
        ErrorReporter2.TextTokenizer tokenizer = new ErrorReporter2.TextTokenizer(parameter);
        specKind = 0;
        tileSpec = null;
        compSpec = null;
        while (tokenizer.HasMoreTokens()) {
            word = tokenizer.NextToken();
            firstChar = word[0];
            switch (firstChar) {
            case 'T':
            case 't':
                // The result is read below as a per-tile mask, with true marking a selected tile.
                tileSpec = GridBase.ParseIndices(word, TileCount);
                // A T after a C selects pairs. For example, with "t0 c1 w…", T sets 2, C raises it
                // to 3, and W fills only cell (0,1).
                if (specKind == 1) {
                    specKind = 3;
                } else {
                    specKind = 2;
                }
                break;
            case 'C':
            case 'c':
                compSpec = GridBase.ParseIndices(word, ComponentCount);
                if (specKind == 2 || specKind == 3) {
                    specKind = 3;
                } else {
                    specKind = 1;
                }
                break;
            case 'W':
            case 'w':
                // With the same flag as above, a W token equal to the second fixed word is
                // rejected, whatever its case.
                if (config.GetBooleanParameter(StringTable2.Lookup(-2076501448)) && word.ToUpper().Equals(StringTable2.Lookup(-2076536771).ToUpper())) {
                    throw new System.ArgumentException(StringTable2.Lookup(-2076536710));
                }
                filters = ParseFilters(word);
                // A W with no preceding T or C sets the overall default.
                if (specKind == 0) {
                    SetDefault(filters);
                } else if (specKind == 2) {
                    for (specTile = tileSpec.Length - 1; specTile >= 0; specTile--) {
                        if (tileSpec[specTile]) {
                            SetTileDefault(specTile, filters);
                        }
                    }
                } else if (specKind == 1) {
                    for (specComp = compSpec.Length - 1; specComp >= 0; specComp--) {
                        if (compSpec[specComp]) {
                            SetComponentDefault(specComp, filters);
                        }
                    }
                } else {
                    for (pairTile = tileSpec.Length - 1; pairTile >= 0; pairTile--) {
                        for (pairComp = compSpec.Length - 1; pairComp >= 0; pairComp--) {
                            if (tileSpec[pairTile] && compSpec[pairComp]) {
                                SetTileComponentValue(pairTile, pairComp, filters);
                            }
                        }
                    }
                }
                // Clearing the selection here ties each T or C selection to the next W only. For
                // example, "t0 wA wB" gives tile 0 filters A and makes B the default.
                specKind = 0;
                tileSpec = null;
                compSpec = null;
                break;
            default:
                // Any token that does not start with T, C or W throws, with the token added to the
                // message.
                throw new System.ArgumentException(string.Concat(StringTable2.Lookup(-2076505478), word));
            }
        }
        // If no W token set a default, one is still needed; first count the cells that still rely
        // on it (type 0).
        if (GetDefault() == null) {
            defaultSpecCount = 0;
            for (countTile = tileCount - 1; countTile >= 0; countTile--) {
                for (countComp = componentCount - 1; countComp >= 0; countComp--) {
                    if (SpecValueTypes[countTile][countComp] == 0) {
                        defaultSpecCount++;
                    }
                }
            }
            // If any cell uses the default, it is built from quantizationTypes' default. Otherwise
            // cell (0,0)'s filters become the default, and the level that supplied them is cleared
            // below.
            if (defaultSpecCount != 0) {
                if (((string)quantizationTypes.GetDefault()).Equals(StringTable2.Lookup(-2076494977))) {
                    SetDefault(ParseFilters(StringTable2.Lookup(-2076536790)));
                } else {
                    SetDefault(ParseFilters(StringTable2.Lookup(-2076536771)));
                }
            } else {
                // For example, if (0,0) took its filters from a tile-0 entry (type 2), each cell
                // of tile 0 with type 2 becomes type 0, and tile 0's own entry is cleared, since
                // the default now holds those filters.
                SetDefault(GetTileComponentValue(0, 0));
                switch (SpecValueTypes[0][0]) {
                case 2:
                    for (firstTileComp = componentCount - 1; firstTileComp >= 0; firstTileComp--) {
                        if (SpecValueTypes[0][firstTileComp] == 2) {
                            SpecValueTypes[0][firstTileComp] = 0;
                        }
                    }
                    TileDefaults[0] = null;
                    break;
                case 1:
                    for (firstCompTile = tileCount - 1; firstCompTile >= 0; firstCompTile--) {
                        if (SpecValueTypes[firstCompTile][0] == 1) {
                            SpecValueTypes[firstCompTile][0] = 0;
                        }
                    }
                    ComponentDefaults[0] = null;
                    break;
                // For a type-3 origin, only cell (0,0) is moved to the default and its entry in
                // TileComponentValues is cleared.
                case 3:
                    SpecValueTypes[0][0] = 0;
                    TileComponentValues[StringTable2.Lookup(-2076506083)] = null;
                    break;
                }
            }
        }
        // For each cell, the quantizationTypes string test must agree with AllCellsResolved. With
        // no parameter, a mismatched cell is overridden with the matching fixed word. With a
        // parameter, the mismatch throws, naming the tile and component.
        for (checkTile = tileCount - 1; checkTile >= 0; checkTile--) {
            for (checkComp = componentCount - 1; checkComp >= 0; checkComp--) {
                if (((string)quantizationTypes.GetTileComponentValue(checkTile, checkComp)).Equals(StringTable2.Lookup(-2076494977))) {
                    if (!AllCellsResolved(checkTile, checkComp)) {
                        if (!isFilterSpecified) {
                            SetTileComponentValue(checkTile, checkComp, ParseFilters(StringTable2.Lookup(-2076536790)));
                        } else {
                            throw new System.ArgumentException(string.Concat(new string[]{StringTable2.Lookup(-2076536656), checkTile.ToString(), StringTable2.Lookup(-2076897292), checkComp.ToString(), StringTable2.Lookup(-2076536617)}));
                        }
                    }
                } else if (AllCellsResolved(checkTile, checkComp)) {
                    if (!isFilterSpecified) {
                        SetTileComponentValue(checkTile, checkComp, ParseFilters(StringTable2.Lookup(-2076536771)));
                    } else {
                        throw new System.ArgumentException(string.Concat(new string[]{StringTable2.Lookup(-2076536656), checkTile.ToString(), StringTable2.Lookup(-2076897292), checkComp.ToString(), StringTable2.Lookup(-2076536028)}));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Both rows receive a new instance of the same type, each in a one-element array, so callers
    /// always see two rows of length one.
    /// </summary>
    private ConvolutionBase[][] ParseFilters(string word)
    {
        ConvolutionBase[][] filters = new ConvolutionBase[2][];
        for (int i = 0; i < 2; i++) {
            filters[i] = new ConvolutionBase[1];
        }
        // Upper-casing both sides makes the match ignore case. W tokens arrive here whole, so the
        // full token must match a fixed word.
        if (word.ToUpper().Equals(StringTable2.Lookup(-2076536790).ToUpper())) {
            filters[0][0] = new LiftingWavelet();
            filters[1][0] = new LiftingWavelet();
            return filters;
        }
        if (word.ToUpper().Equals(StringTable2.Lookup(-2076536771).ToUpper())) {
            filters[0][0] = new InactiveCell();
            filters[1][0] = new InactiveCell();
            return filters;
        }
        // Any other word throws, with the word added to the message.
        throw new System.ArgumentException(string.Concat(StringTable2.Lookup(-2076535880), word));
    }
    /// <summary>
    /// Reads the border width from the first filter of row 0 only.
    /// </summary>
    public int GetCellValue(int tile, int component)
    {
        return ((ConvolutionBase[][])GetSpec(tile, component))[0][0].GetBorderWidth();
    }
    /// <summary>
    /// Row 0 of the stored pair; GetSecondaryCells returns row 1.
    /// </summary>
    public ConvolutionBase[] GetPrimaryCells(int tile, int component)
    {
        return ((ConvolutionBase[][])GetSpec(tile, component))[0];
    }
    public ConvolutionBase[] GetSecondaryCells(int tile, int component)
    {
        return ((ConvolutionBase[][])GetSpec(tile, component))[1];
    }
    public override string ToString()
    {
        string result = string.Empty;
        // A header holding both counts comes first. Then each cell lists its row 0 entries, then
        // its row 1 entries; a null entry adds only the separator because of the ?. operator.
        result = result + StringTable2.Lookup(-2076535844) + TileCount.ToString() + StringTable2.Lookup(-2076535858) + ComponentCount.ToString() + StringTable2.Lookup(-2076535816);
        for (int tile = 0; tile < TileCount; tile++) {
            for (int comp = 0; comp < ComponentCount; comp++) {
                ConvolutionBase[][] filters = (ConvolutionBase[][])GetSpec(tile, comp);
                result = result + StringTable2.Lookup(-2076535817) + tile.ToString() + StringTable2.Lookup(-2076535827) + comp.ToString() + StringTable2.Lookup(-2076507139);
                result += StringTable2.Lookup(-2076536293);
                for (int i = 0; i < filters[0].Length; i++) {
                    result = result + StringTable2.Lookup(-2076895500) + filters[0][i]?.ToString();
                }
                result += StringTable2.Lookup(-2076536303);
                for (int j = 0; j < filters[1].Length; j++) {
                    result = result + StringTable2.Lookup(-2076895500) + filters[1][j]?.ToString();
                }
                result += StringTable2.Lookup(-2076895631);
            }
        }
        return result;
    }
    /// <summary>
    /// True only when each primary filter and the secondary filter at the same index both report
    /// IsMerged. An empty primary row gives true.
    /// </summary>
    public bool AllCellsResolved(int tile, int component)
    {
        ConvolutionBase[] primary = GetPrimaryCells(tile, component);
        ConvolutionBase[] secondary = GetSecondaryCells(tile, component);
        // The loop indexes secondary by primary's length, so both rows must be the same length.
        // ParseFilters makes both rows one element long.
        for (int i = primary.Length - 1; i >= 0; i--) {
            if (!primary[i].IsMerged() || !secondary[i].IsMerged()) {
                return false;
            }
        }
        return true;
    }
}
