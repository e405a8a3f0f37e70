/// <summary>
/// The outcome of a decoding or reading step.
/// </summary>
internal enum DecodeStatus
{
    None,
    Ok,
    Success,
    Error,
    ReadFailed,
    FileClosed,
    EndOfData,
    BufferFull
}
