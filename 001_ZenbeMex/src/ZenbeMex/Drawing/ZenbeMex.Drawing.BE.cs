/*
 * Groups several immutable types that check their inputs in their constructors and expose their
 * fields through short accessor methods. JFl and JFp hold numeric transform data and compare by
 * value, so two instances built from equal inputs are Equal and hash the same way. JFm and JFr
 * read an NCX sequence in order with a running index, take optional tagged elements through
 * pCX.a3, and reject any sequence that has elements left over. Their hC9iFd rebuilds the elements
 * in the same order into an oC9 vector wrapped in a kCX. JFt is a read-only ICollection base, and
 * JFo is a plain exception type.
 */
using System;
using System.Numerics;
using System.Linq;
using System.Collections.Generic;

namespace ZenbeMex.Drawing
{
    /// <summary>
    /// Immutable jFl.Lut16 value made of a 3x3 matrix, input curves, a jFv table and output curves.
    /// The constructor requires the curve counts to match the table's dimensions.
    /// </summary>
    internal sealed class JFl : wFl, IEquatable<JFl>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly System.Numerics.Matrix4x4 matrix;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly sFv[] inputCurves;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly jFv lut;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly sFv[] outputCurves;
        /// <summary>
        /// Shared default for the constructors that take no matrix. It is safe to share because
        /// CreateMatrix copies its values into a Matrix4x4 and the array itself is never kept.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private static readonly float[,] IdentityMatrix = new float[3, 3]
        {
            { 1, 0, 0 },
            { 0, 1, 0 },
            { 0, 0, 1 }
        };
        public JFl(sFv[] inputCurves, jFv lut, sFv[] outputCurves)
            : this(IdentityMatrix, inputCurves, lut, outputCurves, TFl.Unknown) { }
        public JFl(sFv[] inputCurves, jFv lut, sFv[] outputCurves, TFl kind)
            : this(IdentityMatrix, inputCurves, lut, outputCurves, kind) { }
        public JFl(float[,] matrix, sFv[] inputCurves, jFv lut, sFv[] outputCurves)
            : this(matrix, inputCurves, lut, outputCurves, TFl.Unknown) { }
        /// <summary>
        /// Order matters here: the matrix is checked before CreateMatrix indexes it. The curve
        /// arrays and the table are null-checked before B() and b() read the array lengths for the
        /// count checks.
        /// </summary>
        public JFl(float[,] matrix, sFv[] inputCurves, jFv lut, sFv[] outputCurves, TFl kind)
            : base(jFl.Lut16, kind)
        {
            yFl.d<float[,]>(matrix, YFP.O(-745953940));
            // Anything other than exactly 3 by 3 is rejected. A 4x4 array would fail here instead
            // of being partly read.
            yFl.g(matrix.GetLength(0) == 3 && matrix.GetLength(1) == 3, YFP.O(-745953940), YFP.O(-744943087));
            this.matrix = CreateMatrix(matrix);
            this.inputCurves = inputCurves ?? throw new ArgumentNullException(YFP.O(-744942623));
            this.lut = lut ?? throw new ArgumentNullException(YFP.O(-744942636));
            this.outputCurves = outputCurves ?? throw new ArgumentNullException(YFP.O(-744942625));
            // Input curve count must equal lut.m(), and output curve count must equal lut.O(). For
            // example, 3 input curves need lut.m() == 3.
            yFl.g(B() == lut.m(), YFP.O(-744942654), YFP.O(-744942669));
            yFl.g(b() == lut.O(), YFP.O(-744942654), YFP.O(-744942710));
        }
        public int B() => O().Length;
        public int b() => u().Length;
        public System.Numerics.Matrix4x4 m() => matrix;
        public sFv[] O() => inputCurves;
        public jFv g() => lut;
        public sFv[] u() => outputCurves;

        /// <summary>
        /// Only another JFl can be equal. Any other wFl subtype gives false, not a call to the base
        /// comparison.
        /// </summary>
        public override bool Equals(wFl other) => (other as JFl) is JFl tag ? Equals(tag) : false;
        public bool Equals(JFl other) =>
            other != null && (ReferenceEquals(this, other) || base.Equals(other) && m().Equals(other.m()) && O().SequenceEqual(other.O()) && g().Equals(other.g()) && u().SequenceEqual(other.u()));
        public override bool Equals(object obj) => (obj as JFl) is JFl tag ? Equals(tag) : false;
        public override int GetHashCode() => rFs.T(c(), m(), O(), g(), u());

