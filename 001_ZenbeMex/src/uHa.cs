/*
 * Subclass of rHa that passes one fixed iEb.i string to its base constructor.
 */
using ZenbeMex.Settings;

internal sealed class uHa : rHa
{
    internal uHa() : base(iEb.i(-612478294))
    {
    }
}
