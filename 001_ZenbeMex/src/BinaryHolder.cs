/*
 * Wraps one CategoryFilter and exposes it through GetValue and as the document's data handle. The
 * CategoryFilter is either passed in directly, built from bytes, or converted from another value.
 */
using System;

internal sealed class BinaryHolder : DocumentHandleBase {
    private readonly CategoryFilter value;

    public BinaryHolder(CategoryFilter value) {
        this.value = value ?? throw new ArgumentNullException(StringTable.cgza(1246089625));
    }

    public BinaryHolder(byte[] data) {
        value = new CategoryFilter(data);
    }

    /// <summary>
    /// Null gives null, and an existing BinaryHolder is returned as the same instance. Anything
    /// else is converted with CategoryFilter.bixl.
    /// </summary>
    public static BinaryHolder FromObject(object source) {
        if (source == null) {
            return null;
        }
        if (source is BinaryHolder) {
            return (BinaryHolder)source;
        }
        return new BinaryHolder(CategoryFilter.bixl(source));
    }

    public static BinaryHolder FromStream(ValueSource2 source, bool explicitly) {
        return new BinaryHolder(CategoryFilter.bixl(source, explicitly));
    }

    /// <summary>
    /// Works like FromStream but converts with bixm instead of bixl.
    /// </summary>
    public static BinaryHolder FromStreamRaw(ValueSource2 source, bool explicitly) {
        return new BinaryHolder(CategoryFilter.bixm(source, explicitly));
    }

    public static BinaryHolder FromSource(Annotation2 source) {
        return FromObject(Annotation2.dtxd(source, Annotation2.dtwy));
    }

    public CategoryFilter GetValue() {
        return value;
    }

    /// <summary>
    /// Returns the same wrapped object as GetValue.
    /// </summary>
    public override Asn1Object GetDataHandle() {
        return value;
    }
}
