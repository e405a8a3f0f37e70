/// <summary>
/// Has no fields or behaviour, so instances differ only by reference.
/// </summary>
internal sealed class ResetToken
{
    public ResetToken()
    {
    }
}
