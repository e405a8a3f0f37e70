/// <summary>
/// Builds, on initialization, a 2048-entry table made of eight 256-entry blocks. Each block holds
/// every byte value times one RGB-to-YCbCr coefficient in 16.16 fixed point, so subclasses can
/// convert with lookups and additions.
/// </summary>
internal abstract class YCbCrTableBase : PixelConverter2 {
    protected int[] lookupTable;
    protected YCbCrTableBase() {
    }
    protected override void OnInitialized() {
        lookupTable = new int[2048];
        for (int i = 0; i <= 255; i++) {
            lookupTable[i] = ToFixedPoint(0.299) * i;
            lookupTable[i + 256] = ToFixedPoint(0.587) * i;
            // 32768 is 0.5 in this 16.16 format and makes the sums round; 8388608 equals 128 <<
            // 16.
            lookupTable[i + 512] = ToFixedPoint(0.114) * i + 32768;
            lookupTable[i + 768] = -ToFixedPoint(0.16874) * i;
            lookupTable[i + 1024] = -ToFixedPoint(0.33126) * i;
            lookupTable[i + 1280] = ToFixedPoint(0.5) * i + 8388608 + 32768 - 1;
            lookupTable[i + 1536] = -ToFixedPoint(0.41869) * i;
            lookupTable[i + 1792] = -ToFixedPoint(0.08131) * i;
        }
    }
    private static int ToFixedPoint(double value) {
        return (int)(value * 65536.0 + 0.5);
    }
}
