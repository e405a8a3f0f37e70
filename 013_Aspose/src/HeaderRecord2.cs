/// <summary>
/// Wraps a FileHeader3 through its base and adds an identifier and a revision value. Equals
/// requires the exact same runtime type, the base's d check on the other record and an equal
/// identifier. Revision plays no part in equality or hashing, so records differing only in revision
/// are equal.
/// </summary>
internal sealed class HeaderRecord2 : WrapperBase2
    {
        private uint identifier;
        private uint revision;

        internal HeaderRecord2(FileHeader3 header)
            : base(header)
        {
        }

        internal uint Identifier()
        {
            return this.identifier;
        }

        internal void Identifier(uint value)
        {
            this.identifier = value;
        }

        public uint Revision()
        {
            return this.revision;
        }

        public void Revision(uint value)
        {
            this.revision = value;
        }

        protected bool IsEqualTo(HeaderRecord2 other)
        {
            return base.d((FileHeader3)other) && this.identifier == other.identifier;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if ((object)this == obj)
            {
                return true;
            }

            if (obj.GetType() != ((object)this).GetType())
            {
                return false;
            }

            return this.IsEqualTo((HeaderRecord2)obj);
        }

        public override int GetHashCode()
        {
            // The base hash is multiplied by 397 and XORed with the identifier; identifiers above
            // int.MaxValue wrap to negative ints in the default unchecked context.
            return base.GetHashCode() * 397 ^ (int)this.identifier;
        }
    }
