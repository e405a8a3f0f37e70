/*
 * Derives a shared key and key-confirmation values for an authenticated elliptic-curve exchange in
 * which each side has a static and an ephemeral key pair. Initialize must run first, because it
 * stores the own key pair, identity and curve settings that every later call reads. Seal and Open
 * both hash each party's identity and static public point, combine both sides' keys into one
 * shared point in DeriveSharedPoint, and stretch that point with the two identity digests into key
 * bytes. Open also builds the tag and confirmation hashes. All hashing goes through the single
 * digest field, so each helper writes its input and finishes before the next starts, and calls on
 * one instance must not overlap.
 */
using System;

internal sealed class HandshakeProofBuilder
{
    /// <summary>
    /// Single streaming accumulator shared by every hash helper below; each helper writes its input
    /// and then finishes it, so the helpers run strictly one after another.
    /// </summary>
    private readonly BlockCipher digest;
    /// <summary>
    /// Own identity bytes; empty when Initialize receives parameters without an id.
    /// </summary>
    private byte[] userId;
    private Endpoint staticKey;
    private IPoint staticPublicPoint;
    private IPoint ephemeralPublicPoint;
    private CurveParameters2 curveParameters;
    /// <summary>
    /// Bit position used by Reduce, half the field size minus one; for a 256-bit field it is 127.
    /// </summary>
    private int reductionBits;
    private Endpoint ephemeralKey;
    /// <summary>
    /// Sets the order in which own and peer values enter the key stream and hashes, so both sides
    /// feed them in the same order and reach the same bytes.
    /// </summary>
    private bool isInitiator;

    public HandshakeProofBuilder(BlockCipher digest)
    {
        this.digest = digest;
    }

    public void Initialize(CipherParameters parameters)
    {
        EndpointPair pair;
        // Parameters may come wrapped with an identity or bare; the bare form gets an empty id,
        // which still adds its two-byte zero length to the user digest.
        if (parameters is IdentifiedParameters)
        {
            pair = (EndpointPair)((IdentifiedParameters)parameters).GetParameters();
            userId = ((IdentifiedParameters)parameters).GetId();
        }
        else
        {
            pair = (EndpointPair)parameters;
            userId = new byte[0];
        }

        isInitiator = pair.IsInverted();
        staticKey = pair.GetSource();
        ephemeralKey = pair.GetTarget();
        curveParameters = staticKey.GetParameters();
        staticPublicPoint = pair.GetSourceAccessor();
        ephemeralPublicPoint = pair.GetTargetAccessor();
        // Integer division, so a 255-bit field gives 126.
        reductionBits = curveParameters.GetCurve().GetFieldSize() / 2 - 1;
    }

    public byte[] Seal(int keyBits, CipherParameters peerParameters)
    {
        PeerPublicKeys peer;
        byte[] peerId;
        if (peerParameters is IdentifiedParameters)
        {
            peer = (PeerPublicKeys)((IdentifiedParameters)peerParameters).GetParameters();
            peerId = ((IdentifiedParameters)peerParameters).GetId();
        }
        else
        {
            peer = (PeerPublicKeys)peerParameters;
            peerId = new byte[0];
        }

        // Both digests are recomputed on every call from the ids, the curve constants and the
        // static public points.
        byte[] ownDigest = ComputeUserDigest(digest, userId, staticPublicPoint);
        byte[] peerDigest = ComputeUserDigest(digest, peerId, peer.GetStaticKey().GetPoint());
        IPoint sharedPoint = DeriveSharedPoint(peer);

        byte[] key;
        // The initiator's digest always goes first, whichever side runs this, so both sides hash
        // the same byte order.
        if (isInitiator)
        {
            key = ExpandKeyStream(sharedPoint, ownDigest, peerDigest, keyBits);
        }
        else
        {
            key = ExpandKeyStream(sharedPoint, peerDigest, ownDigest, keyBits);
        }

        return key;
    }

