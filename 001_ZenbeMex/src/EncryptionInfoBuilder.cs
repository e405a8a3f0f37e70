/*
 * Turns one source object into a ProtectedPayload, a label string plus bytes, optionally
 * encrypted. Build picks the path: with a password it calls CreateEncryptedPayload, otherwise
 * CreatePayload, and turns any IOException from either into an EncryptionException. CreatePayload
 * tests the source against a chain of types in fixed order and asks each for its bytes and label;
 * the Encode helpers handle item, certificate and image sources, choosing the label from the key's
 * algorithm. The encrypted path accepts fewer source types and adds two name-value headers to the
 * payload.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class EncryptionInfoBuilder : PayloadSource
{
    private readonly object _source;

    private readonly string _password;

    private readonly char[] _charPassword;

    private readonly RandomSource _random;

    public EncryptionInfoBuilder(object source) : this(source, null, null, null)
    {
    }

    /// <summary>
    /// Nothing is checked here; null arguments surface only when Build runs, and with a null
    /// password charPassword and random are ignored.
    /// </summary>
    public EncryptionInfoBuilder(object source, string password, char[] charPassword, RandomSource random)
    {
        this._source = source;
        this._password = password;
        this._charPassword = charPassword;
        this._random = random;
    }

    private static ProtectedPayload CreatePayload(object source)
    {
        if (source == null)
        {
            throw new global::System.ArgumentNullException(StringTable.cgza(1246133827));
        }
        byte[] alert;
        string text;
        // A KeyPair is unwrapped with bzzg() and handled again, so nested pairs recurse until
        // another type is reached.
        if (source is KeyPair)
        {
            return CreatePayload(((KeyPair)source).bzzg());
        }
        if (source is ProtectedPayload)
        {
            return (ProtectedPayload)source;
        }
        // Any PayloadSource, including another EncryptionInfoBuilder, supplies its own payload,
        // and the checks below never run for it.
        if (source is PayloadSource)
        {
            return ((PayloadSource)source).Build();
        }
        if (source is ByteSource3)
        {
            text = StringTable.cgza(1246133816);
            try
            {
                alert = ((ByteSource3)source).zma();
            }
            catch (SourceReadError ex)
            {
                throw new global::System.IO.IOException(StringTable.cgza(1246133806) + ex.ToString());
            }
        }
        else if (source is StreamSource2)
        {
            text = StringTable.cgza(1246133769);
            try
            {
                alert = ((StreamSource2)source).cigd();
            }
            catch (MathException ex2)
            {
                throw new global::System.IO.IOException(StringTable.cgza(1246133806) + ex2.ToString());
            }
        }
        else if (source is ItemResult item)
        {
            // crxt() chooses between the certificate-style encoding and the one that goes through
            // RecordLoader and image info.
            if (item.crxt())
            {
                alert = EncodeItem(item, out text);
            }
            else
            {
                alert = EncodeLoadedItem(item, out text);
            }
        }
        else if (source is CertificateSource)
        {
            alert = EncodeCertificateSource((CertificateSource)source, out text);
        }
        else if (source is ImageInfo2)
        {
            alert = EncodeImageInfo((ImageInfo2)source, out text);
        }
        else if (source is DocumentModel2)
        {
            text = StringTable.cgza(1246133754);
            alert = ((DocumentModel2)source).cvlf();
        }
        else if (source is SerializedDocument)
        {
            text = StringTable.cgza(1246133734);
            alert = ((SerializedDocument)source).GetDocumentBytesAlt();
        }
        else if (source is ContentSource)
        {
            text = StringTable.cgza(1246133698);
            alert = ((ContentSource)source).ewmy();
        }
        else if (source is EncodedSource)
        {
            text = StringTable.cgza(1247080473);
            alert = ((EncodedSource)source).ewmy();
        }
        else
        {
            // Any type not matched above, in this order, raises EncryptionException naming the
            // source's type.
            if (!(source is PlainSource))
            {
                throw new EncryptionException(StringTable.cgza(1246133672) + TypeNamer.bsgm(source));
            }
            text = StringTable.cgza(1247080473);
            alert = ((PlainSource)source).ewmy();
        }

        return new ProtectedPayload(text, alert);
    }

    private static ProtectedPayload CreateEncryptedPayload(object source, string password, char[] charPassword, RandomSource rnd)
    {
        if (source == null)
        {
            throw new global::System.ArgumentNullException(StringTable.cgza(1246133646));
        }

        if (password == null)
        {
            throw new global::System.ArgumentNullException(StringTable.cgza(1246133627));
        }

        if (charPassword == null)
        {
            throw new global::System.ArgumentNullException(StringTable.cgza(1246133616));
        }

        if (rnd == null)
        {
            throw new global::System.ArgumentNullException(StringTable.cgza(1246133613));
        }

        // Checked after the null checks, so a KeyPair passes through them once more on the
        // recursive call.
        if (source is KeyPair)
        {
            return CreateEncryptedPayload(((KeyPair)source).bzzg(), password, charPassword, rnd);
        }

        string text = null;
        byte[] elem = null;
        // Only an ItemResult whose crxt() is true is accepted; every other type, including those
        // CreatePayload handles, leaves text or elem null and reaches the exception below.
        if (source is ItemResult)
        {
            ItemResult item = (ItemResult)source;
            if (item.crxt())
            {
                elem = EncodeItem(item, out text);
            }
        }

        if (text == null || elem == null)
        {
            throw new EncryptionException(StringTable.cgza(1246133672) + TypeNamer.bsgm(source));
        }

        // The password string is uppercased with invariant culture and one specific value is
        // swapped for another table string; this text, not charPassword, goes into the header and
        // decides the random length, while charPassword goes only to the encryptor.
        string text2 = password.ToUpperInvariant();
        if (text2 == StringTable.cgza(1246071999))
        {
            text2 = StringTable.cgza(1246133594);
        }

        // Sixteen random bytes when bsgp matches the text against the table string, eight
        // otherwise; a non-matching text gives new byte[8], then filled by rnd.
        byte[] array = new byte[((!TypeNamer.bsgp(text2, StringTable.cgza(1246133583))) ? 8 : 16)];
        rnd.NextBytes(array);
        byte[] elem2 = SymmetricEncryptor.boad(true, elem, charPassword, text2, array);
        List<NameValuePair> list = new List<NameValuePair>(2);
        list.Add(new NameValuePair(StringTable.cgza(1246133572), StringTable.cgza(1246133556)));
        // The second header joins the text, a separator and the random bytes encoded by
        // FieldFactory.defa.
        list.Add(new NameValuePair(StringTable.cgza(1246133530), text2 + StringTable.cgza(1247030383) + FieldFactory.defa(array, true)));
        return new ProtectedPayload(text, list, elem2);
    }

    public ProtectedPayload Build()
    {
        try
        {
            if (_password != null)
            {
                return CreateEncryptedPayload(_source, _password, _charPassword, _random);
            }

            return CreatePayload(_source);
        }
        catch (global::System.IO.IOException source)
        {
            throw new EncryptionException(StringTable.cgza(1246133515), source);
        }
    }

    private static byte[] EncodeItem(ItemResult source, out string format)
    {
        return EncodeCertificateSource(RecordConverter.bjwz(source), out format);
    }

    private static byte[] EncodeCertificateSource(CertificateSource source, out string format)
    {
        PairedWrapper pair = source.ctia();
        AlgorithmIdentifier2 algorithm = pair.GetPrimary();
        // The primary algorithm identifier picks the label: two groups keep only ctie()'s
        // encoding, a third rebuilds a DER sequence, anything else encodes the whole source.
        if (algorithm.bqoy(CertificateAlgorithmIds.cbwz))
        {
            format = StringTable.cgza(1246133490);
            return source.ctie().ewmy();
        }

        if (algorithm.bqoy(AlgorithmIds.coii) || algorithm.bqoy(KeyAgreementAlgorithmIds.auzj))
        {
            format = StringTable.cgza(1246133476);
            return source.ctie().ewmy();
        }
        else
        {
            if (algorithm.bqoy(AlgorithmIds.cojs) || algorithm.bqoy(KeyWrapAlgorithmIds.dfnt))
            {
                format = StringTable.cgza(1246133455);
                KeyAgreementParameters parameters = KeyAgreementParameters.crvc(pair.GetSecondary());
                // x comes from ctie(), y is computed by eugn from x and a parameter, and the
                // sequence holds a fixed leading element, three parameters, y, then x, in that
                // order.
                BigNumber x = AlgorithmId.dbxi(source.ctie()).dbxk();
                BigNumber y = parameters.crve().eugn(x, parameters.crvc());
                DerSequence sequence = new DerSequence(new Asn1Encodable[] { AlgorithmId.dbxa, new AlgorithmId(parameters.crvc()), new AlgorithmId(parameters.crvd()), new AlgorithmId(parameters.crve()), new AlgorithmId(y), new AlgorithmId(x) });
                return sequence.ewmy();
            }
        }

        // Fallback for every algorithm not matched above.
        format = StringTable.cgza(1246133425);
        return source.ewmy();
    }

    private static byte[] EncodeLoadedItem(ItemResult source, out string format)
    {
        return EncodeImageInfo(RecordLoader.cqpz(source), out format);
    }

    private static byte[] EncodeImageInfo(ImageInfo2 source, out string format)
    {
        format = StringTable.cgza(1246133415);
        return source.ewmy();
    }
}
