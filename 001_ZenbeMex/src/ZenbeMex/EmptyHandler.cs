/*
 * Handler whose jya1RIf override has an empty body, so calls do nothing.
 */
namespace ZenbeMex
{
    internal sealed class EmptyHandler : jya
    {
        protected override void jya1RIf(WBa P_0, int P_1)
        {
        }
    }
}
