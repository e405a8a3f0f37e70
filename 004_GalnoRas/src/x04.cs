/*
 * Holds several independent helpers that share no state. HslColor converts between RGB and hue,
 * saturation and lightness, with a floating-point path on the 0..1 range and an integer path on a
 * 0..240 scale. CmsParser reads DER bytes into a Cms model through a fixed chain: digest
 * algorithms, then encapsulated content, then certificates, then signers, and finally a joined
 * subject string built from the parsed signer attributes. The remaining types cover a tagged ASN.1
 * choice, a constructor-call expression node, PDF export of slides, split-point arithmetic for
 * page or line splitting, a colour-stop container with a flag that can be set once, and a visitor
 * hook.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GalnoRas.Conversion.FileTypes;
using GalnoRas.Merger.Domain.Options;
using GalnoRas.Merger.Exceptions;
using GalnoRas.Metadata.Standards.Pkcs;

/// <summary>
/// Stores hue, saturation and lightness as doubles on 0..1. Both RGB conversions come in two forms:
/// double maths (the ArgbColor3 constructor and HslToRgb) and integer maths on a 0..240 scale
/// (FromRgb and ToRgbScaled).
/// </summary>
internal sealed class HslColor
{
    /// <summary>
    /// Routes each component through its setter, so every value passes FloatComparer.aswe with
    /// bounds 0 and 1.
    /// </summary>
    public HslColor(double hue , double saturation , double lightness)
    {
        this.SetHue(hue);
        this.SetSaturation(saturation);
        SetLightness(lightness);
    }
    

    /// <summary>
    /// Assigns the fields directly and skips the setters. Worked example: pure green (0,255,0)
    /// gives max 1 and min 0, so lightness is 0.5 and saturation is delta/(max+min) = 1. The green
    /// branch gives hue 2, and dividing by 6 leaves 1/3.
    /// </summary>
    public HslColor(ArgbColor3 color)
    {
        double red = color.Red2() / 255d;
        double green = color.Green2() / 255d;
        double blue = color.Blue2() / 255d;
        double max = Math.Max(Math.Max(red, green), blue);
        double min = Math.Min(Math.Min(red, green), blue);
        // The midpoint is lightness. Hue and saturation get it only as a placeholder, and every
        // branch below overwrites them.
        double average = ((max + min) / 2d);
        lightness = average;
        hue = average;
        saturation = average;
        // A gray pixel has no chroma, so hue and saturation are forced to zero. The division by 6
        // at the end then leaves hue at zero.
        if(max == min)
        {
            hue = 0d;
            saturation = 0d;
        }
        else
        {
            double delta = max - min;
            // The divisor depends on which half of the lightness range the colour is in. Exactly
            // 0.5 uses max+min.
            saturation = lightness > 0.5 ? delta / (2d - max - min) : delta / (max + min);
            if(red == max)
            {
                // Adds 6 when green < blue so the red sector never yields a negative hue before
                // the division by 6.
                hue = (green - blue) / delta + (green < blue ? 6 : 0);
            }
            else if(green == max)
            {
                hue = (blue - red) / delta + 2d;
            }
            else if(blue == max)
            {
                hue = (red - green) / delta + 4d;
            }
        }

        hue /= 6d;
    }
    

    /// <summary>
    /// Every division adds half its divisor first, so the result is rounded rather than truncated.
    /// Example: (255,0,0) gives lightness (255*240+255)/510 = 120 and saturation (61200+127)/255 =
    /// 240. greenDelta and blueDelta are both 40, so hue is 0, and the returned colour is (0, 1,
    /// 0.5).
    /// </summary>
    public static HslColor FromRgb(ArgbColor3 color)
    {
        int max;
        int min;
        int hueValue;
        int red = color.Red2();
        int green = color.Green2();
        int blue = color.Blue2();
        max = Math.Max(Math.Max(red, green), blue);
        min = Math.Min(Math.Min(red, green), blue);          
        int saturationValue;
        int lightnessValue = (((max + min) * 240) + 255) / 510;
        if(max == min)
        {
            saturationValue = 0;
            // A gray input reports hue 160 on the 240 scale, which is 2/3 once divided, not 0 as
            // in the double constructor.
            hueValue = 160;
        }
        else
        {
            if(lightnessValue <= 120)
            {
                saturationValue = (((max - min) * 240) + (((max + min) / 2)) ) / (max + min);
            }
            else
            {
                saturationValue = (((max - min) * 240) + (((510 - max - min) / 2)) ) / ((510 - max - min));
            }
            
            // Each delta measures how far a channel sits below max, scaled to 40 units, which is
            // one sixth of the 240 hue circle.
            int redDelta = ((((max - red) * 40) + (((max - min) / 2)) ) / ((max - min)));
            int greenDelta = ((((max - green) * 40) + (((max - min) / 2)) ) / ((max - min)));
            int blueDelta = ((((max - blue) * 40) + (((max - min) / 2)) ) / ((max - min)));
            if(red == max)
            {
                hueValue = blueDelta - greenDelta;
            }
            else if(green == max)
            {
                hueValue = 80 + redDelta - blueDelta;
            }
            else
            {
                hueValue = 160 + greenDelta - redDelta;
            }
            
            // Wraps the hue back into range. A hue of exactly 240 is left as is.
            if(hueValue < 0)
            {
                hueValue += 240;
            }

            if(hueValue > 240)
            {
                hueValue -= 240;
            }
        }
        
        // Passes through the public constructor, so the 0..1 results still go through the setters.
        return new HslColor(hueValue / 240d, saturationValue / 240d, lightnessValue / 240d);
    }


    public ArgbColor3 ToRgb()
    {
        double hueValue;
        double saturationValue;
        double lightnessValue;
        hueValue = this.GetHue();
        saturationValue = GetSaturation();
        lightnessValue = GetLightness();
        return HslToRgb(hueValue, saturationValue, lightnessValue);
    }
    
    
    /// <summary>
    /// Worked example: hue 0, saturation 1, lightness 0.5 gives upper 1 and lower 0. Red samples
    /// hue 1/3, which hits the plateau and gives 255. Green samples 0, which gives 0. Blue wraps
    /// -1/3 to 2/3, which gives 0. The result is (255,0,0).
    /// </summary>
    public static ArgbColor3 HslToRgb(double hue , double saturation , double lightness)
    {
        double red;
        double green;
        double blue;
        // Zero lightness returns black whatever the saturation is, and zero saturation returns
        // gray.
        if(lightness == 0d)
        {
            red = 0d;
            green = 0d;
            blue = 0d;
        }
        else if(saturation == 0d)
        {
            red = lightness;
            green = lightness;
            blue = lightness;
        }
        else
        {
            double upper = lightness < 0.5 ? lightness * (1d + saturation) : lightness + saturation - lightness * saturation;
            double lower = 2d * lightness - upper;
            red = HueToChannel(lower, upper, hue + (1d / 3d));
            green = HueToChannel(lower, upper, hue );
            blue = HueToChannel(lower, upper, hue - (1d / 3d));
        }
        // The (int) cast truncates, so 0.5 lightness on gray becomes 127, not 128.
        return ArgbColor3.FromRgb((int)(255d * red), (int)(255d * green), (int)(255d * blue));
    }
    

    /// <summary>
    /// The integer counterpart of HslToRgb. Components are truncated onto the 240 scale, and each
    /// channel is rounded back to 255 by adding 120 before dividing by 240.
    /// </summary>
    public ArgbColor3 ToRgbScaled()
    {
        int lightnessValue;
        int upper;
        int hueValue;
        int saturationValue;
        int blue;
        int green;
        int red;
        hueValue = (int)(this.GetHue() * 240d);
        lightnessValue = (int)(GetLightness() * 240d);
        saturationValue = (int)(GetSaturation() * 240d);
        // Only saturation is special-cased. Lightness 0 still comes out black, because upper
        // becomes (0+120)/240 = 0 and lower 0.
        if(saturationValue == 0)
        {
            int gray = lightnessValue * 255 / 240;
            blue = gray;
            green = gray;
            red = gray;
        }
        else
        {
            if(lightnessValue <= 120)
            {
                upper = ((lightnessValue * (240 + saturationValue) + 120)) / 240;
            }
            else
            {
                upper = lightnessValue + saturationValue - ((lightnessValue * saturationValue + 120)) / 240;
            }

            int lower = 2 * lightnessValue - upper;
            // An offset of 80 is a third of the 240 hue circle. It matches the ±1/3 offsets in the
            // double path.
            red = ((HueToChannelScaled(lower, upper, hueValue + 80) * 255) + (((120))) ) / ((240));
            green = ((HueToChannelScaled(lower, upper, hueValue ) * 255) + (((120))) ) / ((240));
            blue = ((HueToChannelScaled(lower, upper, hueValue - 80) * 255) + (((120))) ) / ((240));
        }
        return ArgbColor3.FromRgb(red, green, blue);
    }
    

    /// <summary>
    /// The 40, 120 and 160 boundaries are 1/6, 1/2 and 2/3 of 240. They mirror HueToChannel's ramp
    /// up, plateau, ramp down and floor, and each ramp rounds by adding half of 40.
    /// </summary>
    private static int HueToChannelScaled(int lower , int upper , int hue)
    {
        if(hue < 0)
        {
            hue += 240;
        }
        if(hue > 240)
        {
            hue -= 240;
        }
        if(hue < 40)
        {
            return lower + ((upper - lower) * hue + 20) / 40;
        }
        if(hue < 120)
        {
            return upper;
        }
        if(hue < 160)
        {
            return lower + ((upper - lower) * (160 - hue) + 20) / 40;
        }
        return lower;
    }
    

    /// <summary>
    /// Wraps the hue by a single 1.0 step only, which is enough for the ±1/3 offsets applied to a
    /// hue in 0..1.
    /// </summary>
    private static double HueToChannel(double lower , double upper , double hue)
    {
        if(hue < 0d)
        {
            hue += 1d;
        }
        if(hue > 1d)
        {
            hue -= 1d;
        }
        if(hue < 1d / 6d)
        {
            return lower + (upper - lower) * 6d * hue;
        }
        if(hue < 1d / 2d)
        {
            return upper;
        }
        if(hue < 2d / 3d)
        {
            return lower + (upper - lower) * (2d / 3d - hue) * 6d;
        }
        return lower;
    }
    

    public double GetHue()
    {
        return hue;
    }
    

    public void SetHue(double value)
    {
        hue = FloatComparer.aswe(value, 0d, 1d);
    }
    

    public double GetSaturation()
    {
        return saturation;
    }
    

    public void SetSaturation(double value)
    {
        saturation = FloatComparer.aswe(value, 0d, 1d);
    }
    

    public double GetLightness()
    {
        return lightness;
    }
    

    public void SetLightness(double value)
    {
        lightness = FloatComparer.aswe(value, 0d, 1d);
    }


    /// <summary>
    /// These fields are read back by ToRgb and ToRgbScaled. Only the setters apply the 0..1 bounds.
    /// </summary>
    private double hue;
    private double saturation;
    private double lightness;
}
internal static class CmsParser
{
    /// <summary>
    /// Any exception thrown before the result assignment is swallowed and yields null. Because
    /// result is set before BuildCertificateSubject runs, a failure there still returns the parsed
    /// Cms without a subject.
    /// </summary>
    public static Cms ParseCms(byte[] data)
    {
        ChildListBase container;
        Cms cms;
        ByteArrayValue version;
        Cms result = null;
        try
        {
            AsnReader reader = new AsnReader(data);
            HierarchyNode2[] nodes = reader.ReadAll();
            // More than one top-level DER element is rejected outright.
            if (nodes.Length != 1)
            {
                return null;
            }

            // Looks up the node labelled with the PKCS#7 signedData OID. Its first child must be
            // the SignedData sequence.
            HierarchyNode2 signedDataNode = nodes[0].FindNamedChild("1.2.840.113549.1.7.2", false);
            if(signedDataNode == null)
            {
                return null;
            }
            cms = new Cms();
            container = signedDataNode as StateHolder;
            if(container == null)
            {
                return null;
            }
            container = container.GetFirstChild() as Asn1Sequence;
            if(container == null)
            {
                return null;
            }
            // Positions 0 to 2 are fixed (version, digest algorithms, encapsulated content).
            // Position 3 counts as certificates only if it is a tagged StateHolder. Signer infos
            // are taken from the last child, so an optional element between them is ignored.
            version = container[0] as ByteArrayValue;
            Asn1Set digestAlgorithms = container[1] as Asn1Set;
            Asn1Sequence encapsulatedContent = container[2] as Asn1Sequence;
            StateHolder certificates = container[3] as StateHolder;
            Asn1Set signerInfos = container.GetLastChild() as Asn1Set;
            // Only versions 0 through 5 are accepted, and the long value is read twice for the two
            // bounds.
            if(version == null || version.AsLong() < 0L || 5L < version.AsLong())
            {
                return null;
            }

            cms.SetDigestAlgorithms(ParseDigestAlgorithms(digestAlgorithms));
            cms.SetEncapsulatedContent(ParseEncapsulatedContent(encapsulatedContent));
            // A missing certificates element becomes an empty array, so later readers never see
            // null here.
            cms.SetCertificates(certificates != null ? ParseCertificates(certificates) : new CmsCertificate[0]);
            cms.SetSigners(ParseSigners(signerInfos));
            result = cms;
            BuildCertificateSubject(cms);
        }
        catch
        {
        }

        return result;
    }
    

    private static Oid CreateOid(string value , Dictionary<string, string> names)
    {
        string friendlyName;
        // An unknown OID leaves friendlyName null, and the Oid is still built with its dotted
        // value.
        names.TryGetValue(value, out friendlyName);
        return new Oid(value, friendlyName);
    }
    

    /// <summary>
    /// Accepts only an identifier sequence with exactly two children whose second is an explicit
    /// NULL. A sequence with no parameters, or with real parameters, yields null.
    /// </summary>
    private static Oid ParseAlgorithmOid(HierarchyNode2 node , Dictionary<string, string> names)
    {
        Asn1Sequence sequence = node as Asn1Sequence;
        if(sequence == null)
        {
            return null;
        }
        if(!(sequence.GetChildren().Length == 2 && sequence.GetLastChild() is NullLiteral))
        {
            return null;
        }
        ValueMatcher algorithm = sequence.GetFirstChild() as ValueMatcher;
        if(algorithm == null)
        {
            return null;
        }
        return CreateOid(algorithm.ReadValue(), names);
    }
    

    /// <summary>
    /// Identifiers that ParseAlgorithmOid rejects are dropped, so the array can be shorter than the
    /// set.
    /// </summary>
    private static Oid[] ParseDigestAlgorithms(Asn1Set set)
    {
        List<Oid> algorithms = new List<Oid>();
        foreach(HierarchyNode2 node in set.GetChildren())
        {
            Oid algorithm = ParseAlgorithmOid(node, OidNames.anlr);
            if(algorithm != null)
            {
                algorithms.Add(algorithm);
            }
        }
        
        return algorithms.ToArray();
    }
    

    private static CmsEncapsulatedContent ParseEncapsulatedContent(Asn1Sequence sequence)
    {
        CmsEncapsulatedContent content = new CmsEncapsulatedContent();
        // The raw bytes are always kept. A content type is assigned only for OIDs under
        // 1.3.6.1.4.1 that match a prefix in OidNames.EnterpriseNames, and the first match in
        // dictionary enumeration order wins.
        content.SetContentRawData(sequence.GetData());
        ValueMatcher contentType = sequence[0] as ValueMatcher;
        if (contentType != null && contentType.ReadValue().StartsWith("1.3.6.1.4.1"))
        {
            foreach(KeyValuePair<string, string> entry in OidNames.EnterpriseNames)
            {
                if(contentType.ReadValue().StartsWith(entry.Key))
                {
                    content.SetContentType(new Oid(contentType.ReadValue(), entry.Value));
                    break;
                }
            }
        }
        
        return content;
    }
    

    /// <summary>
    /// Only sequence children count as certificates. Any other kind of entry in the set is skipped.
    /// </summary>
    private static CmsCertificate[] ParseCertificates(StateHolder holder)
    {
        List<CmsCertificate> certificates = new List<CmsCertificate>();
        foreach(HierarchyNode2 node in holder.GetChildren())
        {
            if(node is Asn1Sequence)
            {
                CmsCertificate created = new CmsCertificate();
                created.SetRawData(node.GetData());
                CmsCertificate certificate = created;
                ReadValidity(certificate);
                certificates.Add(certificate);
            }
        }
        
        return certificates.ToArray();
    }
    

    /// <summary>
    /// Descends through single-child containers until it reaches a node that can give a name. A
    /// container with zero or several children returns null.
    /// </summary>
    private static string ReadText(HierarchyNode2 node)
    {
        INameProvider2 named = node as INameProvider2;
        if(named != null)
        {
            return named.Name();
        }
        ChildListBase container = node as ChildListBase;
        if(container != null && container.GetChildren().Length == 1)
        {
            return ReadText(container.GetFirstChild());
        }

        return null;
    }
    

    /// <summary>
    /// Prefers a descendant labelled under the X.500 attribute arc 2.5.4 and falls back to the
    /// PKCS#9 arc. The dictionary used for the friendly name follows whichever arc matched.
    /// </summary>
    private static void ParseAttribute(Asn1Sequence sequence , List<CmsAttribute> attributes)
    {
        HierarchyNode2 valueNode = sequence.FindNamedChild("2.5.4", true);
        Dictionary<string, string> names = OidNames.anls;
        if(valueNode == null)
        {
            valueNode = sequence.FindNamedChild("1.2.840.113549.1.9", true);
            names = OidNames.anlp;
        }
        
        if(valueNode != null)
        {
            // The first child is cast directly, so a non-ValueMatcher there throws. ParseCms's
            // catch then turns that into a null result.
            ValueMatcher type = (ValueMatcher)sequence.GetFirstChild();
            CmsAttribute attribute = new CmsAttribute();
            attribute.SetOid(CreateOid(type.ReadValue(), names));
            attribute.SetValue(ReadText(valueNode));
            attributes.Add(attribute);
        }
    }
    

    /// <summary>
    /// Every sequence at any depth gets an attribute attempt and is then searched again as a
    /// container. Nested matches are therefore all collected, in document order.
    /// </summary>
    private static void CollectAttributes(HierarchyNode2[] nodes , List<CmsAttribute> attributes)
    {
        foreach(HierarchyNode2 node in nodes)
        {
            Asn1Sequence sequence = node as Asn1Sequence;
            if(sequence != null)
            {
                ParseAttribute(sequence, attributes);
            }
            ChildListBase container = node as ChildListBase;
            if(container != null)
            {
                CollectAttributes(container.GetChildren(), attributes);
            }
        }
    }
    

    private static CmsAttribute[] ParseAttributes(StateHolder holder)
    {
        List<CmsAttribute> attributes = new List<CmsAttribute>();
        CollectAttributes(holder.GetChildren(), attributes);
        return attributes.ToArray();
    }
    

    /// <summary>
    /// Walks each SignerInfo by position. Index 0 (version) is skipped, 1 holds the identifier
    /// bytes, and 2 the digest algorithm. Example: with signed attributes at 3, the signature
    /// algorithm is at 4, the signature at 5 and unsigned attributes at 6. Without them each of
    /// those shifts down by one.
    /// </summary>
    private static CmsSigner[] ParseSigners(Asn1Set set)
    {
        int index;
        Asn1Sequence signerInfo;
        CmsSigner signer;
        List<CmsSigner> signers = new List<CmsSigner>();
        foreach(HierarchyNode2 node in set.GetChildren())
        {
            signerInfo = node as Asn1Sequence;
            if(signerInfo != null)
            {
                signer = new CmsSigner();
                signer.SetSignerIdentifier(signerInfo[1].GetData());
                signer.SetDigestAlgorithm(ParseAlgorithmOid(signerInfo[2], OidNames.anlr));
                index = 3;
                StateHolder signedAttributes = signerInfo[index] as StateHolder;
                if(signedAttributes != null)
                {
                    signer.SetSignedAttributes(ParseAttributes(signedAttributes));
                    index++;
                }

                signer.SetSignatureAlgorithm(ParseAlgorithmOid(signerInfo[index++], OidNames.anlo));
                INameProvider2 signature = signerInfo[index++] as INameProvider2;
                // The signature value is stored as the text its node provides, or null if the node
                // has no name.
                signer.SetSignatureValue(signature != null ? signature.Name() : null);
                StateHolder unsignedAttributes = signerInfo[index] as StateHolder;
                if(unsignedAttributes != null)
                {
                    signer.SetUnsignedAttributes(ParseAttributes(unsignedAttributes));
                }

                signers.Add(signer);
            }
        }
        
        return signers.ToArray();
    }
    

    /// <summary>
    /// Only the validity dates are taken from the platform X509 parser, converted to UTC. Bytes it
    /// cannot parse leave both dates unset instead of failing the whole CMS.
    /// </summary>
    private static void ReadValidity(CmsCertificate certificate)
    {
        try
        {
            using (System.Security.Cryptography.X509Certificates.X509Certificate2 x509 = new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate.RawData))
            {
                certificate.SetNotAfter(x509.NotAfter.ToUniversalTime());
                certificate.SetNotBefore(x509.NotBefore.ToUniversalTime());
            }
        }
        catch
        {
        }
    }
    

    /// <summary>
    /// Joins signers with "; " and each signer's attributes with ", ". Signed attributes come
    /// before unsigned ones, and only OIDs listed in OidNames.anlt are used. Example: two signers
    /// yielding A=x, B=y and A=z produce "A=x, B=y; A=z".
    /// </summary>
    private static void BuildCertificateSubject(Cms cms)
    {
        System.Text.StringBuilder subject = new System.Text.StringBuilder();
        foreach(CmsSigner signer in cms.Signers)
        {
            if(subject.Length > 0)
            {
                subject.Append("; ");
            }
            
            // Marks where this signer's text starts, so its first attribute gets no leading comma
            // even after an earlier signer's text.
            int signerStart = subject.Length;
            List<CmsAttribute> attributes = new List<CmsAttribute>(signer.SignedAttributes);
            attributes.AddRange(signer.UnsignedAttributes);
            foreach(CmsAttribute attribute in attributes)
            {
                if(OidNames.anlt.ContainsKey(attribute.Oid.Value))
                {
                    if(subject.Length > signerStart)
                    {
                        subject.Append(", ");
                    }
                    
                    subject.Append(OidNames.anlt[attribute.Oid.Value] + "=" + attribute.Value);
                }
            }
        }
        
        cms.SetCertificateSubject(subject.ToString());
    }
}
/// <summary>
/// Holds one of three alternatives, and the alternative is recovered from the stored value's
/// runtime type rather than from a saved tag.
/// </summary>
internal sealed class TaggedChoice : AsnEncodable, IAsn1Choice
{
    private readonly AsnEncodable value;
    private TaggedChoice(Asn1TaggedObject tagged)
    {
        // Tag 0 wraps the base object, while tags 1 and 2 read octets or a boolean with the
        // explicit flag false. Every other number falls through the default case to the exception.
        switch(tagged.Size())
        {
        default:
            break;
        case 0:
            value = Asn1Wrapper2.Create(tagged.GetBaseObject());
            return;
        case 1:
            value = DerOctets2.GetInstance(tagged, false);
            return;
        case 2:
            value = DerBoolean.GetInstance(tagged, false);
            return;
        }

        throw new ArgumentException("unknown tag number: " + tagged.Size(), "tagged");
    }
    

    public TaggedChoice(Asn1Wrapper2 wrapper)
    {
        value = wrapper;
    }
    

    public TaggedChoice(DerOctets2 octets)
    {
        value = octets;
    }
    

    public TaggedChoice(bool flag)
    {
        value = DerBoolean.GetInstance(flag);
    }
    

    /// <summary>
    /// Returns an existing instance as is and wraps tagged objects. Any other type throws
    /// ArgumentException.
    /// </summary>
    public static TaggedChoice FromObject(object obj)
    {
        if (obj is TaggedChoice)
        {
            return (TaggedChoice)obj;
        }
        if (obj is Asn1TaggedObject)
        {
            return new TaggedChoice((Asn1TaggedObject)obj);
        }
        throw new ArgumentException("Invalid object: " + obj.GetType().Name, "obj");
    }
    

    /// <summary>
    /// Anything that is neither a wrapper nor octets reports 2. This matches the DerBoolean that
    /// the constructors store for that case.
    /// </summary>
    public int GetTagNumber()
    {
        if (value is Asn1Wrapper2)
        {
            return 0;
        }
        if (value is DerOctets2)
        {
            return 1;
        }
        return 2;
    }
    

    public AsnEncodable GetValue()
    {
        return value;
    }
    

    /// <summary>
    /// The first ByteValueEntry argument is true only for tag 0, and the tag number passed matches
    /// GetTagNumber.
    /// </summary>
    public override PdfObject GetContent()
    {
        if (value is Asn1Wrapper2)
        {
            return new ByteValueEntry(true, 0, value);
        }
        if (value is DerOctets2)
        {
            return new ByteValueEntry(false, 1 , value);
        }
        return new ByteValueEntry(false, 2 , value);
    }
}
internal sealed class ConstructorInvoker : ResolvableNode
{
    internal override ExpressionKind CreateNode()
    {
        return ExpressionKind.New;
    }
    

    private readonly InvocationBase invocation;
    private readonly ResolvableNode[] arguments;
    private ConstructorInvoker(InvocationBase invocation , ResolvableNode[] arguments) : base(invocation.GetOptions().__n4f6d35719f9a77244a2c6c2b())
    {
        this.invocation = invocation;
        this.arguments = arguments;
    }
    

    /// <summary>
    /// The argument nodes double as the type list used to resolve the constructor. When no
    /// constructor matches, an AggregationException naming the type is thrown instead of returning
    /// null.
    /// </summary>
    internal static ConstructorInvoker Create(Type type , ResolvableNode[] arguments , IPropertyContainer container)
    {
        TypeMapping[] argumentTypes = arguments;
        InvocationBase resolved = TypeRegistry3.bnzd(type, argumentTypes, container);
        if(resolved != null)
        {
            return new ConstructorInvoker(resolved, arguments);
        }

        throw new AggregationException(string.Format("Can not resolve constructor on type '{0}'.", type));
    }
    
    public override object GetConstantValue()
    {
        return invocation.GetOptions().GetConstantValue();
    }
    
    public override object GetDefaultValue()
    {
        return invocation.GetOptions().GetDefaultValue();
    }
    
    /// <summary>
    /// The resolved constructor is invoked with a null target and the stored argument nodes.
    /// </summary>
    public override object Object()
    {
        return ExpressionHelper.InvokeWithArguments(invocation, null, arguments);
    }
}
internal sealed partial class PresentationConverter2 : ConversionJob
{
    /// <summary>
    /// The whole presentation is saved as PDF, with export options that adht builds from that same
    /// presentation.
    /// </summary>
    protected override void WriteOutput(IConvertibleDocument document , Stream output , CancellationToken cancellationToken = default)
    {
        PresentationConverter6 presentation = (PresentationConverter6)document;
        presentation.brsy().Save(output, Aspose.Slides.Export.SaveFormat.Pdf , adht(presentation.brsy()));
    }
    

    /// <summary>
    /// Single-page output goes through SlidesExport, which hands WriteSlide the presentation to
    /// write.
    /// </summary>
    protected override void WriteOutputPage(IConvertibleDocument document , Stream output , int pageNumber , CancellationToken cancellationToken = default)
    {
        SlidesExport.ExportSlide(document, output, pageNumber, new SlidesExport.SlideWriteCallback(WriteSlide));
    }
    

    private void WriteSlide(Stream output , Aspose.Slides.Presentation presentation)
    {
        presentation.Save(output, Aspose.Slides.Export.SaveFormat.Pdf, adht(presentation));
    }
    

    /// <summary>
    /// Pairs every type PresentationConverter can load with PDF as the only target.
    /// </summary>
    public static readonly IEnumerable<KeyValuePair<FileType, FileType>> CanSaveTo = ConversionJob.PairFileTypes(PresentationConverter.CanLoad, new FileType[]{PdfFileType.Pdf});
}
internal partial class PageSplitter : IImageLoader
{
    /// <summary>
    /// Any options object other than PageSplitSettings is rejected. Every mode other than Pages is
    /// treated as a line split.
    /// </summary>
    public EntryCollectionHolder Load(Stream input , HandlerBase options)
    {
        PageSplitSettings settings = options as PageSplitSettings;
        if(settings == null)
        {
            throw new GalnoRasMergerException(string.Format("Invalid input parameter type: {0}. It should be PageSplitOptions.", options.GetType()));
        }
        if(settings.GetSplitMode() == SplitMode.Pages)
        {
            return SplitByPages(input, settings.GetPayload(), settings.GetName(), settings.GetShardIds().ToArray());
        }
        return SplitByLines(input, settings.GetPayload(), settings.GetName(), settings.GetShardIds().ToArray());
    }


    internal static int[] BuildInclusiveSplitPoints(int[] splitNumbers , int count)
    {
        return BuildSplitPoints(splitNumbers, count, true);
    }
    

    internal static int[] BuildExclusiveSplitPoints(int[] splitNumbers , int count)
    {
        return BuildSplitPoints(splitNumbers, count, false);
    }
    

    /// <summary>
    /// Example: split numbers [3,5] with count 10 give [0,2,4,10] when inclusive and [1,3,5,11]
    /// when exclusive. Numbers of 1 or less add no point.
    /// </summary>
    private static int[] BuildSplitPoints(int[] splitNumbers , int count , bool inclusive)
    {
        int offset = 0;
        if(inclusive)
        {
            offset = 1;
        }
        
        List<int> points = new List<int>();
        points.Add(1 - offset);
        foreach(int number in splitNumbers)
        {
            if(number > 1)
            {
                points.Add(number - offset);
            }
        }
        
        // Only the last split number is checked against count, so the array must be non-empty and
        // is expected in ascending order. The check runs after the points have been gathered.
        if(splitNumbers[splitNumbers.Length - 1] > count)
        {
            throw new GalnoRasMergerException("Split number could not be more than page or line count.");
        }
        if(inclusive)
        {
            points.Add(count);
        }
        else
        {
            points.Add(count + 1);
        }

        return points.ToArray();
    }
}
/// <summary>
/// Collects colour stops and a repeating flag that stays unset until its first assignment.
/// </summary>
internal abstract class RepeatableContainer
{
    protected System.Nullable<bool> repeating;
    protected readonly List<ColorStop> items = new List<ColorStop>();
    /// <summary>
    /// The flag can be set only once. A second call throws, even when it passes the same value, and
    /// the message includes the current value.
    /// </summary>
    internal void SetRepeating(bool value)
    {
        if(!repeating.HasValue)
        {
            repeating = value;
            return;
        }

        string message = "Cannot set a \'repeating\' flag, because it is already initialized with \'{0}\'";
        bool current = repeating.Value;
        throw new InvalidOperationException(string.Format(message, current.ToString()));
    }

    public void AddItem(ColorStop item)
    {
        items.Add(item);
    }
    

    public int GetItemCount()
    {
        return items.Count;
    }
    

    public bool HasMultipleItems()
    {
        return items.Count >= 2;
    }
}
internal sealed class ScaleFactor
{
    private ScaleFactor(double value)
    {
        Initialize(value);
    }
    

    /// <summary>
    /// Every member forwards through the invoker from ResourceLoader5.bsfj, passing the stream from
    /// bsfh, a string entry key and a packed argument array. Entries called with bxma return a
    /// value that is cast here.
    /// </summary>
    internal bool Verify()
    {
        object[] arguments = new object[1];
        arguments[0] = this;
        bool result = (bool )ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "r10IOR@\u0027J2", arguments);
        return result;
    }
    

    internal static ScaleFactor Create(double value)
    {
        object[] arguments = new object[1];
        arguments[0] = value;
        ScaleFactor result = (ScaleFactor)ResourceLoader5.bsfj().bxma(ResourceLoader5.bsfh(), "W1BQPR@\u0027J8", arguments);
        return result;
    }
    

    /// <summary>
    /// Receives this instance and the value through the invoker's bxlx entry, which returns
    /// nothing.
    /// </summary>
    private void Initialize(double value)
    {
        object[] arguments;
        arguments = new object[2];
        arguments[0] = this;
        arguments[1] = value;
        ResourceLoader5.bsfj().bxlx(ResourceLoader5.bsfh(), ">b%FXR@\u0027IT", arguments);
    }
    

    /// <summary>
    /// Runs once before the type is first used, through the same invoker, with no arguments.
    /// </summary>
    static ScaleFactor()
    {
        Invoker invoker = ResourceLoader5.bsfj();
        Stream resource = ResourceLoader5.bsfh();
        string entry = ".%R!%R@\u0027J4";
        invoker.bxlx(resource, entry, null);
    }

    private readonly double value;
    internal static readonly ScaleFactor First;
    internal static readonly ScaleFactor Second;
    internal static readonly ScaleFactor Third;
    private static readonly System.Random random;
    private static readonly object syncRoot;
}
internal sealed class VisitableNode : NodeContainer
{
    /// <summary>
    /// Calls EnterNode before the base visit and LeaveNode after it, so the visitor always sees a
    /// matched pair around this node.
    /// </summary>
    public override void __n4147f3fc868007add1018fed(ElementVisitor2 visitor)
    {
        visitor.EnterNode(this);
        base.__n4147f3fc868007add1018fed(visitor);
        visitor.LeaveNode(this);
    }
}
