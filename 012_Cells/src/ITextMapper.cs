/*
 * Contract with a text getter and setter, byte-to-KeyPart mapping, and byte validation against two
 * KeyPart values.
 */
using System;

internal interface ITextMapper
{
    string GetText();

    void SetText(bool fPassword, IEquatable encoding);

    KeyPart[] Map(byte[] difBits);

    bool Validate(byte[] data, KeyPart x1, KeyPart y1);
}