        /// <summary>
        /// Copies values[r, c] into row r+1 and column c+1 of the Matrix4x4 and pads the rest as
        /// identity. For example, values[0, 2] becomes M13, the fourth row and column stay 0, and
        /// M44 is 1.
        /// </summary>
        private System.Numerics.Matrix4x4 CreateMatrix(float[,] values) =>
            new System.Numerics.Matrix4x4(
                values[0, 0], values[0, 1], values[0, 2], 0,
                values[1, 0], values[1, 1], values[1, 2], 0,
                values[2, 0], values[2, 1], values[2, 2], 0, 0, 0, 0, 1);
    }

    /// <summary>
    /// Sequence-backed structure with up to ten elements. Its version decides which of the three
    /// trailing optional elements may be present.
    /// </summary>
    internal sealed class JFm : WC9
    {
        private readonly QC1 version;
        private readonly QC1 serialNumber;
        private readonly pFr signature;
        private readonly YFg issuer;
        private readonly BFg validity;
        private readonly YFg subject;
        private readonly DFm subjectPublicKeyInfo;
        private readonly LCX issuerUniqueId;
        private readonly LCX subjectUniqueId;
        private readonly eFg extensions;
        private readonly NCX encoded;

        /// <summary>
        /// Parses the elements in a fixed order, advancing index past each one. Six elements are
        /// required, and the optional version plus up to three tagged extras allow at most ten,
        /// which gives the 6..10 bounds.
        /// </summary>
        private JFm(NCX sequence)
        {
            int count = sequence.Count;
            int index = 0;
            if (count < 6 || count > 10)
            {
                throw new ArgumentException(YFP.O(-746321902) + count, YFP.O(-744767794));
            }
            // The version is an explicit tag 0 element. When it is absent or resolves to null,
            // QC1.d is used, so version is never null afterwards.
            this.version = pCX.a3<bool, QC1>(sequence, ref index, 0, true, QC1.e) ?? QC1.d;
            bool isVersion1 = false;
            bool isVersion2 = false;
            // version.T(0) allows no optional tail, T(1) allows tags 1 and 2, and T(2) also allows
            // tag 3. Any other version value throws.
            if (this.version.T(0))
            {
                isVersion1 = true;
            }
            else if (this.version.T(1))
            {
                isVersion2 = true;
            }
            else if (!this.version.T(2))
            {
                throw new ArgumentException(YFP.O(-744767823));
            }
            this.serialNumber = QC1.u(sequence[index++]);
            this.signature = pFr.c(sequence[index++]);
            this.issuer = YFg.u3(sequence[index++]);
            this.validity = BFg.c(sequence[index++]);
            this.subject = YFg.u3(sequence[index++]);
            this.subjectPublicKeyInfo = DFm.c(sequence[index++]);
            if (!isVersion1)
            {
                // Tags 1 and 2 are read with isExplicit false, and tag 3 is read with isExplicit
                // true.
                this.issuerUniqueId = pCX.a3<bool, LCX>(sequence, ref index, 1, false, LCX.m);
                this.subjectUniqueId = pCX.a3<bool, LCX>(sequence, ref index, 2, false, LCX.m);
                if (!isVersion2)
                {
                    this.extensions = pCX.a3<bool, eFg>(sequence, ref index, 3, true, eFg.q);
                }
            }
            // Elements that were not consumed, for example a tag 3 element under a version that
            // stops at tag 2, leave index short of count and throw.
            if (index != count)
            {
                throw new ArgumentException(YFP.O(-746321409), YFP.O(-744767843));
            }
            // The parsed sequence is kept so that hC9iFd can return it unchanged instead of
            // re-encoding.
            encoded = sequence;
        }
        /// <summary>
        /// Builds from parts without the version gating that the parsing constructor applies.
        /// encoded stays null, so hC9iFd always rebuilds from the fields.
        /// </summary>
        public JFm(QC1 version, QC1 serialNumber, pFr signature, YFg issuer, BFg validity, YFg subject, DFm subjectPublicKeyInfo, LCX issuerUniqueId, LCX subjectUniqueId, eFg extensions)
        {
            this.version = version ?? QC1.d;
            this.serialNumber = serialNumber ?? throw new ArgumentNullException(YFP.O(-744767872));
            this.signature = signature ?? throw new ArgumentNullException(YFP.O(-744767861));
            this.issuer = issuer ?? throw new ArgumentNullException(YFP.O(-744767874));
            this.validity = validity ?? throw new ArgumentNullException(YFP.O(-744767903));
            this.subject = subject ?? throw new ArgumentNullException(YFP.O(-744767916));
            this.subjectPublicKeyInfo = subjectPublicKeyInfo ?? throw new ArgumentNullException(YFP.O(-744767905));
            this.issuerUniqueId = issuerUniqueId;
            this.subjectUniqueId = subjectUniqueId;
            this.extensions = extensions;
            encoded = null;
        }
        /// <summary>
        /// A null input gives null, and an existing JFm is returned as it is. Anything else goes
        /// through NCX.v and the parsing constructor.
        /// </summary>
        public static JFm e(object obj) => obj == null ? null : obj as JFm ?? new JFm(NCX.v(obj));
        public static JFm N(UCX taggedObject, bool isExplicit) => new JFm(NCX.c(taggedObject, isExplicit));
        public static JFm Y(UCX taggedObject, bool isExplicit) => new JFm(NCX.t(taggedObject, isExplicit));
        /// <summary>
        /// Returns version.U() plus one, so a stored version of 0 reports 1.
        /// </summary>
        public int M() => version.U() + 1;

        public QC1 T() => version;
        public QC1 K() => serialNumber;
        public pFr I() => signature;
        public YFg V() => issuer;
        public BFg X() => validity;
        public GFm F() => X().B();
        public GFm j() => X().b();
        public YFg U() => subject;
        public DFm p() => subjectPublicKeyInfo;
        public LCX y() => issuerUniqueId;
        public LCX s() => subjectUniqueId;
        public eFg A() => extensions;

        /// <summary>
        /// Returns the kept parsed sequence when the EFD.B setting is null or passes the EFD.v
        /// check. Otherwise it rebuilds the sequence from the fields.
        /// </summary>
        public override GC9 hC9iFd()
        {
            if (encoded != null)
            {
                string setting = EFD.B(YFP.O(-744767934));
                if (setting == null || EFD.v(YFP.O(-745846010), setting))
                {
                    return encoded;
                }
            }
            oC9 vector = new oC9(10);
            // When version.T(0) holds, the version is left out, mirroring the parser's fallback to
            // QC1.d.
            if (!version.T(0))
            {
                vector.B(new oCX(true, 0, version));
            }
            // The six required elements are added in the same order the parser reads them.
            vector.u(new WC9[] { serialNumber, signature, issuer, validity, subject, subjectPublicKeyInfo });
            vector.M(false, 1, issuerUniqueId);
            vector.M(false, 2, subjectUniqueId);
            vector.M(true, 3, extensions);
            return new kCX(vector);
        }
    }

    [Serializable]
    internal sealed class JFo : Exception
    {
        public JFo() { }
        public JFo(string message) : base(message) { }
        public JFo(string message, Exception innerException) : base(message, innerException) { }
        protected JFo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
    }

    /// <summary>
    /// Curve parameters whose type code is set by the number of arguments given: gamma only gives
    /// 0, plus a and b gives 1, plus c gives 2, plus d gives 3, and plus e and f gives 4. Unused
    /// coefficients stay 0.
    /// </summary>
    internal sealed class JFp : IEquatable<JFp>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly eFl functionType;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly float gamma;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly float coefficientA;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly float coefficientB;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly float coefficientC;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly float coefficientD;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly float coefficientE;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly float coefficientF;
        private JFp(eFl functionType, float gamma, float coefficientA, float coefficientB, float coefficientC, float coefficientD, float coefficientE, float coefficientF)
        {
            this.functionType = functionType;
            this.gamma = gamma;
            this.coefficientA = coefficientA;
            this.coefficientB = coefficientB;
            this.coefficientC = coefficientC;
            this.coefficientD = coefficientD;
            this.coefficientE = coefficientE;
            this.coefficientF = coefficientF;
        }
        public JFp(float gamma) : this((eFl)0, gamma, 0, 0, 0, 0, 0, 0) { }
        public JFp(float gamma, float a, float b) : this((eFl)1, gamma, a, b, 0, 0, 0, 0) { }
        public JFp(float gamma, float a, float b, float c) : this((eFl)2, gamma, a, b, c, 0, 0, 0) { }
        public JFp(float gamma, float a, float b, float c, float d) : this((eFl)3, gamma, a, b, c, d, 0, 0) { }
        public JFp(float gamma, float a, float b, float c, float d, float e, float f) : this((eFl)4, gamma, a, b, c, d, e, f) { }

        public eFl O() => functionType;
        public float u() => gamma;
        public float g() => coefficientA;
        public float e() => coefficientB;
        public float N() => coefficientC;
        public float Y() => coefficientD;
        public float M() => coefficientE;
        public float T() => coefficientF;

        /// <summary>
        /// Compares with float.Equals rather than ==, so two NaN values count as equal and the
        /// result stays consistent with GetHashCode.
        /// </summary>
        public bool Equals(JFp other) =>
            other != null && (ReferenceEquals(this, other) || O() == other.O() && u().Equals(other.u()) && g().Equals(other.g()) && e().Equals(other.e()) &&
                          N().Equals(other.N()) && Y().Equals(other.Y()) && M().Equals(other.M()) && T().Equals(other.T()));
        public override bool Equals(object obj) => (obj as JFp) is JFp curve ? Equals(curve) : false;
        public override int GetHashCode() => rFs.V(O(), u().GetHashCode(), g().GetHashCode(), e().GetHashCode(), N().GetHashCode(), Y().GetHashCode(), M().GetHashCode(), T().GetHashCode());
    }

    /// <summary>
    /// Sequence-backed structure of two to four elements: a version, a private key octet value, and
    /// optional explicit tag 0 parameters and tag 1 public key.
    /// </summary>
    internal sealed class JFr : WC9
    {
        private readonly QC1 version;
        private readonly OCX privateKey;
        private readonly WC9 parameters;
        private readonly LCX publicKey;
        private JFr(NCX sequence)
        {
            int count = sequence.Count;
            int index = 0;
            if (count < 2 || count > 4)
            {
                throw new ArgumentException(YFP.O(-746321902) + count, YFP.O(-746300019));
            }
            this.version = QC1.u(sequence[index++]);
            this.privateKey = OCX.c(sequence[index++]);
            // Parameters of any type are accepted: the tagged object's X() is taken without
            // further conversion.
            this.parameters = pCX.a3<bool, WC9>(sequence, ref index, 0, true, (taggedObject, isExplicit) => taggedObject.X());
            this.publicKey = pCX.a3<bool, LCX>(sequence, ref index, 1, true, LCX.m);
            // Any trailing element beyond the two optional tags makes index differ from count and
            // throws.
            if (index != count)
            {
                throw new ArgumentException(YFP.O(-746321409), YFP.O(-746300048));
            }
        }
        public JFr(int orderBitLength, TFq key) : this(orderBitLength, key, null) { }
        public JFr(int orderBitLength, TFq key, WC9 parameters) : this(orderBitLength, key, null, parameters) { }
        /// <summary>
        /// Rejects an orderBitLength below key.Y3(). The key bytes are sized to (orderBitLength +
        /// 7) / 8, for example 256 gives 32 bytes and 521 gives 66 bytes. The version is always
        /// QC1.v.
        /// </summary>
        public JFr(int orderBitLength, TFq key, LCX publicKey, WC9 parameters)
        {
            key = key ?? throw new ArgumentNullException(YFP.O(-746300037));
            if (orderBitLength < key.Y3())
            {
                throw new ArgumentException(YFP.O(-746300050), YFP.O(-746300083));
            }
            byte[] keyBytes = kFt.t((orderBitLength + 7) / 8, key);
            this.version = QC1.v;
            this.privateKey = new HCX(keyBytes);
            this.parameters = parameters;
            this.publicKey = publicKey;
        }
        public static JFr n(object obj) => obj == null ? null : obj as JFr ?? new JFr(NCX.v(obj));
        public static JFr B(UCX taggedObject, bool isExplicit) => new JFr(NCX.c(taggedObject, isExplicit));
        public static JFr b(UCX taggedObject, bool isExplicit) => new JFr(NCX.t(taggedObject, isExplicit));
        public QC1 m() => version;
        public OCX O() => privateKey;
        public WC9 u() => parameters;
        public LCX g() => publicKey;

        /// <summary>
        /// Converts the stored private key octets back into a TFq through kFt.m.
        /// </summary>
        public TFq JFriFN() => kFt.m(privateKey.OCXiFm());
        public LCX JFriFe() => publicKey;
        /// <summary>
        /// Gives null when no parameters were set or parsed.
        /// </summary>
        public GC9 JFriFY() => parameters?.hC9iFd();

        /// <summary>
        /// Always rebuilds the sequence, because no parsed sequence is kept. The order is version,
        /// private key, tag 0, then tag 1, matching the parser.
        /// </summary>
        public override GC9 hC9iFd()
        {
            oC9 vector = new oC9(4);
            vector.m(version, privateKey);
            vector.M(true, 0, parameters);
            vector.M(true, 1, publicKey);
            return new kCX(vector);
        }
    }

    /// <summary>
    /// Read-only collection base: subclasses provide lookup, count, copy and enumeration, and every
    /// mutator throws NotSupportedException.
    /// </summary>
    internal abstract class JFt<TItem> : ICollection<TItem>, IEnumerable<TItem>, System.Collections.IEnumerable
    {
        public abstract bool Contains(TItem item);
        public abstract int Count { get; }
        public abstract void CopyTo(TItem[] array, int arrayIndex);
        public abstract IEnumerator<TItem> GetEnumerator();
        /// <summary>
        /// The non-generic enumerator forwards to the generic one, so both enumerate the same
        /// items.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
        public bool IsReadOnly => true;
        public void Add(TItem item) => throw new System.NotSupportedException();
        public void Clear() => throw new System.NotSupportedException();
        public bool Remove(TItem item) => throw new System.NotSupportedException();
    }
}
