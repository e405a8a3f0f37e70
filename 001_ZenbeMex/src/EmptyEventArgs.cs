/*
 * Event argument type that carries no data beyond the base EventArgs.
 */
using System;

internal class EmptyEventArgs : EventArgs {
    public EmptyEventArgs() {
    }
}
