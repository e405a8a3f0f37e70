/// <summary>
/// Reads certificates from a stream, returning one per call to h and null when there are none left;
/// k collects them until that null. A first byte of 48 (0x30, the DER tag for a SEQUENCE) selects
/// binary parsing, and any other first byte selects the text parser. When a DER sequence is a
/// container whose first element equals aob.I, its certificate set is stored, and later calls on
/// the same stream return the set's entries one at a time.
/// </summary>
internal sealed class BDb
{
    /// <summary>
    /// The stored set and the index of its next entry carry over between calls. They are cleared
    /// whenever a different stream is passed in.
    /// </summary>
    private Aib certificateSet;
    private int certificateSetIndex;
    private System.IO.Stream currentStream;
    private static readonly oDb textParser = new oDb(iEb.i(-612687287));

    public BDb()
    {
    }

    private nDb ReadDerCertificate(qib reader)
    {
        yib sequence = (yib)reader.grnYihyGmaJAWH36qQROO2xQoTlzuy();
        // The structure is treated as a container only if it has at least two elements and the
        // first equals aob.I. Element 1 is then unwrapped to reach the set.
        if (sequence.yib1RIi() > 1 && sequence[0] is Ilb && sequence[0].Equals(aob.I))
        {
            this.certificateSet = hob.g(yib.c((Eib)sequence[1], true)).j();
            return NextCertificateFromSet();
        }
        return new ODb(Hob.d(sequence));
    }

    private nDb NextCertificateFromSet()
    {
        if (this.certificateSet != null)
        {
            while (this.certificateSetIndex < this.certificateSet.Aib1RIh())
            {
                object element = this.certificateSet[this.certificateSetIndex++];
                // Only tagged elements whose Dib1RIa() is 2 become certificates. All other entries
                // are skipped and the index still advances.
                if (element is Eib && ((Eib)element).Dib1RIa() == 2)
                {
                    return new ODb(Hob.d(yib.c((Eib)element, false)));
                }
            }
        }
        return null;
    }

    private nDb ReadTextCertificate(System.IO.Stream stream)
    {
        yib sequence = textParser.f(stream);

        if (sequence != null)
        {
            return new ODb(Hob.d(sequence));
        }

        return null;
    }

    public nDb i(byte[] data)
    {
        return h(new System.IO.MemoryStream(data, false));
    }

    public System.Collections.ICollection j(byte[] data)
    {
        return k(new System.IO.MemoryStream(data, false));
    }

    public nDb h(System.IO.Stream stream)
    {
        if (stream == null)
        {
            throw new System.ArgumentNullException(iEb.i(-612644147));
        }

        if (!stream.CanRead)
        {
            throw new System.ArgumentException(iEb.i(-612644154), iEb.i(-612644327));
        }

        if (this.currentStream == null)
        {
            this.currentStream = stream;
            this.certificateSet = null;
            this.certificateSetIndex = 0;
        }
        else if (this.currentStream != stream)
        {
            this.currentStream = stream;
            this.certificateSet = null;
            this.certificateSetIndex = 0;
        }

        try
        {
            if (this.certificateSet != null)
            {
                // Once the set is used up, the state is cleared and null is returned, so a k loop
                // stops there even if the stream holds more data.
                if (this.certificateSetIndex != this.certificateSet.Aib1RIh())
                {
                    return NextCertificateFromSet();
                }

                this.certificateSet = null;
                this.certificateSetIndex = 0;
                return null;
            }
            else
            {
                NCb pushbackStream = new NCb(stream);

                int firstByte = pushbackStream.ReadByte();
                if (firstByte < 0)
                {
                    return null;
                }

                // The byte is pushed back so that both parsers see the input from its first byte.
                pushbackStream.NCb1RIVdpCC11nxGmQ5o6GzSbEEqnORjMs(firstByte);

                if (firstByte != 48)
                {
                    return ReadTextCertificate(pushbackStream);
                }

                qib reader = new qib(pushbackStream);
                return ReadDerCertificate(reader);
            }
        }
        catch (System.Exception ex)
        {
            // Any failure while parsing becomes a tBb carrying the exception's text. The argument
            // checks sit outside the try and throw their own exceptions.
            throw new tBb(ex.ToString());
        }
    }

    public System.Collections.ICollection k(System.IO.Stream stream)
    {
        System.Collections.IList certificates = TCb.f();
        nDb certificate;

        while ((certificate = h(stream)) != null)
        {
            certificates.Add(certificate);
        }

        return certificates;
    }
}