    public byte[][] Open(int keyBits, byte[] confirmationTag, CipherParameters peerParameters)
    {
        PeerPublicKeys peer;
        byte[] peerId;
        if (peerParameters is IdentifiedParameters)
        {
            peer = (PeerPublicKeys)((IdentifiedParameters)peerParameters).GetParameters();
            peerId = ((IdentifiedParameters)peerParameters).GetId();
        }
        else
        {
            peer = (PeerPublicKeys)peerParameters;
            peerId = new byte[0];
        }

        // Only the initiator checks a tag received from the peer, so it must be given one; the
        // responder passes none and produces the tag instead.
        if (isInitiator && confirmationTag == null)
        {
            throw new ArgumentException(StringPool.Lookup(-188387408));
        }

        byte[] ownDigest = ComputeUserDigest(digest, userId, staticPublicPoint);
        byte[] peerDigest = ComputeUserDigest(digest, peerId, peer.GetStaticKey().GetPoint());
        IPoint sharedPoint = DeriveSharedPoint(peer);

        if (isInitiator)
        {
            byte[] key = ExpandKeyStream(sharedPoint, ownDigest, peerDigest, keyBits);
            // The inner hash lists the initiator's digest and ephemeral point first, matching the
            // responder's call below.
            byte[] inner = ComputeInnerHash(digest, sharedPoint, ownDigest, peerDigest, ephemeralPublicPoint, peer.GetEphemeralKey().GetPoint());

            // The expected tag uses prefix byte 2; a mismatch throws before any key is returned.
            if (!ByteUtil.AreEqual(ComputeTag(digest, sharedPoint, inner), confirmationTag))
            {
                throw new InvalidOperationException(StringPool.Lookup(-188387741));
            }

            // Initiator result: the key and the confirmation value (prefix byte 3) that the
            // responder can compare with its own.
            return new byte[][] { key, ComputeConfirmation(digest, sharedPoint, inner) };
        }

        byte[] responderKey = ExpandKeyStream(sharedPoint, peerDigest, ownDigest, keyBits);
        byte[] responderInner = ComputeInnerHash(digest, sharedPoint, peerDigest, ownDigest, peer.GetEphemeralKey().GetPoint(), ephemeralPublicPoint);

        // Responder result: the key, the tag to send to the initiator, and the confirmation it
        // expects back.
        return new byte[][] { responderKey, ComputeTag(digest, sharedPoint, responderInner), ComputeConfirmation(digest, sharedPoint, responderInner) };
    }

    /// <summary>
    /// Computes t·(peer static point + r·peer ephemeral point), where r is the reduced x of the
    /// peer ephemeral point and t = cofactor·(own static private + own reduced ephemeral x·own
    /// ephemeral private) mod order.
    /// </summary>
    protected IPoint DeriveSharedPoint(PeerPublicKeys peer)
    {
        CurveParameters2 parameters = staticKey.GetParameters();
        // Peer points are imported onto the own curve before the arithmetic, so both
        // multiplications use one curve instance.
        IPoint peerStatic = PointMath.ImportPoint(parameters.GetCurve(), peer.GetStaticKey().GetPoint());
        IPoint peerEphemeral = PointMath.ImportPoint(parameters.GetCurve(), peer.GetEphemeralKey().GetPoint());

        BigNumber2 ownReduced = Reduce(ephemeralPublicPoint.GetX().ToBigNumber());
        BigNumber2 peerReduced = Reduce(peerEphemeral.GetX().ToBigNumber());

        BigNumber2 combined = staticKey.GetPrivateValue().Add(ownReduced.Multiply(ephemeralKey.GetPrivateValue()));
        BigNumber2 firstFactor = curveParameters.GetCofactor().Multiply(combined).Mod(curveParameters.GetOrder());
        // Both scalars are reduced modulo the order before the combined double multiplication.
        BigNumber2 secondFactor = firstFactor.Multiply(peerReduced).Mod(curveParameters.GetOrder());

        // Normalized before its coordinates are encoded by ExpandKeyStream and the hash helpers.
        return PointMath.SumOfTwoMultiplies(peerStatic, firstFactor, peerEphemeral, secondFactor).Normalize();
    }

    /// <summary>
    /// Produces keyBits rounded up to whole bytes by hashing point x, point y, first, second and a
    /// 4-byte big-endian counter, appending each digest until enough bytes exist. Example: keyBits
    /// 200 with a 32-byte digest needs 25 bytes, so one round runs and its last 7 bytes are
    /// dropped. keyBits 0 gives an empty array and no rounds.
    /// </summary>
    protected byte[] ExpandKeyStream(IPoint point, byte[] first, byte[] second, int keyBits)
    {
        int digestSize = digest.Length();
        // At least 4 bytes so the counter fits even when the digest is shorter; the same buffer
        // then receives each digest output.
        byte[] buffer = new byte[Math.Max(4, digestSize)];
        byte[] result = new byte[(keyBits + 7) / 8];
        int offset = 0;

        IChainable chainable = digest as IChainable;
        IChainable saved = null;

        // A chainable digest absorbs the fixed prefix once. GetNext captures that state and
        // SetNext restores it at the start of each round, so the prefix is not hashed again.
        if (chainable != null)
        {
            WriteFieldElement(digest, point.GetX());
            WriteFieldElement(digest, point.GetY());
            digest.WriteBytes(first, 0, first.Length);
            digest.WriteBytes(second, 0, second.Length);
            saved = chainable.GetNext();
        }

        uint counter = 0u;
        while (offset < result.Length)
        {
            if (chainable != null)
            {
                chainable.SetNext(saved);
            }
            else
            {
                WriteFieldElement(digest, point.GetX());
                WriteFieldElement(digest, point.GetY());
                digest.WriteBytes(first, 0, first.Length);
                digest.WriteBytes(second, 0, second.Length);
            }

            // Pre-increment makes the first counter value 1.
            ArrayUtil.WriteUInt32BigEndian(++counter, buffer, 0);
            digest.WriteBytes(buffer, 0, 4);
            digest.CopyTo(buffer, 0);

            // The last round copies only the bytes still missing.
            int count = Math.Min(digestSize, result.Length - offset);
            Array.Copy(buffer, 0, result, offset, count);
            offset += count;
        }

        return result;
    }

