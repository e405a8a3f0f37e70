/// <summary>
/// Проверка соответствия значения ожидаемому типу
/// </summary>
internal sealed class TypeAssertionRule<T> : ComponentBase where T : class
{
    private object value;

    public TypeAssertionRule(object value)
    {
        this.SetValue(value);
    }

    private object GetValue()
    {
        return this.value;
    }

    private void SetValue(object newValue)
    {
        this.value = newValue;
    }

    /// <summary>
    /// When the value is not a T, IsEnabled(false) disables the rule. A message is then shown with
    /// the value's runtime type name and the name of T, in that order.
    /// </summary>
    public override void Initialize()
    {
        if (this.GetValue() as T == null)
        {
            this.IsEnabled(false);
            this.ShowMessage(StringDecryptor.GetString(-2029205503), new string[] { this.GetValue().GetType().ToString(), typeof(T).ToString() });
        }
    }
}
