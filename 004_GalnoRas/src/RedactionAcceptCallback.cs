/// <summary>
/// Redaction callback that accepts every redaction it is asked about by returning true, whatever
/// the description holds.
/// </summary>
internal sealed class RedactionAcceptCallback : GalnoRas.Redaction.Redactions.IRedactionCallback {
    public bool AcceptRedaction(GalnoRas.Redaction.Redactions.RedactionDescription RedactionDescription) {
        return true;
    }
}
