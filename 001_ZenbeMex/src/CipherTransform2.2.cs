/// <summary>
/// Encrypts byte arrays with a codec that eiqp picks from the key blob's scope. When the key blob
/// is shorter than the codec's header size, the constructor replaces it with the blob that the
/// codec's dtoy derives from it. Encrypt allocates dtoz()/8 output bytes, so 256 gives 32, and the
/// codec fills them from the data and the key.
/// </summary>
internal sealed class CipherTransform2 : IChecksumSource
{
  private IByteCodec codec;
  private ScopedNodeBase keySource;

  public CipherTransform2(EncryptionKeyBlob key)
  {
    this.keySource = (ScopedNodeBase) key;
    this.Setup(this.keySource.GetScope());
  }

  private void Setup(ElementKind3 kind)
  {
    this.codec = kind.eiqp();
    EncryptionKeyBlob keyBlob = (EncryptionKeyBlob) this.keySource;
    if (keyBlob.blobData.Length >= this.codec.GetHeaderSize())
      return;
    this.keySource = (ScopedNodeBase) new EncryptionKeyBlob(keyBlob.GetScope(), this.codec.dtoy(keyBlob.blobData));
  }

  public byte[] Encrypt(byte[] data) => this.EncryptBlock(data, this.codec.dtoz());

  private byte[] EncryptBlock(byte[] data, int bitLength)
  {
    byte[] numArray = new byte[bitLength / 8];
    this.codec.dtoy(numArray, data, ((EncryptionKeyBlob) this.keySource).blobData);
    return numArray;
  }

  public int BlockSize() => this.codec.dtoy();
}
