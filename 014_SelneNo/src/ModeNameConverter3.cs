/*
 * Converts between five EnumMode values and their text names. Encode and TryParse use the same
 * decoded string for each mode, so a round trip returns the same value. Any other enum value makes
 * Encode throw ArgumentException.
 */
using System;

internal sealed class ModeNameConverter3 : ValueConverter<EnumMode> {
    public override string Encode(EnumMode mode) {
        switch (mode) {
            case EnumMode.ResLayCompPos:
                return StringDecoder.DecodeString(312699012);
            case EnumMode.ResPosCompLay:
                return StringDecoder.DecodeString(312699032);
            case EnumMode.PosCompResLay:
                return StringDecoder.DecodeString(312694573);
            case EnumMode.LayResCompPos:
                return StringDecoder.DecodeString(312699054);
            case EnumMode.CompPosResLay:
                return StringDecoder.DecodeString(312699045);
            default:
                throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
    }

    public override bool TryParse(string text, out EnumMode mode) {
        // The input is lowered with the current culture and then compared exactly, so mixed-case
        // input matches only lower-case decoded names.
        string lower = text.ToLower();
        if (lower == StringDecoder.DecodeString(312699012)) {
            mode = EnumMode.ResLayCompPos;
            return true;
        }
        if (lower == StringDecoder.DecodeString(312699032)) {
            mode = EnumMode.ResPosCompLay;
            return true;
        }
        if (lower == StringDecoder.DecodeString(312694573)) {
            mode = EnumMode.PosCompResLay;
            return true;
        }
        if (lower == StringDecoder.DecodeString(312699054)) {
            mode = EnumMode.LayResCompPos;
            return true;
        }
        if (lower == StringDecoder.DecodeString(312699045)) {
            mode = EnumMode.CompPosResLay;
            return true;
        }

        // Unknown text throws ArgumentException, so false is never returned; null text fails
        // earlier, at ToLower.
        throw new ArgumentException(StringDecoder.DecodeString(312694503));
    }
}
