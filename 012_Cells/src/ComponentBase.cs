/// <summary>
/// Handles an EvalContext and carries one boolean flag through GetFlag and SetFlag.
/// </summary>
internal interface ComponentBase
{
    void Handle(EvalContext context);
    bool GetFlag();
    void SetFlag(bool flag);
}