    /// <summary>
    /// Keeps the low reductionBits bits of value and sets bit reductionBits, giving a value in
    /// [2^w, 2^(w+1)). Example with w = 127: any x becomes (x mod 2^127) + 2^127.
    /// </summary>
    private BigNumber2 Reduce(BigNumber2 value)
    {
        return value.And(BigNumber2.One.ShiftLeft(reductionBits).Subtract(BigNumber2.One)).SetBit(reductionBits);
    }

    /// <summary>
    /// Tag is the hash of byte 2, shared point y and the inner hash; ComputeConfirmation has the
    /// same layout with byte 3, so the two hashes get different input.
    /// </summary>
    private byte[] ComputeTag(BlockCipher target, IPoint point, byte[] inner)
    {
        target.WriteByte((byte)2);
        WriteFieldElement(target, point.GetY());
        target.WriteBytes(inner, 0, inner.Length);
        return Decryptor.Finish(target);
    }

    /// <summary>
    /// Hashes shared x, both identity digests and both ephemeral points in the order given; callers
    /// pass the initiator's values first.
    /// </summary>
    private byte[] ComputeInnerHash(BlockCipher target, IPoint point, byte[] first, byte[] second, IPoint firstEphemeral, IPoint secondEphemeral)
    {
        WriteFieldElement(target, point.GetX());
        target.WriteBytes(first, 0, first.Length);
        target.WriteBytes(second, 0, second.Length);
        WriteFieldElement(target, firstEphemeral.GetX());
        WriteFieldElement(target, firstEphemeral.GetY());
        WriteFieldElement(target, secondEphemeral.GetX());
        WriteFieldElement(target, secondEphemeral.GetY());
        return Decryptor.Finish(target);
    }

    private byte[] ComputeConfirmation(BlockCipher target, IPoint point, byte[] inner)
    {
        target.WriteByte((byte)3);
        WriteFieldElement(target, point.GetY());
        target.WriteBytes(inner, 0, inner.Length);
        return Decryptor.Finish(target);
    }

    /// <summary>
    /// Identity digest over the bit-length-prefixed id, curve coefficients a and b, generator
    /// coordinates and the party's static public point.
    /// </summary>
    private byte[] ComputeUserDigest(BlockCipher target, byte[] id, IPoint publicPoint)
    {
        WriteLengthPrefixed(target, id);
        WriteFieldElement(target, curveParameters.GetCurve().GetA());
        WriteFieldElement(target, curveParameters.GetCurve().GetB());
        WriteFieldElement(target, curveParameters.GetGenerator().GetX());
        WriteFieldElement(target, curveParameters.GetGenerator().GetY());
        WriteFieldElement(target, publicPoint.GetX());
        WriteFieldElement(target, publicPoint.GetY());
        return Decryptor.Finish(target);
    }

    private void WriteLengthPrefixed(BlockCipher target, byte[] data)
    {
        // Length is written in bits as two big-endian bytes, so a 16-byte id gives 128, written
        // 0x00 0x80. Only the low 16 bits are kept, so lengths of 8192 bytes or more wrap.
        uint bits = (uint)(data.Length * 8);
        target.WriteByte((byte)(bits >> 8));
        target.WriteByte((byte)bits);
        target.WriteBytes(data, 0, data.Length);
    }

    private void WriteFieldElement(BlockCipher target, FieldElement2 element)
    {
        // Writes the element's encoding from GetEncoded with no length prefix.
        byte[] encoded = element.GetEncoded();
        target.WriteBytes(encoded, 0, encoded.Length);
    }
}
