/// <summary>
/// Transforms one chunked byte array into another.
/// </summary>
internal interface IMatrixTransformer {
    ChunkedByteArray Transform(ChunkedByteArray data);
}
