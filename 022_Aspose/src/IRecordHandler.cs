/// <summary>
/// Handles one OffsetPair record.
/// </summary>
internal interface IRecordHandler {
    void Handle(OffsetPair record);
}
