/// <summary>
/// PsdHeader2 variant reporting version 2 and a maximum dimension of 300000; Clone builds its copy
/// through the base copy constructor.
/// </summary>
internal sealed class VersionedFormat : PsdHeader2 {
    public VersionedFormat() {
    }
    public VersionedFormat(VersionedFormat source) : base((PsdHeader2)source) {
    }
    public override short Version() {
        return 2;
    }
    public override int MaxDimension() {
        return 300000;
    }
    public override PsdHeader2 Clone() {
        return new VersionedFormat(this);
    }
}
