/*
 * Represents an ASN.1 sequence of exactly six values, each held as an AlgorithmId: five are big
 * numbers and the fifth is an int. Instances come from parsing a sequence, either through
 * GetInstance or the tagged-object factories, or from the six values directly. ToPrimitive writes
 * the parts back as a DER sequence in the same order.
 */
using System;
using System.Windows;
namespace ZenbeMex
{
#pragma warning disable CS0612 // Type or member is obsolete
    internal sealed class SixPartSequence : Asn1Encodable
    {
        private readonly AlgorithmId firstPart;
        private readonly AlgorithmId secondPart;
        private readonly AlgorithmId thirdPart;
        private readonly AlgorithmId fourthPart;
        private readonly AlgorithmId fifthPart;
        private readonly AlgorithmId sixthPart;

        [Obsolete("Use 'GetInstance' instead")]
        public SixPartSequence(Asn1Sequence seq)
        {
            int count = seq.Count;

            // Any element count other than six throws ArgumentException, with the actual count
            // appended to the message.
            if (count != 6)
            {
                throw new ArgumentException(StringTable.cgza(1246002690) + count.ToString(), StringTable.cgza(1245994605));
            }

            // Each element is converted by AlgorithmId.dbxi in input order, so seq[4] becomes the
            // int-valued fifth part.
            this.firstPart = AlgorithmId.dbxi(seq[0]);
            this.secondPart = AlgorithmId.dbxi(seq[1]);
            this.thirdPart = AlgorithmId.dbxi(seq[2]);
            this.fourthPart = AlgorithmId.dbxi(seq[3]);
            this.fifthPart = AlgorithmId.dbxi(seq[4]);
            this.sixthPart = AlgorithmId.dbxi(seq[5]);
        }
        public SixPartSequence(BigNumber value1, BigNumber value2, BigNumber value3, BigNumber value4, int value5, BigNumber value6)
        {
#pragma warning restore CS0612 // Type or member is obsolete

            this.firstPart = new AlgorithmId(value1);
            this.secondPart = new AlgorithmId(value2);
            this.thirdPart = new AlgorithmId(value3);
            this.fourthPart = new AlgorithmId(value4);
            this.fifthPart = new AlgorithmId(value5);
            this.sixthPart = new AlgorithmId(value6);
        }

        public static SixPartSequence GetInstance(object o)
        {
            // A null argument gives null, an existing instance is returned as it is, and anything
            // else goes through Asn1Sequence.brye and is parsed, so a sequence of the wrong length
            // throws.
            if (o == null)
                return null;

            SixPartSequence info = o as SixPartSequence;
            if (info != null)
                return info;

            return new SixPartSequence(Asn1Sequence.brye(o));
        }

        public static SixPartSequence FromReader(Source2 seqTagged, bool isExplicit)
        {
            return new SixPartSequence(Asn1Sequence.brye(seqTagged, isExplicit));
        }

        /// <summary>
        /// Differs from FromReader only in using Asn1Sequence.bryf instead of brye on the tagged
        /// input.
        /// </summary>
        public static SixPartSequence FromReaderChecked(Source2 seqTagged, bool isExplicit)
        {
            return new SixPartSequence(Asn1Sequence.bryf(seqTagged, isExplicit));
        }

        public BigNumber GetFirst()
        {
            return this.firstPart.dbxj();
        }

        public BigNumber GetSecond()
        {
            return this.secondPart.dbxj();
        }

        public BigNumber GetThird()
        {
            return this.thirdPart.dbxj();
        }

        public BigNumber GetFourth()
        {
            return this.fourthPart.dbxj();
        }

        /// <summary>
        /// The fifth part is read as an int through dbxl, unlike the others, and can only be read
        /// inside this class.
        /// </summary>
        private int GetFifth()
        {
            return this.fifthPart.dbxl();
        }

        public BigNumber GetSixth()
        {
            return this.sixthPart.dbxj();
        }

        /// <summary>
        /// Produces the sequence of all six parts.
        /// </summary>
        public override Asn1Object ToPrimitive()
        {
            return new DerSequence(new Asn1Encodable[] { this.firstPart, this.secondPart, this.thirdPart, this.fourthPart, this.fifthPart, this.sixthPart });
        }
    }
}
