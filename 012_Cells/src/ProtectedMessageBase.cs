/// <summary>
/// Base for a message that holds a header seeded at construction, a random source, a key frame, two
/// channels, a key provider and caller state. Encrypt uses that key frame to pack its key material
/// into a payload. The constructor feeds a process-wide counter, a fresh timestamp and random bytes
/// into the header. Channels and the key provider are attached later through the internal setters.
/// Subclasses supply only IsServer.
/// </summary>
internal abstract class ProtectedMessageBase : BaseMessage {
    /// <summary>
    /// The counter starts from a timestamp, not zero. Interlocked.Increment gives each caller its
    /// own value, even across threads.
    /// </summary>
    private static long sequence = TimestampGenerator.NextTimestamp();
    private static long NextSequence() => System.Threading.Interlocked.Increment(ref sequence);
    private readonly HeaderBlock4 header;
    private readonly RandomSource3 random;
    private readonly Frame keys;
    private Channel outbound;
    private Channel inbound;
    private IKeyProvider transform;
    private object userState;
    internal ProtectedMessageBase(RandomSource3 a, Frame b) {
        BlockCipher e = StreamIO.azea(4);
        // The random buffer is as long as the cipher's Length(). The header absorbs it after the
        // counter value and the timestamp.
        byte[] g = new byte[e.Length()];
        a.NextBytes(g);
        header = new Hasher(e);
        header.ProcessLong(NextSequence());
        header.ProcessLong(TimestampGenerator.NextTimestamp());
        header.Transform(g);
        random = a;
        keys = b;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public virtual HeaderBlock4 Header() => header;

    [System.Runtime.CompilerServices.SpecialName]
    public virtual RandomSource3 Random() => random;

    [System.Runtime.CompilerServices.SpecialName]
    public virtual Frame Keys() => keys;

    [System.Runtime.CompilerServices.SpecialName]
    public virtual Channel Outbound() => outbound;

    [System.Runtime.CompilerServices.SpecialName]
    public virtual Channel Inbound() => inbound;

    [System.Runtime.CompilerServices.SpecialName]
    public abstract bool IsServer();
    [System.Runtime.CompilerServices.SpecialName]
    public virtual IKeyProvider Transform() => transform;

    [System.Runtime.CompilerServices.SpecialName]
    public virtual object UserState() => userState;

    [System.Runtime.CompilerServices.SpecialName]
    public virtual void SetUserState(object a) => userState = a;
    internal virtual void SetOutbound(Channel a) => outbound = a;
    internal virtual void SetInbound(Channel a) => inbound = a;
    internal virtual void SetTransform(IKeyProvider a) => transform = a;
    public virtual byte[] Encrypt(string a, byte[] b, int e) {
        // The optional payload b must pass StreamIO.azed on its length; a null b skips both this
        // check and the extra section.
        if (b != null && !StreamIO.azed(b.Length)) {
            throw new System.ArgumentException(StringPool.Lookup(-188382879), StringPool.Lookup(-188382894));
        }
        Frame t = Keys();
        // The key frame must report ReadValid before its blocks are read.
        if (!t.ReadValid())
        {
            throw new System.InvalidOperationException(StringPool.Lookup(-188382937));
        }
        byte[] v = t.GetFirstBlock();
        byte[] x = t.GetSecondBlock();
        // Layout is the first block, the second block, then, if b is given, a 2-byte length
        // written by azdz followed by b. Example: blocks of 16 and 32 bytes with a 5-byte b give
        // 16 + 32 + 2 + 5 = 55 bytes.
        int y = v.Length + x.Length;
        if (b != null) {
            y += 2 + b.Length;
        }
        byte[] r = new byte[y];
        int g = 0;
        System.Array.Copy((System.Array)v, 0, (System.Array)r, g, v.Length);
        g += v.Length;
        System.Array.Copy((System.Array)x, 0, (System.Array)r, g, x.Length);
        g += x.Length;
        if (b != null) {
            StreamIO.azdz(b.Length, r, g);
            g += 2;
            System.Array.Copy((System.Array)b, 0, (System.Array)r, g, b.Length);
            g += b.Length;
        }
        // g is the running write offset. It must end exactly at the precomputed total y, or an
        // exception is thrown.
        if (g != y) {
            throw new System.InvalidOperationException(StringPool.Lookup(-188382752));
        }
        // The assembled buffer r goes to StreamIO.azdz together with the frame's buffer, a and e,
        // and that call's result is returned.
        return StreamIO.azdz((BaseMessage)this, t.GetBuffer(), a, r, e);
    }
}
