internal sealed partial class CipherBlock : ItemResult {
    private wpw cachedParameters;
    /// <summary>
    /// Fixed buffer of KeySize bytes allocated per instance; every constructor fills it, and
    /// nothing shown reassigns the reference afterwards.
    /// </summary>
    private readonly byte[] keyData = new byte[KeySize];
    /// <summary>
    /// Fills the whole key buffer from the supplied random source through nnd.cytj.
    /// </summary>
    public CipherBlock(RandomSource random) : base(true) {
        nnd.cytj(random, keyData);
    }
    /// <summary>
    /// Chains through CheckLength so that an array of the wrong length throws before any bytes are
    /// copied; copying then starts at offset zero.
    /// </summary>
    public CipherBlock(byte[] bs) : this(CheckLength(bs), 0) {
    }
    /// <summary>
    /// Copies exactly KeySize bytes starting at off, so bs must hold at least off + KeySize bytes;
    /// otherwise Array.Copy throws before the key is usable.
    /// </summary>
    public CipherBlock(byte[] bs, int off) : base(true) {
        System.Array.Copy((System.Array)bs, off, (System.Array)keyData, 0, KeySize);
    }
    public CipherBlock(System.IO.Stream input) : base(true) {
        // A short read raises EndOfStreamException, so construction fails instead of producing an
        // object with a partly filled key.
        if (KeySize != StreamReader2.dkmn(input, keyData)) {
            throw new System.IO.EndOfStreamException(StringTable.cgza(1246150381));
        }
    }
    public static readonly int KeySize = nnd.cysx;
    public static readonly int blockLength = nnd.cysy;
    /// <summary>
    /// Writes the KeySize key bytes into the caller's buffer at off; bounds are checked only by
    /// Array.Copy.
    /// </summary>
    public void CopyKeyTo(byte[] bs, int off) {
        System.Array.Copy((System.Array)keyData, 0, (System.Array)bs, off, KeySize);
    }
    public byte[] GetKeyCopy() {
        return ArrayComparer.bxfv(keyData);
    }
    /// <summary>
    /// Derives parameters through ednd, writes nnd.cysw bytes from them into a fresh buffer, then
    /// passes keyData and that buffer to the nnd.cytj overload chosen by algorithm. Both modes
    /// require a non-null key of at most 255 bytes, so a 256-byte key throws before any work is
    /// done. Prehashed also demands that shortSaltLen equal nnd.cysv exactly. Any other enum value
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public void ProcessBlock(nnd.nne algorithm, byte[] key, byte[] shortSalt, int shortSaltOff, int shortSaltLen, byte[] longSalt, int longSaltOff) {
        wpw keyParameters = this.ednd();
        // The buffer is filled at offset 0 before the switch, so both branches receive the same
        // derived bytes.
        byte[] initial = new byte[nnd.cysw];
        keyParameters.evee(initial, 0);
        switch (algorithm) {
        case nnd.nne.WithContext:
            if (key == null) {
                throw new System.ArgumentNullException(StringTable.cgza(1246150320));
            }
            if (key.Length > 255) {
                throw new System.ArgumentOutOfRangeException(StringTable.cgza(1246150317));
            }
            nnd.cytj(keyData, 0, initial, 0, key, shortSalt, shortSaltOff, shortSaltLen, longSalt, longSaltOff);
            return;
        case nnd.nne.Prehashed:
            if (key == null) {
                throw new System.ArgumentNullException(StringTable.cgza(1246150298));
            }
            if (key.Length > 255) {
                throw new System.ArgumentOutOfRangeException(StringTable.cgza(1246150295));
            }
            // This check applies only to Prehashed; the WithContext branch accepts any
            // shortSaltLen and forwards it.
            if (nnd.cysv != shortSaltLen) {
                throw new System.ArgumentOutOfRangeException(StringTable.cgza(1246150284));
            }
            nnd.cytj(keyData, 0, initial, 0, key, shortSalt, shortSaltOff, longSalt, longSaltOff);
            return;
        default:
            throw new System.ArgumentOutOfRangeException(StringTable.cgza(1246150265));
        }
    }
    private static wpw CreateParameters(byte[] bs) {
        return new wpw(nnd.cytj(bs, 0));
    }
    /// <summary>
    /// Returns its argument unchanged so the check can run inside the constructor's this(...)
    /// chain. The exception message ends with the required KeySize.
    /// </summary>
    private static byte[] CheckLength(byte[] bs) {
        if (bs.Length != KeySize) {
            throw new System.ArgumentException(StringTable.cgza(1246150586) + KeySize.ToString(), StringTable.cgza(1246150262));
        }
        return bs;
    }
}
internal sealed class PathPrefixRule : ewp {
    internal PathPrefixRule(aoa doc, string sectionPath, string headerFooterType) : base(doc, sectionPath, StringTable.cgza(1247620107), headerFooterType) {
    }
    /// <summary>
    /// Looks up the attribute named by bchn() on parentNode and matches it against bcho(). It
    /// returns false early when bchm().aedt() holds without bchm().aedu(), or when the attribute is
    /// absent. Comparison ignores case whenever ListItem.axta(bchn()) is true; otherwise it is
    /// ordinal.
    /// </summary>
    internal override bool MatchesPrefix(AttributeSource parentNode, LinkContext sectionAttr) {
        if (bchm().aedt() && !bchm().aedu()) {
            return false;
        }
        string value = parentNode.agtp(bchn());
        if (value == null) {
            return false;
        }
        if (ListItem.axta(bchn())) {
            if (TextUtilities.EqualsIgnoreCase(value, bcho())) {
                return true;
            }
        } else if (value == bcho()) {
            return true;
        }
        // Appending the separator string means that a value P + separator + rest matches prefix P.
        // A value such as P + rest without the separator does not match, so siblings sharing
        // leading characters are rejected.
        string matchingPath = bcho() + StringTable.cgza(1247037317);
        // Guards the Substring call below, which would throw ArgumentOutOfRangeException for a
        // value shorter than prefix plus separator.
        if (value.Length < matchingPath.Length) {
            return false;
        }
        string trimmedPath = value.Substring(0, matchingPath.Length);
        if (ListItem.axta(bchn())) {
            return TextUtilities.EqualsIgnoreCase(trimmedPath, matchingPath);
        }
        return trimmedPath == matchingPath;
    }
}
internal class CompositeFilter : Asn1Encodable {
    /// <summary>
    /// The wrapped sequence is the only state; GetRoot hands it back as the object's ASN.1 form.
    /// </summary>
    private Asn1Sequence sequence;
    internal CompositeFilter(Asn1Sequence geneValue) {
        sequence = geneValue;
    }
    /// <summary>
    /// Shares the other instance's sequence reference rather than building a new sequence.
    /// </summary>
    internal CompositeFilter(CompositeFilter gene) {
        sequence = gene.sequence;
    }
    /// <summary>
    /// The assignment to Asn1Encodable[] compiles through array covariance, so each inj element is
    /// an Asn1Encodable that goes straight into the DER sequence.
    /// </summary>
    public CompositeFilter(params inj[] gene) {
        CompositeFilter that = this;
        Asn1Encodable[] genes = gene;
        that.sequence = new DerSequence(genes);
    }
    /// <summary>
    /// A null input yields null, and an existing CompositeFilter is returned as the same instance.
    /// Anything else goes to Asn1Sequence.brye, which decides how the object is converted or
    /// rejected.
    /// </summary>
    public static CompositeFilter FromObject(object idObj) {
        if (idObj == null) {
            return null;
        }
        CompositeFilter existingFilter = idObj as CompositeFilter;
        if (existingFilter != null) {
            return existingFilter;
        }
        return new CompositeFilter(Asn1Sequence.brye(idObj));
    }
    public static CompositeFilter FromInput(Source2 simpleValue, bool kind) {
        return new CompositeFilter(Asn1Sequence.brye(simpleValue, kind));
    }
    /// <summary>
    /// Identical to FromInput except that it parses through Asn1Sequence.bryf instead of brye.
    /// </summary>
    public static CompositeFilter FromInputAlt(Source2 simpleValue, bool kind) {
        return new CompositeFilter(Asn1Sequence.bryf(simpleValue, kind));
    }
    public override Asn1Object GetRoot() {
        return sequence;
    }
}
internal sealed class StateHolder2 : Control {
    private Context4 state;
    public StateHolder2() {
    }
    /// <summary>
    /// Caches aghx().clyq() in the field; GetState returns the field's default value until this
    /// override has run.
    /// </summary>
    protected override void LoadState() {
        SetState(aghx().clyq());
    }
    public Context4 GetState() {
        return state;
    }
    private void SetState(Context4 parentStyle) {
        state = parentStyle;
    }
}
internal static partial class RowRangeSelector {
    /// <summary>
    /// int.MinValue marks an absent bound. Both absent calls ednw(), only an end goes to SelectTo,
    /// only a start goes to SelectFrom, and both given go to SelectBetween. The result is whatever
    /// the builder's ednz() produces.
    /// </summary>
    internal static ZenbeMex.Fields.FieldDatabaseDataTable SelectRows(ZenbeMex.Fields.FieldDatabaseDataTable dataTable, int startRow, int endRow) {
        RowRangeSelector.RowSelection builder = new RowRangeSelector.RowSelection(dataTable);
        if (startRow == int.MinValue && endRow == int.MinValue) {
            builder.ednw();
        } else if (startRow == int.MinValue) {
            SelectTo(builder, endRow);
        } else if (endRow == int.MinValue) {
            SelectFrom(builder, startRow);
        } else {
            SelectBetween(builder, startRow, endRow);
        }
        return builder.ednz();
    }
    /// <summary>
    /// Two positive bounds are order-normalised, so (5, 2) becomes ednv(2, 5). A zero startRow
    /// falls through every branch and adds nothing. With endRow 0, a positive start calls edny then
    /// ednw(start), -1 calls ednx(), and any other negative calls edny then ednw().
    /// </summary>
    private static void SelectBetween(RowRangeSelector.RowSelection builder, int startRow, int endRow) {
        if (startRow > 0 && endRow > 0) {
            if (startRow < endRow) {
                builder.ednv(startRow, endRow);
                return;
            }
            builder.ednv(endRow, startRow);
            return;
        }
        if (startRow != 0) {
            if (endRow == 0) {
                if (startRow > 0) {
                    builder.edny();
                    builder.ednw(startRow);
                    return;
                }
                if (startRow == -1) {
                    builder.ednx();
                    return;
                }
                builder.edny();
                builder.ednw();
                return;
            }
            // Here endRow is negative, because both-positive returned above, so only the positive
            // start is used.
            if (startRow > 0) {
                builder.ednv(startRow);
                return;
            }
            if (endRow > 0) {
                if (startRow == -1) {
                    builder.ednw(endRow);
                    return;
                }
                builder.ednv(endRow);
                return;
            }
            // Both bounds are negative here.
            SelectFromEnd(builder, startRow, endRow);
        }
    }
    /// <summary>
    /// Negates both bounds into positive distances from the end. Example: (-3, -1) becomes 3 and 1,
    /// so count is 4 and rows ednv()-3 through ednv() are added, each clamped to at least 1, before
    /// ednw().
    /// </summary>
    private static void SelectFromEnd(RowRangeSelector.RowSelection builder, int startRow, int endRow) {
        startRow = -startRow;
        endRow = -endRow;
        if (startRow == 1) {
            builder.ednw();
            return;
        }
        if (startRow < 16 && endRow == 1) {
            for (int count = startRow + 1, i = 0; i < count; i++) {
                int r2 = builder.ednv() - count + 1 + i;
                if (r2 < 1) {
                    r2 = 1;
                }
                builder.ednx(r2);
            }
            builder.ednw();
            return;
        }
        if (startRow < 16 && endRow < 16) {
            AddRowsFromEnd(builder, startRow, endRow);
            return;
        }
        // Reached only when neither bound is below 16 and both are at most 16, so at least one
        // equals 16; for example (16, 5) just calls edny().
        if (startRow <= 16 && endRow <= 16) {
            builder.edny();
            return;
        }
        if (startRow > 16 && endRow > 16) {
            AddRowsFromEnd(builder, startRow, endRow);
            return;
        }
        // Exactly one distance exceeds 16 here, and only that distance is passed on.
        if (startRow > 16) {
            AddRowsBeforeEnd(builder, startRow);
            return;
        }
        AddRowsBeforeEnd(builder, endRow);
    }
    /// <summary>
    /// Converts two distances into absolute rows, from ednv() minus the larger distance to ednv()
    /// minus the smaller. Example: ednv() = 20 with distances 2 and 5 gives rows 15 through 18.
    /// Rows below 1 are clamped to 1, so distances larger than ednv() add row 1 repeatedly.
    /// </summary>
    private static void AddRowsFromEnd(RowRangeSelector.RowSelection builder, int startRow, int endRow) {
        int lastRowIndex, firstRowIndex, rowIndex, rowCount;
        if (startRow < endRow) {
            firstRowIndex = builder.ednv() - endRow;
            lastRowIndex = builder.ednv() - startRow;
        } else {
            firstRowIndex = builder.ednv() - startRow;
            lastRowIndex = builder.ednv() - endRow;
        }
        rowCount = lastRowIndex - firstRowIndex + 1;
        for (int i = 0; i < rowCount; i++) {
            rowIndex = firstRowIndex + i;
            if (rowIndex < 1) {
                rowIndex = 1;
            }
            builder.ednx(rowIndex);
        }
    }
    /// <summary>
    /// -1 calls ednw(), values below -1 pass their distance to AddRowsBeforeEnd, positives call
    /// ednv(start), and zero adds nothing.
    /// </summary>
    private static void SelectFrom(RowRangeSelector.RowSelection builder, int startRow) {
        if (startRow == -1) {
            builder.ednw();
            return;
        }
        if (startRow < -1) {
            AddRowsBeforeEnd(builder, -startRow);
            return;
        }
        if (startRow > 0) {
            builder.ednv(startRow);
        }
    }
    /// <summary>
    /// Any negative end calls ednw(), zero calls edny then ednx(), and a positive end selects rows
    /// 1 through endRow.
    /// </summary>
    private static void SelectTo(RowRangeSelector.RowSelection builder, int endRow) {
        if (endRow < 0) {
            builder.ednw();
            return;
        }
        if (endRow == 0) {
            builder.edny();
            builder.ednx();
            return;
        }
        builder.ednv(1, endRow);
    }
    /// <summary>
    /// Adds startRow - 16 rows beginning startRow rows before ednv(), then calls edny(). Example:
    /// ednv() = 100 and startRow = 20 add rows 80 through 83. When startRow is 16 or less, which
    /// SelectFrom can pass, no rows are added and only edny() runs.
    /// </summary>
    private static void AddRowsBeforeEnd(RowRangeSelector.RowSelection builder, int startRow) {
        int count = startRow - 16;
        for (int i = 0; i < count; i++) {
            int rowInd = builder.ednv() - startRow + i;
            if (rowInd < 1) {
                rowInd = 1;
            }
            builder.ednx(rowInd);
        }
        builder.edny();
    }
    private sealed partial class RowSelection {
        private readonly System.Collections.Generic.List<int> rowIndices;
        private readonly ZenbeMex.Fields.FieldDatabaseDataTable table;
        internal RowSelection(ZenbeMex.Fields.FieldDatabaseDataTable dataTable) {
            table = dataTable;
            // Capacity is preset to the table's row count when the selection is created.
            rowIndices = new System.Collections.Generic.List<int>(table.Rows.Count);
        }
    }
}
internal static class StreamFactory2 {
    /// <summary>
    /// Encryption picks mhw and decryption iud; both receive the same mode and a false third
    /// argument.
    /// </summary>
    internal static System.IO.Stream CreateStream(System.IO.Stream wrapped, int mode, bool forEncryption) {
        if (!forEncryption) {
            return new iud(wrapped, mode, false);
        }
        return new mhw(wrapped, mode, false);
    }
    /// <summary>
    /// A false flag wraps with bvx and a true flag with pvs.
    /// </summary>
    internal static System.IO.Stream CreateWrappedStream(System.IO.Stream wrapped, bool unpaddingIgnored) {
        if (!unpaddingIgnored) {
            return new bvx(wrapped);
        }
        return new pvs(wrapped);
    }
}
internal sealed class ParentNode2 : ContentNode {
    public ParentNode2(irv input) : base(input) {
    }
    /// <summary>
    /// Calls bndm with this node's context before descending and bndq after all children. Because
    /// of this depth-first order, each nested open call is paired with its close call.
    /// </summary>
    public override void Visit(fzc visitor) {
        visitor.bndm(GetContext());
        foreach (ContentNode node in GetChildren()) {
            node.Visit(visitor);
        }
        visitor.bndq();
    }
    /// <summary>
    /// Unlike Visit, this calls defd on the node itself before its children and makes no closing
    /// call afterwards.
    /// </summary>
    public override void VisitOov(oov visitor) {
        visitor.defd(this);
        foreach (ContentNode node in GetChildren()) {
            node.VisitOov(visitor);
        }
    }
}
internal sealed class YccToRgbTransform : sjg {
    protected internal YccToRgbTransform(efz srcImage, ugq filterData) : base(srcImage, filterData) {
        this.ValidateComponents();
    }
    /// <summary>
    /// These coefficients match the full-range JFIF YCbCr-to-RGB matrix. No offset is subtracted
    /// here, so for example Y = 100, Cb = 0, Cr = 10 gives R 114.02, G about 92.86, B 100. The
    /// fields are static and not readonly, so changing one affects every instance.
    /// </summary>
    protected internal static float RedY = 1f;
    protected internal static float RedCb = 0f;
    protected internal static float RedCr = 1.402f;
    protected internal static float GreenY = 1f;
    protected internal static float GreenCb = -0.34413f;
    protected internal static float GreenCr = -0.71414f;
    protected internal static float BlueY = 1f;
    protected internal static float BlueCb = 1.772f;
    protected internal static float BlueCr = 0f;
    public static efz Create(efz srcImage, ugq filterData) {
        return new YccToRgbTransform(srcImage, filterData);
    }
    /// <summary>
    /// Only one or three components are accepted; any other count is logged at level 3 and then
    /// raised as FormatException.
    /// </summary>
    private void ValidateComponents() {
        if (dyeg != 1 && dyeg != 3) {
            string message = StringTable.cgza(1247436141) + dyeg.ToString() + StringTable.cgza(1247436766);
            Diagnostics2.ensa().boiw(3, message);
            throw new System.FormatException(message);
        }
    }
    /// <summary>
    /// For each component, applies sjg.dyek with the tile to all four buffer arrays, and reruns
    /// dyeh on the dyds buffers. Tile kind 3 then reads from dyds and kind 4 from dydt, while any
    /// other kind only has its bounds reset. With one component the band passes through
    /// unconverted. With three, all bands are recomputed on every call even though only the
    /// requested band is copied into the tile.
    /// </summary>
    public override SampleFormatDescriptor ApplyTransform(SampleFormatDescriptor tile, int band) {
        int scan = tile.GetKind();
        for (int i = 0; i < dyeg; i++) {
            sjg.dyek((SampleFormatDescriptor)dydu[i], tile);
            sjg.dyek((SampleFormatDescriptor)dydv[i], tile);
            sjg.dyek((SampleFormatDescriptor)dyds[i], tile);
            sjg.dyek((SampleFormatDescriptor)dydt[i], tile);
            dyds[i] = (IntRasterBuffer)(object)dyeh.ApplyTransformInPlace((SampleFormatDescriptor)dyds[i], i);
        }
        if (scan == 3) {
            if (dyeg == 1) {
                dydu[band] = dyds[band];
            } else {
                dydu = ConvertToRgb(dyds);
            }
            tile.IsSigned = dyds[band].IsSigned;
            tile.SetValue(dydu[band].GetValue());
        }
        if (scan == 4) {
            if (dyeg == 1) {
                dydv[band] = dydt[band];
            } else {
                dydv = ConvertToRgb(dydt);
            }
            tile.IsSigned = dydt[band].IsSigned;
            tile.SetValue(dydv[band].GetValue());
        }
        // Bounds are reset to the range 0 through Rank for every tile kind, including kinds that
        // received no new data.
        tile.LowerBound = 0;
        tile.UpperBound = tile.Rank;
        return tile;
    }
    public override SampleFormatDescriptor ApplyTransformInPlace(SampleFormatDescriptor tile, int band) {
        return ApplyTransform(tile, band);
    }
    /// <summary>
    /// Requires exactly three bands and produces Scale * Rank samples taken from band 0's
    /// dimensions. Each source band is read from its own LowerBound offset. The outputs get fresh
    /// zero-based arrays, with metadata applied through dyek and LowerBound copied from the
    /// matching source.
    /// </summary>
    private static FloatRasterBuffer[] ConvertToRgb(FloatRasterBuffer[] src) {
        if (src.Length != 3) {
            throw new System.ArgumentException(StringTable.cgza(1247436076));
        }
        int i, j;
        float[][] srcBand;
        FloatRasterBuffer[] dst;
        float[][] dataDst;
        int len = src[0].Scale * src[0].Rank;
        dst = new FloatRasterBuffer[3];
        dataDst = new float[3][];
        srcBand = new float[3][];
        for (j = 0; j < 3; j++) {
            srcBand[j] = src[j].dhmd();
            dst[j] = new FloatRasterBuffer();
            sjg.dyek((SampleFormatDescriptor)dst[j], (SampleFormatDescriptor)src[j]);
            dst[j].LowerBound = src[j].LowerBound;
            dataDst[j] = new float[len];
            dst[j].SetValue((object)dataDst[j]);
        }
        for (i = 0; i < len; i++) {
            dataDst[0][i] = RedY * srcBand[0][src[0].LowerBound + i] + RedCb * srcBand[1][src[1].LowerBound + i] + RedCr * srcBand[2][src[2].LowerBound + i];
            dataDst[1][i] = GreenY * srcBand[0][src[0].LowerBound + i] + GreenCb * srcBand[1][src[1].LowerBound + i] + GreenCr * srcBand[2][src[2].LowerBound + i];
            dataDst[2][i] = BlueY * srcBand[0][src[0].LowerBound + i] + BlueCb * srcBand[1][src[1].LowerBound + i] + BlueCr * srcBand[2][src[2].LowerBound + i];
        }
        return dst;
    }
    /// <summary>
    /// Same matrix as the float overload, but each sum is computed in float and cast to int. The
    /// cast truncates toward zero with no clamping, so 114.02 becomes 114 and -7.9 becomes -7.
    /// </summary>
    private static IntRasterBuffer[] ConvertToRgb(IntRasterBuffer[] src) {
        if (src.Length != 3) {
            throw new System.ArgumentException(StringTable.cgza(1247436076));
        }
        int i, j;
        int[][] srcBand;
        IntRasterBuffer[] dst;
        int[][] dataDst;
        int len = src[0].Scale * src[0].Rank;
        dst = new IntRasterBuffer[3];
        dataDst = new int[3][];
        srcBand = new int[3][];
        for (j = 0; j < 3; j++) {
            srcBand[j] = src[j].bxok();
            dst[j] = new IntRasterBuffer();
            sjg.dyek((SampleFormatDescriptor)dst[j], (SampleFormatDescriptor)src[j]);
            dst[j].LowerBound = src[j].LowerBound;
            dataDst[j] = new int[len];
            dst[j].SetValue((object)dataDst[j]);
        }
        for (i = 0; i < len; i++) {
            dataDst[0][i] = (int)(RedY * srcBand[0][src[0].LowerBound + i] + RedCb * srcBand[1][src[1].LowerBound + i] + RedCr * srcBand[2][src[2].LowerBound + i]);
            dataDst[1][i] = (int)(GreenY * srcBand[0][src[0].LowerBound + i] + GreenCb * srcBand[1][src[1].LowerBound + i] + GreenCr * srcBand[2][src[2].LowerBound + i]);
            dataDst[2][i] = (int)(BlueY * srcBand[0][src[0].LowerBound + i] + BlueCb * srcBand[1][src[1].LowerBound + i] + BlueCr * srcBand[2][src[2].LowerBound + i]);
        }
        return dst;
    }
    /// <summary>
    /// Reports the component count followed by one line per component, showing the baww and abjl
    /// values from dyeh read through IRangeProvider. Lines are separated by sjg.dydr and the text
    /// is closed with ']'.
    /// </summary>
    public override string ToString() {
        System.Text.StringBuilder s1 = new System.Text.StringBuilder(StringTable.cgza(1247434891)).Append(System.Convert.ToString(dyeg));
        System.Text.StringBuilder mtx = new System.Text.StringBuilder();
        for (int i = 0; i < dyeg; i++) {
            mtx.Append(StringTable.cgza(1247106617)).Append(StringTable.cgza(1247436701)).Append(System.Convert.ToString(i)).Append(StringTable.cgza(1247436684)).Append(((IRangeProvider)dyeh).baww(i)).Append(StringTable.cgza(1247083913)).Append(((IRangeProvider)dyeh).abjl(i)).Append(')').Append(sjg.dydr);
        }
        System.Text.StringBuilder s = new System.Text.StringBuilder(StringTable.cgza(1247436041));
        s.Append((object)s1).Append(sjg.dydr);
        s.Append((object)mtx).Append(StringTable.cgza(1247106617));
        return s.Append(']').ToString();
    }
}
