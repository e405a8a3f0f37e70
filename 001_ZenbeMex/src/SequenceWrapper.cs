internal sealed partial class SequenceWrapper : DocumentHandleBase {
    private readonly ValueList2 first;
    private readonly ValueList2 second;
    public SequenceWrapper(CertificateBundle bundle) {
        first = new ItemList2((DocumentHandleBase)bundle);
    }
    /// <summary>
    /// Null gives null, and an existing wrapper is returned as is, so wrapping twice doesn't nest;
    /// any other value goes through ValueList2.GetInstance.
    /// </summary>
    public static SequenceWrapper Wrap(object value) {
        if (value == null) {
            return null;
        }
        SequenceWrapper wrapper = value as SequenceWrapper;
        if (wrapper != null) {
            return wrapper;
        }
        return new SequenceWrapper(ValueList2.GetInstance(value));
    }
    public static SequenceWrapper Wrap(ValueSource2 source, bool isExplicit) {
        return new SequenceWrapper(ValueList2.GetInstance(source, isExplicit));
    }
    /// <summary>
    /// Like Wrap(source, isExplicit), but the list is built through GetInstanceLenient.
    /// </summary>
    public static SequenceWrapper WrapLenient(ValueSource2 source, bool isExplicit) {
        return new SequenceWrapper(ValueList2.GetInstanceLenient(source, isExplicit));
    }
    /// <summary>
    /// When second is set the handle is built from both lists, otherwise from first alone.
    /// </summary>
    public override Asn1Object GetDataHandle() {
        if (second != null) {
            return ItemList2.CreateFromPair((DocumentHandleBase)first, (DocumentHandleBase)second);
        }
        return ItemList2.CreateFromItem((DocumentHandleBase)first);
    }
}
