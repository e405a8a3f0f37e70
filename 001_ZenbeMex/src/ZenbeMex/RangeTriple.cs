/*
 * Holds an ASN.1 value of exactly three parts, a PairedWrapper, an AlgorithmId and another
 * PairedWrapper, in that order. Instances come from the public constructors, which reject null
 * parts, or from the static factories, which parse an Asn1Sequence and require a count of three.
 * ToSequence writes the parts back as a DerSequence in the same order the parser reads them.
 */
using ZenbeMex;
using System;
namespace ZenbeMex
{
    internal sealed class RangeTriple : Asn1Encodable
    {
        private readonly PairedWrapper first;
        private readonly AlgorithmId middle;
        private readonly PairedWrapper last;
        /// <summary>
        /// A sequence of any other length, such as two or four, throws ArgumentException with the
        /// count appended to the message; each element is converted by its part's FromObject.
        /// </summary>
        private RangeTriple(Asn1Sequence sequence)
        {
            int count = sequence.Count;
            if (count != 3)
            {
                throw new System.ArgumentException(StringTable.GetString(1246002690) + count.ToString(), StringTable.GetString(1245999809));
            }
            first = PairedWrapper.FromObject(sequence[0]);
            middle = AlgorithmId.FromObject(sequence[1]);
            last = PairedWrapper.FromObject(sequence[2]);
        }
        public RangeTriple(PairedWrapper first, AlgorithmId middle, PairedWrapper last)
        {
            this.first = first ?? throw new System.ArgumentNullException(StringTable.GetString(1245999806));
            this.middle = middle ?? throw new System.ArgumentNullException(StringTable.GetString(1245999787));
            this.last = last ?? throw new System.ArgumentNullException(StringTable.GetString(1245999776));
        }
        /// <summary>
        /// Wraps the long in a new AlgorithmId and reuses the null-checking constructor.
        /// </summary>
        public RangeTriple(PairedWrapper first, long middle, PairedWrapper last) : this(first, new AlgorithmId(middle), last)
        {
        }
        /// <summary>
        /// Null gives null, an existing RangeTriple is returned as is, and anything else is
        /// converted to an Asn1Sequence and parsed.
        /// </summary>
        public static RangeTriple FromObject(object value)
        {
            if (value == null)
            {
                return null;
            }
            RangeTriple triple = value as RangeTriple;
            if (triple != null)
            {
                return triple;
            }
            return new RangeTriple(ZenbeMex.Asn1Sequence.GetInstance(value));
        }
        public static RangeTriple FromSourceWithFlag(ZenbeMex.Source2 source, bool flag)
        {
            return new RangeTriple(ZenbeMex.Asn1Sequence.GetInstance(source, flag));
        }
        /// <summary>
        /// Differs from FromSourceWithFlag only in obtaining the sequence through
        /// GetInstanceExplicit instead of GetInstance.
        /// </summary>
        public static RangeTriple FromSourceWithAlternate(ZenbeMex.Source2 source, bool flag)
        {
            return new RangeTriple(ZenbeMex.Asn1Sequence.GetInstanceExplicit(source, flag));
        }
        public PairedWrapper GetFirst()
        {
            return first;
        }
        public AlgorithmId GetMiddle()
        {
            return middle;
        }
        public PairedWrapper GetLast()
        {
            return last;
        }
        public override Asn1Object ToSequence()
        {
            return new DerSequence(new Asn1Encodable[] { first, middle, last });
        }
    }
}
