/*
 * Holds a path record and turns it into a PathBuilder5 with a fill mode. The record has a point
 * array, a per-point type array, flags and a parent-handle value. GetKind computes the record's
 * byte size from the entry types and, while doing so, sets the padding that brings the size to a
 * four-byte boundary. Equality and hashing cover every field of this class, with arrays compared
 * element by element, on top of the base handle fields.
 */
using System.Text;
using ZenviNor.FileFormats.Cad;

internal sealed class EntityRecord3 : HandleHolder3 {
    /// <summary>
    /// A non-zero value makes GetKind count the primary entries; zero leaves them out of the size.
    /// </summary>
    private uint objectFlags;
    /// <summary>
    /// Used as a bit field: BuildCadObject tests bit 13 of it to choose the fill mode, and hashing
    /// folds it through short.
    /// </summary>
    private PathKind parentHandle;
    /// <summary>
    /// Points of the path. GetKind takes their encoded width from the first entry's type alone.
    /// </summary>
    private RecordBase2[] primaryEntries;
    /// <summary>
    /// Per-point type entries. BuildCadObject needs each one to be a NibblePair2.
    /// </summary>
    private RecordBase2[] secondaryEntries;
    private byte[] paddingBytes;
    private short reservedValue;

    public uint GetObjectFlags() {
        return this.objectFlags;
    }

    public void SetObjectFlags(uint value) {
        this.objectFlags = value;
    }

    public PathKind GetParentHandle() {
        return this.parentHandle;
    }

    public void SetParentHandle(PathKind value) {
        this.parentHandle = value;
    }

    public RecordBase2[] GetPrimaryEntries() {
        return this.primaryEntries;
    }

    public void SetPrimaryEntries(RecordBase2[] value) {
        this.primaryEntries = value;
    }

    internal short GetReservedValue() {
        return this.reservedValue;
    }

    internal void SetReservedValue(short value) {
        this.reservedValue = value;
    }

    internal RecordBase2[] GetSecondaryEntries() {
        return this.secondaryEntries;
    }

    internal void SetSecondaryEntries(RecordBase2[] value) {
        this.secondaryEntries = value;
    }

    internal byte[] GetPaddingBytes() {
        return this.paddingBytes;
    }

    internal void SetPaddingBytes(byte[] value) {
        this.paddingBytes = value;
    }

    /// <summary>
    /// Each entry is appended through the same resource format string, and then all parts go into
    /// one outer format.
    /// </summary>
    public override string ToString() {
        System.Text.StringBuilder knots = new System.Text.StringBuilder();
        if (this.GetPrimaryEntries() != null) {
            foreach (var knot in this.GetPrimaryEntries())
                knots.AppendFormat(ResourceStrings2.GetString(-923729997), knot);
        }
        System.Text.StringBuilder controlPoints = new System.Text.StringBuilder(); if (this.secondaryEntries != null) {
            foreach (var cp in this.GetSecondaryEntries())
                controlPoints.AppendFormat(ResourceStrings2.GetString(-923729997), cp.ToString());
        }

        return string.Format(ResourceStrings2.GetString(-923729992), base.ToString(), objectFlags, this.parentHandle, knots, controlPoints, this.paddingBytes, this.reservedValue);
    }

    /// <summary>
    /// Base handle fields are compared through HandleEquals, then each field declared here.
    /// </summary>
    private bool IsSameAs(EntityRecord3 other) {
        // Arrays are compared element by element, and GetHashCode hashes them element by element.
        if (HandleEquals(other) && (this.objectFlags == other.objectFlags && (this.parentHandle == other.parentHandle && TextLayout2.ArraysEqual<RecordBase2>(this.primaryEntries, other.primaryEntries)
                                                                                    && TextLayout2.ArraysEqual<RecordBase2>(this.secondaryEntries, other.secondaryEntries)
                                                                                    && TextLayout2.ArraysEqual<byte>(this.paddingBytes, other.paddingBytes) && this.reservedValue == other.reservedValue)))
            return true;
        return false;
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }

        if (this == obj) {
            return true;
        }

        // The is test admits any EntityRecord3; because the class is sealed, that is an exact type
        // match.
        return obj is EntityRecord3 && this.IsSameAs((EntityRecord3)obj);
    }

    public override int GetHashCode() {
        unchecked {
            // Unchecked lets overflow from the repeated multiply by 397 wrap instead of throwing.
            int result = base.GetHashCode();
            result = (result * 397) ^ (int)this.objectFlags;
            result = (result * 397) ^ (int)(short)this.parentHandle;
            result = (result * 397) ^ ArrayHelper.GetArrayHashCode(this.primaryEntries);
            result = (result * 397) ^ ArrayHelper.GetArrayHashCode(this.secondaryEntries);
            result = (result * 397) ^ ArrayHelper.GetArrayHashCode(this.paddingBytes);
            result = (result * 397) ^ (this.reservedValue).GetHashCode();
            return result;
        }
    }

    /// <summary>
    /// Both entry arrays must be set: a null array throws here, and a secondary entry of another
    /// type fails the NibblePair2 cast.
    /// </summary>
    public PathBuilder5 BuildCadObject() {
        byte[] sizes = new byte[this.GetSecondaryEntries().Length];
        Offset2D[] points = new Offset2D[this.GetPrimaryEntries().Length];
        for (int i = 0; i < this.GetSecondaryEntries().Length; i++) {
            // The packed value is narrowed to one byte per point type.
            sizes[i] = (byte)((NibblePair2)this.GetSecondaryEntries()[i]).Packed();
        }

        for (int i = 0; i < this.GetPrimaryEntries().Length; i++) {
            points[i] = this.GetPrimaryEntries()[i].ToPointF();
        }

        var spline = new PathBuilder5(points, sizes);
        // When bit 13 of the parent-handle value is set the fill mode is Winding; when it is clear
        // the mode is Alternate.
        spline.SetFillMode(GraphicsConverter.IsBitSet((short)this.GetParentHandle(), 13) ? PolygonFillMode.Winding : PolygonFillMode.Alternate);
        return spline;
    }

    /// <summary>
    /// Despite the name, this returns a byte size: 12 fixed bytes, then the encoded entries, then
    /// padding to a multiple of four.
    /// </summary>
    internal override int GetKind() {
        int size = 12;
        if (this.objectFlags > 0) {
            if (this.primaryEntries.Length > 0) {
                // ShortPoint2 entries take 4 bytes each and any other point type takes 8; the
                // first entry decides for all of them.
                if (this.primaryEntries[0] is ShortPoint2)
                    size += 4 * this.primaryEntries.Length;
                else
                    size += 8 * this.primaryEntries.Length;
            }
        }

        if (this.secondaryEntries != null && this.secondaryEntries.Length > 0) {
            // NibblePair2 entries take 1 byte and PackedFlags12 entries take 2; other types add
            // nothing.
            if (this.secondaryEntries[0] is NibblePair2)
                size += this.secondaryEntries.Length;
            else if (this.secondaryEntries[0] is PackedFlags12)
                size += 2 * this.secondaryEntries.Length;
        }

        // Example: flags 1, three ShortPoint2 points and three NibblePair2 entries give 12 + 12 +
        // 3 = 27. Since 27 % 4 = 3, one padding byte is created and the size becomes 28.
        if (size % 4 != 0) {
            this.paddingBytes = new byte[4 - size % 4];
            if (this.paddingBytes != null) {
                size += this.paddingBytes.Length;
            }
        }

        return size;
    }
}
