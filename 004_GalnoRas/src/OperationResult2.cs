/// <summary>
/// Operation outcome: success, failure, or a password-protected result.
/// </summary>
internal enum OperationResult2
{
    Success,
    Failed,
    PasswordProtected
}
