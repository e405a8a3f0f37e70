/*
 * Scores how likely a byte header is to be text in two-byte units, returning a DetectionResult
 * with that score, or null when the score ends at zero.
 */
using System;

internal sealed class EncodingDetector : LevelHelper {
    public EncodingDetector() {
    }
    public override string GetName() {
        return StringTable2.Lookup(-2076873680);
    }
    public override DetectionResult FindDescriptor(ByteSource4 source) {
        byte[] header = source.fbwo();
        // Starts at 10. AdjustLevel moves it per unit, and the scan stops early once it reaches 0
        // or 100.
        int confidence = 10;
        int length = Math.Min(header.Length, 30);
        // Reads at most 30 bytes as up to 15 two-byte units. With an odd count the last byte is
        // ignored, because i + 1 must stay in range.
        for (int i = 0; i < length - 1; i += 2) {
            int unit = LevelHelper.PackBytes(header[i + 1], header[i]);
            // Only the very first unit is compared with 0xFEFF, and a match settles the score at
            // 100 at once.
            if (i == 0 && unit == unchecked((int)0xFEFF)) {
                confidence = 100;
                break;
            }
            confidence = LevelHelper.AdjustLevel(unit, confidence);
            switch (confidence) {
            case 0:
            case 100:
                break;
            default: continue;
            }
            break;
        }
        // For example, a 3-byte header scores only one unit and is then forced to 0 and returns
        // null, unless that unit was 0xFEFF.
        if (length < 4 && confidence < 100) {
            confidence = 0;
        }
        if (confidence > 0) {
            return new DetectionResult((NamedItemBase)this, confidence);
        }
        return null;
    }
}
