/*
 * Forwards reads, writes, flush, position and length to a transport protocol, and on a failed read
 * or write sends an alert through that protocol before letting the error out.
 */
using System;
using System.IO;

internal sealed class StreamWrapper2 : TransportBase, ITransport {
    private readonly TransportProtocol protocol;
    internal StreamWrapper2(TransportProtocol protocol) {
        this.protocol = protocol;
    }

    public int GetPosition() {
        return this.protocol.GetPosition();
    }

    public int GetLength() {
        return this.protocol.GetLength();
    }

    public int Read(byte[] bArr, int d, int i, int i2) {
        try {
            // A ProtocolException2 sends its own alert code and is rethrown; an IOException sends
            // 80 and is rethrown as is; any other exception sends 80 and is wrapped in a
            // ProtocolException2 with code 80.
            return this.protocol.Read(bArr, d, i, i2);
        } catch (ProtocolException2 e) {
            this.protocol.SendAlert(e.GetAlertCode());
            throw e;
        } catch (IOException e2) {
            this.protocol.SendAlert((byte) 80);
            throw e2;
        } catch (Exception e3) {
            this.protocol.SendAlert((byte) 80);
            throw new ProtocolException2((byte) 80, e3);
        }
    }

    public void Write(byte[] bArr, int d, int i) {
        // Failures are handled the same way as in Read.
        try {
            this.protocol.Write(bArr, d, i);
        } catch (ProtocolException2 e) {
            this.protocol.SendAlert(e.GetAlertCode());
            throw e;
        } catch (IOException e2) {
            this.protocol.SendAlert((byte) 80);
            throw e2;
        } catch (Exception e3) {
            this.protocol.SendAlert((byte) 80);
            throw new ProtocolException2((byte) 80, e3);
        }
    }

    public void Flush() {
        this.protocol.Flush();
    }
}
