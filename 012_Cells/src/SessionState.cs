/*
 * Holds two mutable fields, a CellColor constructed with false and an unset BorderStyle2, with no
 * behavior of its own.
 */
#pragma warning disable 109,660,661 // Suppress reports of hiding inherited members
internal sealed class SessionState
{
    internal CellColor Cache = new CellColor(false);
    internal BorderStyle2 Context;
    public SessionState()
    {
    }
}
