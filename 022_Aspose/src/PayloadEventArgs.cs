/*
 * Event arguments that carry one EquatableKey payload, set in the constructor.
 */
using System;

internal sealed class PayloadEventArgs : System.EventArgs {
    public EquatableKey Payload;
    public PayloadEventArgs(EquatableKey payload) {
        Payload = payload;
    }
}
