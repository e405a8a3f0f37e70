/*
 * Hands the filter collection to the SourceReader base and gives each instance its own new
 * ByteBuffer2.
 */
using ZenbeMex;
namespace ZenbeMex
{
    internal sealed class ConfiguredContext : SourceReader
    {
        private readonly ByteBuffer2 buffer;
        public ConfiguredContext(IFilterCollection filters) : base(filters)
        {
            buffer = new ByteBuffer2();
        }
    }
}
