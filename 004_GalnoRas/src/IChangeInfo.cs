/*
 * Cloneable change record exposing text, author and ChangeType, where text and kind are settable
 * and author is read-only.
 */
using System;

internal interface IChangeInfo : System.ICloneable
{
    string Text();

    string Author();

    void SetText(string p0);

    GalnoRas.Comparison.Options.ChangeType Kind();

    void SetKind(GalnoRas.Comparison.Options.ChangeType p0);
}
