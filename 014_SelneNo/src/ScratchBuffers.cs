/*
 * Holds a ready flag and two byte buffers, created as 8 and 4 zeroed bytes; either buffer can be
 * replaced through its setter.
 */
#nullable disable

internal sealed class ScratchBuffers
{
  /// <summary>
  /// Starts false and changes only through SetIsReady.
  /// </summary>
  private bool isReady;
  private byte[] primaryBuffer;
  private byte[] secondaryBuffer;

  public ScratchBuffers()
  {
    byte[] numArray1 = new byte[8];
    this.SetPrimaryBuffer(numArray1);
    byte[] numArray2 = new byte[4];
    this.SetSecondaryBuffer(numArray2);
  }

  public bool GetIsReady() => this.isReady;

  public void SetIsReady(bool value) => this.isReady = value;

  public byte[] GetPrimaryBuffer() => this.primaryBuffer;

  public void SetPrimaryBuffer(byte[] value) => this.primaryBuffer = value;

  public byte[] GetSecondaryBuffer() => this.secondaryBuffer;

  public void SetSecondaryBuffer(byte[] value) => this.secondaryBuffer = value;
}
