/// <summary>
/// Adds the per-byte difference between two packed 32-bit colours into four consecutive list slots
/// per pixel, most significant byte first. Equal colours leave the list unchanged.
/// </summary>
internal class ColorDeltaHelper {
    public ColorDeltaHelper() {
    }
    protected static void AddColorDelta(int oldColor, int newColor, System.Collections.Generic.IList<int> deltas, int pixelIndex) {
        if (newColor != oldColor) {
            int offset = pixelIndex << 2;
            deltas[offset] = deltas[offset] + ((newColor >> 24 & 255) - (oldColor >> 24 & 255));
            deltas[1 + offset] = deltas[1 + offset] + ((newColor >> 16 & 255) - (oldColor >> 16 & 255));
            deltas[2 + offset] = deltas[2 + offset] + ((newColor >> 8 & 255) - (oldColor >> 8 & 255));
            deltas[3 + offset] = deltas[3 + offset] + ((newColor & 255) - (oldColor & 255));
        }
    }
}
