/// <summary>
/// Kinds of messages exchanged with a worker.
/// </summary>
internal enum WorkerMessageType
{
    /// <summary>
    /// Values are implicit from 0 to 8; append new kinds at the end so existing numbers stay the
    /// same.
    /// </summary>
    ExtractDocumentRequest,
    ExtractSuccessResponse,
    ExtractFailedResponse,
    SendLicense,
    SendMessage,
    ImagePreparing,
    PasswordRequest,
    PasswordResponse,
    StopClient
}
