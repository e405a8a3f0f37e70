/*
 * Wraps a byte array as an rib value, built from an int or an Hzb through Ra(), or taken from the
 * given bytes as they are. Casting and unwrapping of tagged objects go through b and c. The value
 * writes itself with tag 10, and equality and hashing compare the bytes.
 */
namespace ZenbeMex
{
    internal class Alb : rib
    {
        public Alb(int value)
        {
            this.contents = Hzb.Xa(value).Ra();
        }

        public Alb(Hzb value)
        {
            this.contents = value.Ra();
        }

        public Alb(byte[] bytes)
        {
            this.contents = bytes;
        }

        /// <summary>
        /// Null passes through unchanged; any object that is not an Alb throws ArgumentException
        /// naming its type.
        /// </summary>
        public static Alb b(object obj)
        {
            if (obj == null || obj is Alb)
            {
                return (Alb)obj;
            }

            throw new System.ArgumentException(iEb.i(-612740839) + obj.GetType().Name);
        }

        public static Alb c(Eib tagged, bool isExplicit)
        {
            rib inner = tagged.h();

            if (isExplicit || inner is Alb)
            {
                return Alb.b(inner);
            }

            // Under implicit tagging, an inner object that is not an Alb is rebuilt from the bytes
            // that uib1RIe returns.
            return new Alb(((uib)inner).uib1RIe());
        }

        public Hzb d()
        {
            return new Hzb(this.contents);
        }

        /// <inheritdoc />
        internal override void rib1RIc(vib output)
        {
            output.b(10, this.contents);
        }

        /// <inheritdoc />
        protected override bool rib1RId(rib other)
        {
            Alb otherValue = other as Alb;
            if (otherValue == null)
            {
                return false;
            }

            return fCb.e(this.contents, otherValue.contents);
        }

        /// <inheritdoc />
        protected override int rib1RIf()
        {
            return fCb.l(this.contents);
        }

        private readonly byte[] contents;
    }
}
