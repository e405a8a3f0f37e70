/// <summary>
/// Event arguments carrying one EquatableKey in a public field, which handlers can replace.
/// </summary>
internal sealed class PayloadEventArgs2 : System.EventArgs
{
    public EquatableKey Payload;

    public PayloadEventArgs2(EquatableKey payload) { this.Payload = payload; }
}
