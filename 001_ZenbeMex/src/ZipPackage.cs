/// <summary>
/// Wraps an ArgumentList and returns it from ToZipPackage. An instance can be built from a
/// descriptor array through ValueCollection2. It can also come from any object through amml, where
/// null gives null and an existing ZipPackage is returned as is. A source stream goes through amml
/// or ammm.
/// </summary>
internal sealed class ZipPackage : NodeBase2 {
    private readonly ArgumentList mImpl;

    private ZipPackage(ArgumentList impl) {
        mImpl = impl;
    }

    public ZipPackage(vi[] envelopes) {
        NodeBase2[] arr = envelopes;
        mImpl = ValueCollection2.FromDescriptors(arr);
    }

    public static ZipPackage FromObject(object obj) {
        if (obj == null)
            return null;

        ZipPackage existing = obj as ZipPackage;
        if (existing != null)
            return existing;

        return new ZipPackage(ArgumentList.amml(obj));
    }

    public static ZipPackage FromSource(SourceStream det, bool isExplicit) {
        return new ZipPackage(ArgumentList.amml(det, isExplicit));
    }

    public static ZipPackage FromSecureSource(SourceStream det, bool isExplicit) {
        return new ZipPackage(ArgumentList.ammm(det, isExplicit));
    }

    public override AsnObject ToZipPackage() {
        return mImpl;
    }
}
