/*
 * Field handler that registers itself with its context's registry after the base initialization
 * finishes.
 */
using ZenbeMex;

internal sealed class RegisteredFieldHandler : FieldHandlerBase
{
    public RegisteredFieldHandler(ContextSource doc)
        : base(doc)
    {
    }

    protected override void OnInitialize()
    {
        base.OnInitialize();
        this.GetContext().GetRegistry().Register(this);
    }
}
