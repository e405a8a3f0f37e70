/*
 * Builds a CellPattern whose values come from a token string stored in the option map. Tokens
 * starting with 't' or 'c' select index arrays through eikq. Each following positive number is
 * applied to the whole pattern, to the 't' indices, to the 'c' indices, or to each selected pair.
 * If eiko() is still null afterwards, a default comes from the parent option or from the pattern's
 * first cell.
 */
using System;

internal sealed class WeightedConstraint : CellPattern {
    #region Constructors
    public WeightedConstraint(int rows, int columns, byte type) : base(rows, columns, type) { }

    public WeightedConstraint(int rows, int columns, byte type, ArgumentMap option) : base(rows, columns, type) {
        String idStr = option.GetValue(StringTable.cgza(1247528825));
        if (idStr == null) throw new ArgumentException(StringTable.cgza(1247528821));
        // step records what came before the next number: 0 nothing, 2 only a 't' token, 1 only a
        // 'c' token, 3 both in either order. Example: a 't' token, a 'c' token, then 2.5 moves
        // step 0→2→3, so 2.5 goes to every pair (i, j) selected in both arrays.
        byte step = 0;
        bool[] nodesArray = null;
        bool[] edgesArray = null;
        
        ByteConversion.CharacterEnumerator fn = new ByteConversion.CharacterEnumerator(idStr);
        while (fn.addl()) {
            String token = fn.addk().ToLower();
            switch (token[0]) {
                case 't':
                    nodesArray = eikq(token, eikh);
                    if (step == 1 || step == 3) step = 3;
                    else step = 2;
                    break;
                case 'c':
                    edgesArray = eikq(token, eiki);
                    if (step == 2 || step == 3) step = 3;
                    else step = 1;
                    break;
                default:
                    float value;
                    try {
                        value = float.Parse(token);
                    } catch (FormatException e) {
                        throw new ArgumentException(StringTable.cgza(1247528788) + token, e);
                    }
                    // Numbers must parse and be strictly positive. Zero or a negative value is
                    // rejected before anything is applied.
                    if (value <= 0) throw new ArgumentException(StringTable.cgza(1247528739) + value);
                    switch (step) {
                        case 0:
                            bele(value);
                            break;
                        case 2: {
                            int i;
                            for (i = nodesArray.Length - 1; i >= 0; --i) if (nodesArray[i]) belf(i, value);
                            break;
                        }
                        case 1: {
                            int j;
                            for (j = edgesArray.Length - 1; j >= 0; --j) if (edgesArray[j]) bele(j, value);
                            break;
                        }
                        default: {
                            int i;
                            for (i = nodesArray.Length - 1; i >= 0; --i) {
                                int j;
                                for (j = edgesArray.Length - 1; j >= 0; --j) {
                                    if (nodesArray[i] && edgesArray[j]) bele(i, j, value);
                                }
                            }
                            break;
                        }
                    }
                    // Each number uses up the pending selection. A later number with no new 't' or
                    // 'c' token applies to the whole pattern again.
                    step = 0;
                    nodesArray = null;
                    edgesArray = null;
                    break;
            }
        }
        // The fallback counts cells of eikj equal to 0. If any exist, the value is parsed from the
        // parent option under the same key.
        if (eiko() == null) {
            int numEntries = 0;
            int i;
            for (i = rows - 1; i >= 0; --i) {
                int j;
                for (j = columns - 1; j >= 0; --j) {
                    if (eikj[i][j] == 0) ++numEntries;
                }
            }
            if (numEntries > 0) {
                bele(float.Parse(option.GetParent().GetValue(StringTable.cgza(1247528825))));
            } else {
                // Otherwise the result of bele(0, 0) is applied, and the marker in eikj[0][0]
                // decides the cleanup. With 2, the 2s in row 0 and eikm[0] are cleared. With 1,
                // the 1s in entries eikj[i][0] and eikl[0] are cleared. With 3, that cell and one
                // eikn entry are cleared. Any other marker changes nothing.
                bele(bele(0, 0));
                switch (eikj[0][0]) {
                    default: {
                        break;
                    }
                    case 2:
                    {
                        for (i = columns - 1; i >= 0; --i) {
                            if (eikj[0][i] == 2) {
                                eikj[0][i] = 0;
                            }
                        }
                        eikm[0] = null;
                        break;
                    }
                    case 1:
                    {
                        for (i = rows - 1; i >= 0; --i) {
                            if (eikj[i][0] == 1) {
                                eikj[i][0] = 0;
                            }
                        }
                        eikl[0] = null;
                        break;
                    }
                    case 3:
                    {
                        eikj[0][0] = 0;
                        eikn[StringTable.cgza(1247421066)] = null;
                        break;
                    }
                }
            }
        }
    }
    #endregion
}
