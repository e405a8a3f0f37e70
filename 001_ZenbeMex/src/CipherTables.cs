/// <summary>
/// Holds fixed data for the type: integer limits, a byte prefix, a fourteen-word modulus and four
/// sixteen-word tables, plus nested holder types for key material. The arrays are private readonly
/// references. Three further static fields, primaryPairs, secondaryPairs and cachedWords, start
/// null next to a SyncRoot object, so nothing in them exists until some code assigns it. KeyHolder
/// is the only public nested type, and the three private structs only group uint arrays into named
/// slots.
/// </summary>
internal static class CipherTables {
    /// <summary>
    /// These are static readonly rather than const, so their values are read at run time.
    /// ThirdLimit equals SecondLimit, and FourthLimit is twice it (2 × 57 = 114).
    /// </summary>
    public static readonly int FirstLimit = 64;
    public static readonly int SecondLimit = 57;
    public static readonly int ThirdLimit = 57;
    public static readonly int FourthLimit = 114;
    private static readonly byte[] DomainPrefix = new byte[]{83, 105, 103, 69, 100, 52, 52, 56};
    /// <summary>
    /// Fourteen words: every one is 4294967295 except the eighth, which is one lower.
    /// </summary>
    private static readonly uint[] Modulus = new uint[]{4294967295u, 4294967295u, 4294967295u, 4294967295u, 4294967295u, 4294967295u, 4294967295u, 4294967294u, 4294967295u, 4294967295u, 4294967295u, 4294967295u, 4294967295u, 4294967295u};
    /// <summary>
    /// TableA to TableD each hold sixteen words, and every word is below 2^28.
    /// </summary>
    private static readonly uint[] TableA = new uint[]{118276190u, 40534716u, 9670182u, 135141552u, 85017403u, 259173222u, 68333082u, 171784774u, 174973732u, 15824510u, 73756743u, 57518561u, 94773951u, 248652241u, 107736333u, 82941708u};
    private static readonly uint[] TableB = new uint[]{36764180u, 8885695u, 130592152u, 20104429u, 163904957u, 30304195u, 121295871u, 5901357u, 125344798u, 171541512u, 175338348u, 209069246u, 3626697u, 38307682u, 24032956u, 110359655u};
    private static readonly uint[] TableC = new uint[]{110141154u, 30892124u, 160820362u, 264558960u, 217232225u, 47722141u, 19029845u, 8326902u, 183409749u, 170134547u, 90340180u, 222600478u, 61097333u, 7431335u, 198491505u, 102372861u};
    private static readonly uint[] TableD = new uint[]{221945828u, 50763449u, 132637478u, 109250759u, 216053960u, 61612587u, 50649998u, 138339097u, 98949899u, 248139835u, 186410297u, 126520782u, 47339196u, 78164062u, 198835543u, 169622712u};
    private static readonly object SyncRoot = new object();
    /// <summary>
    /// All three cache fields start null at type initialization, so readers must handle the unset
    /// case.
    /// </summary>
    private static CipherTables.KeyPair[] primaryPairs = null;
    private static CipherTables.KeyPair[] secondaryPairs = null;
    private static uint[] cachedWords = null;
    public sealed class KeyHolder {
        internal readonly uint[] Words;
        /// <summary>
        /// Stores the caller's array by reference, so later changes to that array show through
        /// Words.
        /// </summary>
        internal KeyHolder(uint[] words) {
            Words = words;
        }
    }
    /// <summary>
    /// Groups three uint arrays into named slots; the attribute hides each one from debugger
    /// variable windows.
    /// </summary>
    private struct ScheduleSet {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal uint[] Primary;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal uint[] Secondary;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal uint[] Tertiary;
    }
    /// <summary>
    /// Keeps eight stage arrays together in one value-type record.
    /// </summary>
    private struct ExpandedKeys {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal uint[] Stage1;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal uint[] Stage2;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal uint[] Stage3;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal uint[] Stage4;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal uint[] Stage5;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal uint[] Stage6;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal uint[] Stage7;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal uint[] Stage8;
    }
    /// <summary>
    /// Holds the Low and High halves as two separate arrays.
    /// </summary>
    private struct KeyPair {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal uint[] Low;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        internal uint[] High;
    }
}
