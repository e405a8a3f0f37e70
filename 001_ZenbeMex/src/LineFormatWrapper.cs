/// <summary>
/// Checks the settings, source and key, then chooses one of two nested targets by the key's runtime
/// type and forwards Source and Render to it. A TokenBinding key gets a ShapeTarget and a
/// CurveParams key gets an ElementTarget. Each target keeps the three constructor arguments. The
/// choice is made once, in the readonly inner field.
/// </summary>
internal sealed class LineFormatWrapper : ICipherTarget, CipherSuiteResult {
    protected readonly ICipherTarget inner;
    public LineFormatWrapper(CipherSettings settings, EncryptionSource source, AsymmetricKey key) {
        // The checks run in the order settings, source, key, so the first bad argument decides the
        // exception. An empty source or a key that fails IsValid raises ArgumentException, not
        // ArgumentNullException.
        if (settings == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1246218850));
        }
        if (source == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1246218847));
        }
        if (source.IsEmpty()) {
            throw new System.ArgumentException(StringTable.GetString(1245989744), StringTable.GetString(1246218836));
        }
        if (key == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1246218817));
        }
        if (!key.IsValid()) {
            throw new System.ArgumentException(StringTable.GetString(1246218814), StringTable.GetString(1246218784));
        }
        // TokenBinding is tested first, so a key that is both a TokenBinding and a CurveParams
        // goes to ShapeTarget.
        if (key is TokenBinding) {
            inner = new LineFormatWrapper.ShapeTarget(settings, source, (TokenBinding)key);
            return;
        }
        if (key is CurveParams) {
            inner = new LineFormatWrapper.ElementTarget(settings, source, (CurveParams)key);
            return;
        }
        // Any other valid key type is rejected, and its full type name is appended to the message.
        throw new System.ArgumentException(StringTable.GetString(1246218781) + key.GetType().FullName);
    }
    public EncryptionSource Source() {
        return inner.Source();
    }
    public ByteCursor Render(IFontInfo font) {
        return inner.Render(font);
    }
    private sealed class ShapeTarget : ICipherTarget, CipherSuiteResult {
        private readonly CipherSettings settings;
        private readonly EncryptionSource source;
        private readonly TokenBinding binding;
        internal ShapeTarget(CipherSettings settings, EncryptionSource source, TokenBinding binding) {
            this.settings = settings;
            this.source = source;
            this.binding = binding;
        }
    }
    private sealed class ElementTarget : ICipherTarget, CipherSuiteResult {
        private readonly CipherSettings settings;
        private readonly EncryptionSource source;
        private readonly CurveParams curve;
        internal ElementTarget(CipherSettings settings, EncryptionSource source, CurveParams curve) {
            this.settings = settings;
            this.source = source;
            this.curve = curve;
        }
    }
}
