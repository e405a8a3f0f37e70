/// <summary>
/// Input handler for a signature configuration whose default input handler resolves certificate
/// paths from that configuration.
/// </summary>
internal sealed class ConfiguredSignHandler : FileInputHandler2 {
    public ConfiguredSignHandler(GalnoRas.Signature.Config.SignatureConfig config) : base(config) {
    }
    protected override GalnoRas.Signature.Handler.Input.IInputDataHandler CreateDefaultHandler() {
        return new CertificatePathResolver(Config);
    }
}
