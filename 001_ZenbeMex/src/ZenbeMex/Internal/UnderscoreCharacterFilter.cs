using ZenbeMex.Fonts;
#if NET5 || NET7_0_OR_GREATER
using System.Runtime.Intrinsics.X86;
#endif

namespace ZenbeMex.Internal
{
    internal sealed class UnderscoreCharacterFilter : CharNamer
    {
        public UnderscoreCharacterFilter()
            : base(false, '_')
        {
        }
    }
}
