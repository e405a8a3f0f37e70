/// <summary>
/// Holds an active flag, a ClipFlag handler and a payload object.
/// </summary>
interface IHolder
{
    bool IsActive();

    void SetActive(bool active);

    ClipFlag GetHandler();

    void SetHandler(ClipFlag handler);

    object GetPayload();
}
