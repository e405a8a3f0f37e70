using System.IO;

namespace ZenbeMex.English
{
    /// <summary>
    /// Header data of an embedded fonts information stream.
    /// </summary>
    internal sealed class E3a : t3a
    {
        /// <summary>
        /// Creates an instance without an information stream.
        /// </summary>
        internal E3a()
        {
        }

        /// <summary>
        /// Read.
        /// </summary>
        private E3a(System.IO.BinaryReader reader)
        {
            // The header is stored as a 4-byte length followed by that many bytes; writing uses
            // the same layout.
            int length = reader.ReadInt32();
            this.header = reader.ReadBytes(length);
        }

        /// <summary>
        /// Creates from dictionary.
        /// </summary>
        internal static E3a b(JO storage)
        {
            // Returns null when the storage has no entry under this key, so callers must check for
            // null.
            if (!storage.ContainsKey(iEb.i(-613067041)))
                return null;

            return new E3a(new System.IO.BinaryReader((Stream)storage.g(iEb.i(-613067041))));
        }

        protected override void t3a1RIb(System.IO.BinaryWriter writer)
        {
            // A header that was never set is null here, so writing before it is set throws.
            writer.Write(this.header.Length);
            writer.Write(this.header);
        }

        protected override string t3a1RIc()
        {
            return iEb.i(-613067041);
        }

        /// <summary>
        /// Header.
        /// </summary>
        internal byte[] c()
        {
            return this.header;
        }

        /// <summary>
        /// Header.
        /// </summary>
        internal void d(byte[] value)
        {
            this.header = value;
        }

        private byte[] header;
    }
}
