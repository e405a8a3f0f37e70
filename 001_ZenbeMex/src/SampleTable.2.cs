/// <summary>
/// Table of width and height pairs stored at four scopes: default (0), per component (1), per tile
/// (2) and per tile and component (3); GetWidth and GetHeight use the same codes. The config
/// constructor reads a parameter string token by token. A token starting with 't' or 'c' selects
/// tile or component indices, and each following pair of numbers is checked and stored for the
/// current scope. Every stored pair also updates the largest width and height, which start at 0.
/// </summary>
internal sealed class SampleTable : GridBase {
    private int maxWidth;
    private int maxHeight;
    /// <summary>
    /// Stores no entries, so both maxima stay 0 until entries are added.
    /// </summary>
    public SampleTable(int tileCount, int componentCount, byte specType) : base(tileCount, componentCount, specType) {
    }
    public SampleTable(int tileCount, int componentCount, byte specType, ConfigStore config) : base(tileCount, componentCount, specType) {
        int[] dims;
        int tile, component;
        string word;
        byte currentType;
        bool[] tileSpec, componentSpec;
        int limit;
        ErrorReporter2.TextTokenizer tokenizer;
        bool isFirst = true;
        // The tokens come from one named parameter in the config store.
        tokenizer = new ErrorReporter2.TextTokenizer(config.GetParameter(StringTable2.Lookup(-2076498053)));
        // Scope code 0 means no 't' or 'c' token has been seen yet.
        currentType = 0;
        tileSpec = null;
        componentSpec = null;
        word = null;
        while (tokenizer.HasMoreTokens()) {
            word = tokenizer.NextToken();
            char first = word[0];
            // A tile token after a component-only scope makes the scope combined (3); otherwise it
            // becomes tile-only (2), even straight after a combined scope. For example, "t0 c1"
            // ends combined, while "t0 c1 t2" drops back to tile-only.
            if (first == 't') {
                tileSpec = GridBase.ParseIndices(word, TileCount);
                if (currentType == 1) {
                    currentType = 3;
                    continue;
                }
                currentType = 2;
                continue;
            }
            // A component token after any tile scope makes it combined (3); otherwise it becomes
            // component-only (1). For example, "c1 t0" also ends combined.
            if (first == 'c') {
                componentSpec = GridBase.ParseIndices(word, ComponentCount);
                if (currentType == 2 || currentType == 3) {
                    currentType = 3;
                    continue;
                }
                currentType = 1;
                continue;
            }
            // Anything that is not a scope token must start a number pair.
            if (!char.IsDigit(word[0])) {
                throw new System.ArgumentException(StringTable2.Lookup(-2076505478) + word);
            }
            dims = new int[2];
            try {
                dims[0] = int.Parse(word);
                // The limit and power-of-two checks throw ArgumentException, which the
                // FormatException handler below does not catch, so those messages reach the caller
                // unchanged.
                if (dims[0] > FlagValues.LimitKilo) {
                    string message = StringTable2.Lookup(-2076498059);
                    limit = FlagValues.LimitKilo;
                    throw new System.ArgumentException(message + limit.ToString());
                }
                if (dims[0] < FlagValues.LevelFour) {
                    string message = StringTable2.Lookup(-2076498003);
                    limit = FlagValues.LevelFour;
                    throw new System.ArgumentException(message + limit.ToString());
                }
                // The value passes only if it equals 1 shifted left by its BitMath.Log2 result.
                // For example, 64 passes when Log2 gives 6.
                if (dims[0] != 1 << BitMath.Log2(dims[0])) {
                    throw new System.ArgumentException(StringTable2.Lookup(-2076497952));
                }
            } catch (System.FormatException ex) {
                throw new System.ArgumentException(StringTable2.Lookup(-2076498341), ex);
            }
            try {
                // A width with no height token after it is reported as ArgumentException, wrapping
                // the ArgumentOutOfRangeException.
                word = tokenizer.NextToken();
            } catch (System.ArgumentOutOfRangeException ex) {
                throw new System.ArgumentException(StringTable2.Lookup(-2076498274), ex);
            }
            try {
                dims[1] = int.Parse(word);
                if (dims[1] > FlagValues.LimitKilo) {
                    string message = StringTable2.Lookup(-2076498211);
                    limit = FlagValues.LimitKilo;
                    throw new System.ArgumentException(message + limit.ToString());
                }
                if (dims[1] < FlagValues.LevelFour) {
                    string message = StringTable2.Lookup(-2076518124);
                    limit = FlagValues.LevelFour;
                    throw new System.ArgumentException(message + limit.ToString());
                }
                if (dims[1] != 1 << BitMath.Log2(dims[1])) {
                    throw new System.ArgumentException(StringTable2.Lookup(-2076518066));
                }
                // Besides each side being in range, the product of width and height must not
                // exceed the area limit.
                if (dims[0] * dims[1] > FlagValues.LimitFourKilo) {
                    string message = StringTable2.Lookup(-2076518016);
                    limit = FlagValues.LimitFourKilo;
                    throw new System.ArgumentException(message + limit.ToString());
                }
            } catch (System.FormatException ex) {
                throw new System.ArgumentException(StringTable2.Lookup(-2076517907), ex);
            }
            if (dims[0] > maxWidth) {
                maxWidth = dims[0];
            }
            if (dims[1] > maxHeight) {
                maxHeight = dims[1];
            }
            // The first pair parsed also becomes the default entry, whatever its scope. So "t0 64
            // 64" stores 64 by 64 both as the default and for tile 0.
            if (isFirst) {
                AddEntry(dims);
                isFirst = false;
            }
            switch (currentType) {
            case 0:
                AddEntry(dims);
                break;
            case 2:
                // Walks the tile mask from the highest index down and stores the pair only for
                // indices marked true.
                tile = tileSpec.Length - 1;
                for (; tile >= 0; tile--) {
                    if (tileSpec[tile]) {
                        AddEntryAt2(tile, dims);
                    }
                }
                break;
            case 1:
                component = componentSpec.Length - 1;
                for (; component >= 0; component--) {
                    if (componentSpec[component]) {
                        AddEntryAt(component, dims);
                    }
                }
                break;
            // Scope 3: the pair is stored for every tile and component combination where both
            // masks are true.
            default:
                tile = tileSpec.Length - 1;
                for (; tile >= 0; tile--) {
                    component = componentSpec.Length - 1;
                    for (; component >= 0; component--) {
                        if (tileSpec[tile] && componentSpec[component]) {
                            AddEntryAt(tile, component, dims);
                        }
                    }
                }
                break;
            }
        }
    }
    public int MaxWidth() {
        return maxWidth;
    }
    public int MaxHeight() {
        return maxHeight;
    }
    /// <summary>
    /// Type selects the scope as in the constructor. A type outside 0 to 3 leaves dims null, and
    /// reading it throws NullReferenceException.
    /// </summary>
    public int GetWidth(byte type, int tile, int component) {
        int[] dims = null;
        switch (type) {
        case 0:
            dims = (int[])GetDefault();
            break;
        case 1:
            dims = (int[])GetComponentEntry(component);
            break;
        case 2:
            dims = (int[])GetTileEntry(tile);
            break;
        case 3:
            dims = (int[])GetEntry(tile, component);
            break;
        }
        return dims[0];
    }
    public int GetHeight(byte type, int tile, int component) {
        int[] dims = null;
        switch (type) {
        case 0:
            dims = (int[])GetDefault();
            break;
        case 1:
            dims = (int[])GetComponentEntry(component);
            break;
        case 2:
            dims = (int[])GetTileEntry(tile);
            break;
        case 3:
            dims = (int[])GetEntry(tile, component);
            break;
        }
        return dims[1];
    }
    /// <summary>
    /// Every add path is overridden so the maxima stay current for entries added after construction
    /// too. Each entry must be an int array of at least two items.
    /// </summary>
    public override void AddEntry(object entry) {
        base.AddEntry(entry);
        UpdateMaximum((int[])entry);
    }
    public override void AddEntryAt2(int tile, object entry) {
        base.AddEntryAt2(tile, entry);
        UpdateMaximum((int[])entry);
    }
    public override void AddEntryAt(int component, object entry) {
        base.AddEntryAt(component, entry);
        UpdateMaximum((int[])entry);
    }
    public override void AddEntryAt(int tile, int component, object entry) {
        base.AddEntryAt(tile, component, entry);
        UpdateMaximum((int[])entry);
    }
    private void UpdateMaximum(int[] dims) {
        if (dims[0] > maxWidth) {
            maxWidth = dims[0];
        }
        if (dims[1] > maxHeight) {
            maxHeight = dims[1];
        }
    }
}
