/// <summary>
/// Turns a byte array into a result and exposes an output array.
/// </summary>
internal interface IByteTransform {
    byte[] GetOutput();
    byte[] Process(byte[] data);
}
