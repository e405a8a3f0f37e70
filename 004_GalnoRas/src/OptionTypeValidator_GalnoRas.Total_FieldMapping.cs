/// <summary>
/// Holds an option object given at construction. On Reset, if that object cannot be cast to T0, the
/// component disables itself and logs a wrong-option-type message naming the actual type and T0.
/// </summary>
internal sealed class OptionTypeValidator<T0> : EnabledComponent where T0 : class {
    private object option;

    public OptionTypeValidator(object a) {
        this.SetOption(a);
    }

    private object GetOption() {
        var result = this.option;

        return result;
    }

    private void SetOption(object value) {
        this.option = value;
    }

    public override void Reset() {
        if (this.GetOption() as T0 == null) {
            this.SetEnabled(false);
            this.LogFormat(
                "GALNORAS.SIGNATURE.PROVIDER.WRONGOPTIONTYPE",
                new string[] {
                    this.GetOption().GetType().ToString(),
                    typeof(T0).ToString(),
                });
        }
    }
}
