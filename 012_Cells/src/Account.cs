/// <summary>
/// Mutable field-only record of six string fields and one long Balance, with no behavior.
/// </summary>
internal sealed class Account
{
    internal string Id;

    internal string Name;

    internal long Balance;

    internal string Currency;

    internal string Status;

    internal string Owner;

    internal string Notes;
}
