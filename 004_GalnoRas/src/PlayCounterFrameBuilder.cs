/// <summary>
/// Builds an ID3v2 play counter frame by right-aligning up to the first eight bytes of frameData in
/// a zero-filled eight-byte buffer, then converting it with ByteConverter2.sox.
/// </summary>
internal sealed class PlayCounterFrameBuilder : Id3FrameBase {
    public override GalnoRas.Metadata.Formats.Audio.ID3V2TagFrame __nda7df8387145e0ffeec7b0c8() {
        byte[] buffer = new byte[8];
        int count = System.Math.Min(buffer.Length, frameData.Length);
        System.Array.Copy(frameData, 0, buffer, buffer.Length - count, count);
        return new GalnoRas.Metadata.Formats.Audio.ID3V2PlayCounterFrame((ulong)ByteConverter2.sox(buffer));
    }
}
