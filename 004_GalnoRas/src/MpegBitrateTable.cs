/// <summary>
/// Translates an MPEG audio version, a layer and the bitrate index from a frame header into a
/// bitrate in kbit/s. GetBitrate builds an MpegTableKey from version and layer, finds the matching
/// dictionary in BitrateTables, then looks the index up there, giving -1 whenever either lookup
/// misses. The key type supplies the equality and hashing that let a freshly built key match the
/// stored ones.
/// </summary>
internal static class MpegBitrateTable
{
    /// <summary>
    /// Keys run from 1 to 14 and values are in kbit/s; for example, index 14 gives 320.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<int, int> Mpeg1Layer3Bitrates = new System.Collections.Generic.Dictionary<int, int> { { 1, 32 }, { 2, 40 }, { 3, 48 }, { 4, 56 }, { 5, 64 }, { 6, 80 }, { 7, 96 }, { 8, 112 }, { 9, 128 }, { 10, 160 }, { 11, 192 }, { 12, 224 }, { 13, 256 }, { 14, 320 } };
    private static readonly System.Collections.Generic.Dictionary<int, int> Mpeg1Layer2Bitrates = new System.Collections.Generic.Dictionary<int, int> { { 1, 32 }, { 2, 48 }, { 3, 56 }, { 4, 64 }, { 5, 80 }, { 6, 96 }, { 7, 112 }, { 8, 128 }, { 9, 160 }, { 10, 192 }, { 11, 224 }, { 12, 256 }, { 13, 320 }, { 14, 384 } };
    private static readonly System.Collections.Generic.Dictionary<int, int> Mpeg1Layer1Bitrates = new System.Collections.Generic.Dictionary<int, int> { { 1, 32 }, { 2, 64 }, { 3, 96 }, { 4, 128 }, { 5, 160 }, { 6, 192 }, { 7, 224 }, { 8, 256 }, { 9, 288 }, { 10, 320 }, { 11, 352 }, { 12, 384 }, { 13, 416 }, { 14, 448 } };
    private static readonly System.Collections.Generic.Dictionary<int, int> Mpeg2Layer3Bitrates = new System.Collections.Generic.Dictionary<int, int> { { 1, 8 }, { 2, 16 }, { 3, 24 }, { 4, 32 }, { 5, 40 }, { 6, 48 }, { 7, 56 }, { 8, 64 }, { 9, 80 }, { 10, 96 }, { 11, 112 }, { 12, 128 }, { 13, 144 }, { 14, 160 } };
    private static readonly System.Collections.Generic.Dictionary<int, int> Mpeg2Layer1And2Bitrates = new System.Collections.Generic.Dictionary<int, int> { { 1, 8 }, { 2, 16 }, { 3, 24 }, { 4, 32 }, { 5, 40 }, { 6, 48 }, { 7, 56 }, { 8, 64 }, { 9, 80 }, { 10, 96 }, { 11, 112 }, { 12, 128 }, { 13, 144 }, { 14, 160 } };
    /// <summary>
    /// There are six entries. Mpeg2 Layer2 and Mpeg2 Layer1 both point at the same dictionary
    /// instance, and a version not listed here has no entry at all.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<MpegTableKey, System.Collections.Generic.Dictionary<int, int>> BitrateTables = new System.Collections.Generic.Dictionary<MpegTableKey, System.Collections.Generic.Dictionary<int, int>> { { new MpegTableKey(GalnoRas.Metadata.Formats.Mpeg.MpegAudioVersion.Mpeg1, MpegLayer.Layer3), Mpeg1Layer3Bitrates }, { new MpegTableKey(GalnoRas.Metadata.Formats.Mpeg.MpegAudioVersion.Mpeg1, MpegLayer.Layer2), Mpeg1Layer2Bitrates }, { new MpegTableKey(GalnoRas.Metadata.Formats.Mpeg.MpegAudioVersion.Mpeg1, MpegLayer.Layer1), Mpeg1Layer1Bitrates }, { new MpegTableKey(GalnoRas.Metadata.Formats.Mpeg.MpegAudioVersion.Mpeg2, MpegLayer.Layer3), Mpeg2Layer3Bitrates }, { new MpegTableKey(GalnoRas.Metadata.Formats.Mpeg.MpegAudioVersion.Mpeg2, MpegLayer.Layer2), Mpeg2Layer1And2Bitrates }, { new MpegTableKey(GalnoRas.Metadata.Formats.Mpeg.MpegAudioVersion.Mpeg2, MpegLayer.Layer1), Mpeg2Layer1And2Bitrates } };
    /// <summary>
    /// Never throws for an unknown combination. For example, Mpeg1 with Layer3 and index 9 gives
    /// 128, and index 0 or 15 gives -1.
    /// </summary>
    public static int GetBitrate(GalnoRas.Metadata.Formats.Mpeg.MpegAudioVersion version, MpegLayer layer, int index)
    {
        MpegTableKey key = new MpegTableKey(version, layer);
        // A new key is built on each call, so this hit depends on MpegTableKey overriding Equals
        // and GetHashCode rather than using reference equality.
        if (!BitrateTables.ContainsKey(key))
        {
            return -1;
        }

        System.Collections.Generic.Dictionary<int, int> table = BitrateTables[key];
        if (!table.ContainsKey(index))
        {
            return -1;
        }

        return table[index];
    }

    /// <summary>
    /// Serves only as a dictionary key, and its equality comes solely from the combined hash value.
    /// </summary>
    internal sealed class MpegTableKey : System.IEquatable<MpegTableKey>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly GalnoRas.Metadata.Formats.Mpeg.MpegAudioVersion version;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly MpegLayer layer;
        public MpegTableKey(GalnoRas.Metadata.Formats.Mpeg.MpegAudioVersion version, MpegLayer layer)
        {
            this.version = version;
            this.layer = layer;
        }

        public override int GetHashCode()
        {
            // Combines both enum values as ten times the version plus the layer, so underlying
            // values 2 and 1 give a hash of 21.
            int hash = (((int)version) * 10) + ((int)layer);
            return hash;
        }

        public bool Equals(MpegTableKey other)
        {
            if (other == null)
            {
                return false;
            }

            // Two keys count as equal exactly when their combined numbers match, which keeps
            // equality and hashing in agreement.
            int ownHash = GetHashCode();
            int otherHash = other.GetHashCode();
            return ownHash == otherHash;
        }

        public override bool Equals(object obj)
        {
            // The as cast turns null or an object of any other type into null, and the typed
            // overload answers that with false.
            bool result = Equals(obj as MpegTableKey);
            return result;
        }

        public override string ToString()
        {
            // Prints the combined number, such as 21, not the enum names.
            return GetHashCode().ToString();
        }
    }
}
