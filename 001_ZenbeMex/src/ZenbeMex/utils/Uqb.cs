/*
 * Wraps an output stream in a yqb layer, writes the mode byte first, then stacks a mode-specific
 * stream on top and returns an Frb built from this object and that stream. The constructor accepts
 * modes 0 to 3 and a level of -1 or 0 to 9; e and f start a session, with f also passing a byte
 * array to yqb. Only one session may be open: starting another while outputStream is set throws,
 * and Rqb1RIa ends the session by closing the layers and clearing both fields so a new one can
 * start.
 */
using System;
using System.IO;

namespace ZenbeMex.utils;
internal sealed class Uqb : Rqb
{
    private sealed class FinishingStream : iib
    {
        public FinishingStream(Stream stream) : base(stream)
        {
        }

        public override void Close()
        {
            this.imnFgwuRddhKgQHFUio9TTG();
        }
    }

    private sealed class FinishingLevelStream : Vqb
    {
        public FinishingLevelStream(Stream stream, int level, bool flag) : base(stream, level, flag)
        {
        }

        public override void Close()
        {
            this.Vqb1RIji08Htnqp4VmZZ7ENGnMFJzBsvtl();
            this.Vqb1RIvv9KEHj4iDY8EzgtwOWHGus8();
        }
    }

    private readonly Cqb mode;

    private readonly int level;

    private Stream outputStream;

    private yqb baseStream;

    /// <summary>
    /// Uses level -1, which the other constructor accepts alongside 0 to 9.
    /// </summary>
    public Uqb(Cqb a) : this(a, -1)
    {
    }

    public Uqb(Cqb a, int b)
    {
        switch (a)
        {
            default:
                throw new ArgumentException(iEb.i(-612727430), iEb.i(-612727458));
            case (Cqb)0:
            case (Cqb)1:
            case (Cqb)2:
            case (Cqb)3:
                {
                    // Example: level 5 passes, 10 throws with the value appended to the message,
                    // and -1 is allowed.
                    if (b != -1 && (b < 0 || b > 9))
                    {
                        throw new ArgumentException(iEb.i(-612727477) + b);
                    }

                    mode = a;
                    level = b;

                    break;
                }
        }
    }

    public Stream e(Stream a)
    {
        if (this.outputStream != null)
        {
            throw new InvalidOperationException(iEb.i(-612727635));
        }

        if (a == null)
        {
            throw new ArgumentNullException(iEb.i(-612727677));
        }

        this.baseStream = new yqb(a, (Hrb)8);
        this.CreateOutputStream();
        return new Frb(this, this.outputStream);
    }

    public Stream f(Stream a, byte[] b)
    {
        if (this.outputStream != null)
        {
            throw new InvalidOperationException(iEb.i(-612727635));
        }

        if (a == null)
        {
            throw new ArgumentNullException(iEb.i(-612727556));
        }

        if (b == null)
        {
            throw new ArgumentNullException(iEb.i(-612727575));
        }

        this.baseStream = new yqb(a, (Hrb)8, b);
        this.CreateOutputStream();
        return new Frb(this, this.outputStream);
    }

    private void CreateOutputStream()
    {
        // The mode byte goes to yqb before any layered stream exists, so it precedes all data
        // written through the returned stream.
        this.baseStream.WriteByte((byte)this.mode);

        switch (this.mode)
        {
            case (Cqb)0:
                // Mode 0 writes straight to yqb, which is why Rqb1RIa skips closing a separate
                // layer in that case.
                this.outputStream = this.baseStream;
                break;
            case (Cqb)1:
                this.outputStream = new Uqb.FinishingLevelStream(this.baseStream, this.level, true);
                break;
            case (Cqb)2:
                this.outputStream = new Uqb.FinishingLevelStream(this.baseStream, this.level, false);
                break;
            case (Cqb)3:
                this.outputStream = new Uqb.FinishingStream(this.baseStream);
                break;
            default:
                throw new InvalidOperationException();
        }
    }

    public void Rqb1RIa()
    {
        if (this.outputStream != null)
        {
            // The layered stream is closed and flushed before yqb's own finishing call and flush,
            // so its last bytes reach yqb first.
            if (this.outputStream != this.baseStream)
            {
                this.outputStream.Close();
                this.outputStream.Flush();
            }

            this.outputStream = null;
            this.baseStream.J3WkxGE3Tx9kKOAZ4WOAo();
            this.baseStream.Flush();
            this.baseStream = null;
        }
    }

}
