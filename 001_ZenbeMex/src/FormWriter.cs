/// <summary>
/// Hooks EncryptorBase up to a ShapeFactory as its cipher object and reports 2 as the expected
/// version.
/// </summary>
internal sealed class FormWriter : EncryptorBase {
    public FormWriter(ByteSource3 source, ValidatedBound bound)
        : base(source, bound) {
    }

    protected override IRecordAccess CreateCipher() {
        return new ShapeFactory();
    }

    protected override short GetExpectedVersion {
        get {
            return 2;
        }
    }
}
