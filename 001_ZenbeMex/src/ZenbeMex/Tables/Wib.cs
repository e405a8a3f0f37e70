/*
 * Stream-backed Lib subtype; both constructors pass their arguments to the base and then call g
 * with 0x30.
 */
namespace ZenbeMex.Tables
{
    using System.IO;

    internal sealed class Wib : Lib
    {
        public Wib(Stream stream)
            : base(stream)
        {
            this.g(0x30);
        }

        public Wib(Stream stream, int bufferSize, bool isAtomic)
            : base(stream, bufferSize, isAtomic)
        {
            this.g(0x30);
        }
    }
}
