/// <summary>
/// Reports protocol id 1061 and wraps the given bytes in a DigestBlock, throwing with that block
/// attached when fewer than 16 bytes arrive.
/// </summary>
[Tag]
internal sealed class DigestFactory : ChannelInfoBase {
    public int ProtocolId() {
        return 1061;
    }
    public PsdResource CreateDigest(byte[] data) {
        DigestBlock block = new DigestBlock();
        if (data.Length < 16) {
            throw new PsdContextException(StringDecoder.DecodeString(312871774), block);
        }
        block.Digest = data;
        return block;
    }
}
