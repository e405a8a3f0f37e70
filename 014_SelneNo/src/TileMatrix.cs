/*
 * A base for a rectangular byte matrix that is checked at construction. The shape must match the
 * given ColorData2, with djei() as the row width and djek() as the row count, and the bytes must
 * not all be equal. The constructor stores a new ColorData2 built from info and a new outer array
 * holding the caller's rows. Subclasses read both through the protected accessors and supply
 * CreateSource.
 */
using SelneNo.ProgressManagement;
using System;
internal abstract class TileMatrix {
    private ColorData2 matrixInfo;
    private byte[][] tiles;
    internal abstract ColorData2 CreateSource(ProgressEventHandlerInfo progressInfo);
    internal TileMatrix(ColorData2 info, byte[][] data) {
        if (info == null) {
            throw new ArgumentNullException(StringTable.GetString(1522536200));
        }
        if (data == null) {
            throw new ArgumentNullException(StringTable.GetString(1522536445));
        }
        // An empty data array or a null first row fails here with an indexing or null-reference
        // exception, before any ArgumentException.
        if (info.djei() != data[0].Length || info.djek() != data.Length) {
            throw new ArgumentException(StringTable.GetString(1522536422));
        }
        if (!HasVariation(data)) {
            throw new ArgumentException(StringTable.GetString(1522536373));
        }
        SetMatrixInfo(new ColorData2(info));
        SetTiles(new byte[info.djek()][]);
        // Array.Copy copies only the row references, so the rows themselves stay shared with the
        // caller.
        Array.Copy(data, GetTiles(), data.Length);
    }
    protected ColorData2 GetMatrixInfo() {
        return matrixInfo;
    }
    protected void SetMatrixInfo(ColorData2 value) {
        matrixInfo = value;
    }
    protected byte[][] GetTiles() {
        return tiles;
    }
    protected void SetTiles(byte[][] value) {
        tiles = value;
    }
    /// <summary>
    /// Returns true at the first byte that differs from data[0][0], so later rows are not examined;
    /// a row of the wrong width seen before that returns false. For example, {{1,1},{1,2}} gives
    /// true at row 1, column 1, while {{3,3},{3,3}} gives false and the constructor throws. An
    /// empty first row throws on data[0][0].
    /// </summary>
    private bool HasVariation(byte[][] data) {
        int row;
        int column;
        int width;
        int height = data.Length;
        width = data[0].Length;
        byte first = data[0][0];
        for (row = 0; row < height; row++) {
            if (data[row].Length != width) {
                return false;
            }
            for (column = 0; column < width; column++) {
                if (data[row][column] != first) {
                    return true;
                }
            }
        }
        return false;
    }
}
