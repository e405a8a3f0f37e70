/*
 * Adds a three-part float offset to a ColorEntry, reading the offsets from a float list, moving
 * them by a property object's origin and including them in equality. Each override runs the base
 * first, so base state is loaded, transformed or compared before the offsets.
 */
using System;
using System.Collections.Generic;

#pragma warning disable
    [Tag]
    internal sealed class PositionOffset : ColorEntry
#pragma warning restore
    {
        private float offsetX;
        private float offsetY;
        private float offsetZ;
#pragma warning disable
        public float GetOffsetX()
#pragma warning restore
        {
            return offsetX;
        }
#pragma warning disable
        public void SetOffsetX(float value)
#pragma warning restore
        {
            offsetX = value;
        }
#pragma warning disable
        public float GetOffsetY()
#pragma warning restore
        {
            return offsetY;
        }
#pragma warning disable
        public void SetOffsetY(float value)
#pragma warning restore
        {
            offsetY = value;
        }
#pragma warning disable
        public float GetOffsetZ()
#pragma warning restore
        {
            return offsetZ;
        }
#pragma warning disable
        public void SetOffsetZ(float value)
#pragma warning restore
        {
            offsetZ = value;
        }
#pragma warning disable
        public override System.String __nd0c16804cceaaf90fd091a74()
#pragma warning restore
        {
            return StringDecoder.DecodeString(312958208);
        }
#pragma warning disable
        /// <summary>
        /// f2 must hold at least three values, taken as X, Y and Z in that order, or the List
        /// indexer throws ArgumentOutOfRangeException; the other lists go only to the base.
        /// </summary>
        public override void __nc1631c0bbf2beef213199b80(System.String s, List<System.Int32> i, List<System.Single> f2, List<System.String> i2)
#pragma warning restore
        {
            base.__nc1631c0bbf2beef213199b80(s, i, f2, i2);
            offsetX = (float) f2[0];
            offsetY = (float) f2[1];
            offsetZ = (float) f2[2];
        }
#pragma warning disable
        /// <summary>
        /// Translates the offsets by the origin, e.g. (1, 2, 3) with origin (10, 0, -1) becomes
        /// (11, 2, 2).
        /// </summary>
        public override void ApplyTransform(DwgPropertyObject ks)
#pragma warning restore
        {
            base.ApplyTransform(ks);
            SetOffsetX(GetOffsetX() + (float) ks.GetOrigin().X);
            SetOffsetY(GetOffsetY() + (float) ks.GetOrigin().Y);
            SetOffsetZ(GetOffsetZ() + (float) ks.GetOrigin().Z);
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            if (!(obj is PositionOffset objA))
                return false;

            // Exact float comparison, so a NaN offset never compares equal, not even to itself.
            return offsetX == objA.offsetX && offsetY == objA.offsetY && offsetZ == objA.offsetZ;
        }

        public override int GetHashCode()
        {
            // Offsets don't enter the hash: objects equal here hash alike as far as the base hash
            // matches base equality, and entries that differ only in offset share a hash.
            return base.GetHashCode();
        }
    }
