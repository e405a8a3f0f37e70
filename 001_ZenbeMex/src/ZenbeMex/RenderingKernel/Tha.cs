/*
 * Exposes one shared instance through a, built from a fixed string via iEb.i.
 */
namespace ZenbeMex.RenderingKernel
{
    /// <summary>
    /// Internal.
    /// </summary>
    internal sealed class Tha : kda
    {
        private Tha() : base(iEb.i(-612972752))
        {
        }

        internal static readonly jda a = new Tha();
    }
}
