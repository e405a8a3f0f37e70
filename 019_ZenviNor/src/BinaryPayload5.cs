/// <summary>
/// Holds one byte array with a plain getter and setter and does no checks.
/// </summary>
internal sealed class BinaryPayload5 : PayloadBase
{
  private byte[] data;

  public byte[] GetData() => this.data;

  public void SetData(byte[] a) => this.data = a;
}
