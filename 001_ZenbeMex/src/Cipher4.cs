/*
 * Supplies a detector for the Cipher framework. Initialize reads one byte into state.Algorithm, or
 * two bytes when the first lies in 128–254, and flags certain second bytes. FindDescriptor checks
 * the source against the fixed msSupportedCsp table and wraps a non-zero FindCsp result in a
 * DetectionResult.
 */
using ZenbeMex;

/// <summary>
/// Detects whether a stream names one of the supported cryptographic providers.
/// </summary>
internal sealed class Cipher4 : Cipher
{
    public Cipher4()
    {
    }

    /// <summary>
    /// The values are in ascending order, and the array is static, so all instances share it.
    /// </summary>
    private static int[] msSupportedCsp = new int[]
    {
        41280, 41281, 41282, 41283, 41287, 41289, 41333, 41334, 42048, 42054,
        42055, 42056, 42065, 42068, 42071, 42084, 42090, 42092, 42103, 42147,
        42148, 42151, 42177, 42190, 42193, 42207, 42216, 42237, 42304, 42312,
        42328, 42345, 42445, 42471, 42583, 42593, 42594, 42600, 42608, 42664,
        42675, 42681, 42707, 42715, 42726, 42738, 42816, 42833, 42841, 42970,
        43171, 43173, 43181, 43217, 43219, 43236, 43260, 43456, 43474, 43507,
        43627, 43706, 43710, 43724, 43772, 44103, 44111, 44208, 44242, 44377,
        44745, 45024, 45290, 45423, 45747, 45764, 45935, 46156, 46158, 46412,
        46501, 46525, 46544, 46552, 46705, 47085, 47207, 47428, 47832, 47940,
        48033, 48593, 49860, 50105, 50240, 50271
    };

    /// <summary>
    /// Reads the algorithm header and marks the state as encrypted when required.
    /// </summary>
    internal override bool Initialize(Cipher.ReadState state, ByteSource4 source)
    {
        // Reset the flag first
        state.Position = state.StartPosition;
        state.IsEncrypted = false;

        int tmp;
        state.Algorithm = tmp = state.ReadNext(source);
        int first = tmp;
        // A negative value from ReadNext makes Initialize return false, and Algorithm keeps that
        // value.
        if (first < 0)
            return false;

        // Bytes 0–127 and 255 stand alone: Algorithm keeps the single byte and IsEncrypted stays
        // false.
        if (first <= 127 || first == 255)
            return true;

        int next = state.ReadNext(source);
        if (next < 0)
            return false;

        // Example: a first byte of 0x81 and a next byte of 0x40 give Algorithm 0x8140 (33088).
        state.Algorithm = ((state.Algorithm << 8) | next);

        // Only second bytes below 64, or equal to 127 or 255, set the flag; for example, 0x3F sets
        // it and 0x40 does not.
        if (next < 64 || next == 127 || next == 255)
            state.IsEncrypted = true;

        return true;
    }

    public override DetectionResult FindDescriptor(ByteSource4 source)
    {
        int cspIndex = FindCsp(source, msSupportedCsp);

        return (cspIndex != 0) ? new DetectionResult(this, cspIndex) : null;
    }

    public override string GetName()
    {
        return StringTable2.Lookup(-2076873317);
    }

    public override string GetAlias()
    {
        return StringTable2.Lookup(-2076873328);
    }
}
