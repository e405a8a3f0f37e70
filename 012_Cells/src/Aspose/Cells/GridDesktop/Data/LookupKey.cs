/*
 * Holds three BigNumber2 values and an optional CompositeKey2 as cipher parameters. Equality and
 * hashing use only the three numbers.
 */
using System;
namespace Aspose.Cells.GridDesktop.Data
{
    internal sealed class LookupKey : CipherParameters
    {
        private readonly BigNumber2 origin;
        private readonly BigNumber2 target;
        private readonly BigNumber2 anchor;
        private readonly CompositeKey2 options;
        public LookupKey(BigNumber2 origin, BigNumber2 target, BigNumber2 anchor, CompositeKey2 options)
        {
            if (origin == null)
            {
                // The argument name comes from StringPool; only the three numbers are checked for
                // null.
                throw new System.ArgumentNullException(StringPool.Lookup(-188367970));
            }
            if (target == null)
            {
                throw new System.ArgumentNullException(StringPool.Lookup(-188368285));
            }
            if (anchor == null)
            {
                throw new System.ArgumentNullException(StringPool.Lookup(-188368268));
            }
            this.origin = origin;
            this.target = target;
            this.anchor = anchor;
            // Options are stored without a null check, so callers may pass null here.
            this.options = options;
        }
        public BigNumber2 GetOrigin()
        {
            return origin;
        }
        public BigNumber2 GetTarget()
        {
            return target;
        }
        public BigNumber2 GetAnchor()
        {
            return anchor;
        }
        public CompositeKey2 GetOptions()
        {
            return options;
        }
        public override bool Equals(object obj)
        {
            if (obj == this) return true;
            // The `as` cast yields null both for a null argument and for any other type, and
            // either case returns false.
            var other = obj as LookupKey;
            if (other == null) return false;
            return MatchesKey(other);
        }
        /// <summary>
        /// Options are left out, so two keys that differ only in options compare equal, which
        /// matches GetHashCode.
        /// </summary>
        protected bool MatchesKey(LookupKey other)
        {
            return origin.Equals(other.origin) && target.Equals(other.target) && anchor.Equals(other.anchor);
        }
        public override int GetHashCode()
        {
            // XOR does not depend on order: swapping origin and target gives the same hash, though
            // Equals still tells the two keys apart.
            return origin.GetHashCode() ^ target.GetHashCode() ^ anchor.GetHashCode();
        }
    }
}
