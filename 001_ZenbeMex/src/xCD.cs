using System;
internal sealed class xCD : lCD {
    public xCD(int inRows, int inColumns, byte typeCount) : base(inRows, inColumns, typeCount) {
    }
    /// <summary>
    /// Builds the grid from the setting named by key: when the first lookup on inGCp yields null, a
    /// single number from the fallback source reached through GCpiFv() is applied through lCDiFN;
    /// otherwise the string is read token by token.
    /// </summary>
    public xCD(int inRows, int inColumns, byte typeCount, GCp inGCp, string key) : base(inRows, inColumns, typeCount) {
        string configString = inGCp.GCpiFt(key);
        if (configString == null) {
            configString = inGCp.GCpiFv().GCpiFt(key);
            try {
                lCDiFN(int.Parse(configString));
            } catch (FormatException unexpected) {
                // A number that fails to parse is rethrown as ArgumentException, with the key and
                // the bad text in the message and the FormatException kept as its inner exception.
                throw new ArgumentException(YFP.O(-746233989) + key + YFP.O(-745953536) + configString, unexpected);
            }
        } else {
            xFv.ayv settingsTokenizer = new xFv.ayv(configString);
            // Scope of the next number: 0 none, 1 column mask only, 2 row mask only, 3 both masks.
            int settingLevel = 0;
            bool[] rowMask = null;
            bool[] colMask = null;
            while (settingsTokenizer.m()) {
                string token = settingsTokenizer.n();
                switch (token[0]) {
                case 'c': {
                    // A 'c' token sets the column mask, sized by this.c; after a 't' token the
                    // scope becomes both, so for "t… c… 5" the 5 goes only to cells whose row and
                    // column are both selected.
                    colMask = y(token, this.c);
                    if (settingLevel == 2 || settingLevel == 3) {
                        settingLevel = 3;
                        continue;
                    } else {
                        settingLevel = 1;
                        continue;
                    }
                }
                case 't': {
                    // A 't' token sets the row mask, sized by this.v; after a 'c' token the scope
                    // becomes both.
                    rowMask = y(token, this.v);
                    if (settingLevel == 1) {
                        settingLevel = 3;
                        continue;
                    } else {
                        settingLevel = 2;
                        continue;
                    }
                }
                }
                // Any token not starting with 'c' or 't' must be an integer, and it is applied
                // with whatever masks came before it.
                int timingValue;
                try {
                    timingValue = int.Parse(token);
                } catch (FormatException unexpected) {
                    throw new ArgumentException(YFP.O(-746233989) + key + YFP.O(-745953536) + token, unexpected);
                }
                // The scope picks the setter: lCDiFN with no mask, lCDiFM for each selected row,
                // lCDiFY for each selected column, lCDiFI for each selected cell.
                if (settingLevel == 0) {
                    lCDiFN(timingValue);
                } else if (settingLevel == 2) {
                    for (int row = rowMask.Length - 1; row >= 0; row--) {
                        if (rowMask[row]) {
                            lCDiFM(row, timingValue);
                        }
                    }
                } else if (settingLevel == 1) {
                    for (int col = colMask.Length - 1; col >= 0; col--) {
                        if (colMask[col]) {
                            lCDiFY(col, timingValue);
                        }
                    }
                } else {
                    for (int row = rowMask.Length - 1; row >= 0; row--) {
                        for (int col = colMask.Length - 1; col >= 0; col--) {
                            if (rowMask[row] && colMask[col]) {
                                lCDiFI(row, col, timingValue);
                            }
                        }
                    }
                }
                // Masks are cleared after each number, so every value needs its own preceding 't'
                // or 'c' tokens or it is applied with no mask.
                settingLevel = 0;
                rowMask = null;
                colMask = null;
            }
            // Runs only when lCDiFg() returns null after all tokens are applied.
            if (lCDiFg() == null) {
                int missingCount = 0;
                for (int row = inRows - 1; row >= 0; row--) {
                    for (int col = inColumns - 1; col >= 0; col--) {
                        // A zero entry in this.t is counted as a cell that the string did not
                        // cover.
                        if (this.t[row][col] == 0) {
                            missingCount++;
                        }
                    }
                }
                // If any cell is still zero, the fallback number is applied through lCDiFN, as in
                // the null case.
                if (missingCount != 0) {
                    configString = inGCp.GCpiFv().GCpiFt(key);
                    try {
                        lCDiFN(int.Parse(configString));
                    } catch (FormatException unexpected) {
                        throw new ArgumentException(YFP.O(-746233989) + key + YFP.O(-745953536) + configString, unexpected);
                    }
                } else {
                    // Otherwise the value read back from cell (0,0) is applied through lCDiFN.
                    lCDiFN(lCDiFV(0, 0));
                    // The code in t[0][0] decides what is cleared: for 2, the row-0 entries equal
                    // to 2 and b[0]; for 1, the column-0 entries equal to 1 and B[0]; for 3, only
                    // that cell and one entry of m.
                    switch (this.t[0][0]) {
                        case 2: {
                            for (int col = inColumns - 1; col >= 0; col--) {
                                if (this.t[0][col] == 2) {
                                    this.t[0][col] = 0;
                                }
                            }
                            this.b[0] = null;
                            break;
                        }
                        case 1: {
                            for (int row = inRows - 1; row >= 0; row--) {
                                if (this.t[row][0] == 1) {
                                    this.t[row][0] = 0;
                                }
                            }
                            this.B[0] = null;
                            break;
                        }
                        case 3: {
                            this.t[0][0] = 0;
                            this.m[YFP.O(-746234045)] = null;
                            break;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Starting value for the minimum searches, so any real cell value replaces it.
    /// </summary>
    protected internal static int d = int.MaxValue;
    /// <summary>
    /// Largest value across all cells, with this.n also a candidate: for n=10 and cells 3 and 12
    /// the result is 12.
    /// </summary>
    public int xCDiFv() {
        int result = (int)this.n;
        for (int row = 0; row < this.v; row++) {
            for (int col = 0; col < this.c; col++) {
                int t = (int)this.lCDiFU(row, col);
                if (result < t) {
                    result = t;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Smallest value across all cells, with this.n also a candidate: for n=10 and cells 3 and 12
    /// the result is 3.
    /// </summary>
    public int xCDiFc() {
        int result = (int)this.n;
        for (int row = 0; row < this.v; row++) {
            for (int col = 0; col < this.c; col++) {
                int t = (int)this.lCDiFU(row, col);
                if (result > t) {
                    result = t;
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Maximum over the this.v rows at column inRow; because it starts at 0, the result is never
    /// negative.
    /// </summary>
    public int xCDiFt(int inRow) {
        int result = 0;
        for (int col = 0; col < this.v; col++) {
            int t = (int)this.lCDiFU(col, inRow);
            if (result < t) {
                result = t;
            }
        }
        return result;
    }
    /// <summary>
    /// Minimum over the this.v rows at column inRow; when this.v is 0 it returns int.MaxValue.
    /// </summary>
    public int xCDiFn(int inRow) {
        int result = xCD.d;
        for (int col = 0; col < this.v; col++) {
            int t = (int)this.lCDiFU(col, inRow);
            if (result > t) {
                result = t;
            }
        }
        return result;
    }
    /// <summary>
    /// Maximum over the this.c columns of row inRow, starting at 0.
    /// </summary>
    public int xCDiFB(int inRow) {
        int result = 0;
        for (int col = 0; col < this.c; col++) {
            int t = (int)this.lCDiFU(inRow, col);
            if (result < t) {
                result = t;
            }
        }
        return result;
    }
    /// <summary>
    /// Minimum over the this.c columns of row inRow, starting at int.MaxValue.
    /// </summary>
    public int xCDiFb(int inRow) {
        int result = xCD.d;
        for (int col = 0; col < this.c; col++) {
            int t = (int)this.lCDiFU(inRow, col);
            if (result > t) {
                result = t;
            }
        }
        return result;
    }
}
