/// <summary>
/// Supplies a PixelDecoder as its mesh and reads a given count, returning an int.
/// </summary>
internal interface IMeshSource
{
    PixelDecoder GetMesh();
    int Read(int count);
}
