/*
 * Builds a KeyContext from the given random source with the fixed value 256.
 */
using ZenbeMex;
namespace ZenbeMex
{
    internal sealed class DefaultLeafBlock : KeyContext
    {
        public DefaultLeafBlock(RandomSource source) : base(source, 256)
        {
        }
    }
}
