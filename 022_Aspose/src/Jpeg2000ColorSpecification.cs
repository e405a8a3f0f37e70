/*
 * Represents a JPEG 2000 color specification box that holds either an enumerated color space or an
 * ICC profile. The stream and enum constructors pass the box type and an encoded payload to the
 * base and record which method applies. The (int, byte[]) constructor instead decodes the payload
 * in vcf: byte 0 selects the method, and the bytes from offset 3 hold the color space value or the
 * profile.
 */
using System.IO;
using Aspose.PSD.CoreExceptions.ImageFormats;

internal sealed class Jpeg2000ColorSpecification : dlq
{
    private const int ColorSpecificationBoxType = 0x636F6C72;

    private Stream iccProfileStream;

    private ColorSpecMethod method;

    internal enum ColorSpecMethod
    {
        Unknown = 0,

        Enumerated,

        IccProfile,
    }

    internal enum ColorSpaceKind
    {
        Unknown = 0,

        SRgb = 16,

        Monochrome = 17,

        YCbCr = 22,
    }

    public Jpeg2000ColorSpecification()
        : this(ColorSpaceKind.SRgb)
    {

    }

    /// <summary>
    /// Defaults to SRgb, so an ICC instance, whether built or parsed, still reports SRgb here.
    /// </summary>
    private ColorSpaceKind colorSpace = ColorSpaceKind.SRgb;
    public Jpeg2000ColorSpecification(Stream a)
        : base(ColorSpecificationBoxType, aclc(a))
    {
        this.iccProfileStream = a;
        this.method = ColorSpecMethod.IccProfile;
    }

    public Jpeg2000ColorSpecification(ColorSpaceKind a)
        : base(ColorSpecificationBoxType, acld(a))
    {
        this.colorSpace = a;
        this.method = ColorSpecMethod.Enumerated;
    }

    public Jpeg2000ColorSpecification(int a, byte[] b)
        : base(a, b)
    {
        // Seven bytes is the minimum: three header bytes plus a 4-byte value read at offset 3.
        if (this.vcf.Length < 7)
        {
            throw new Jpeg2000Exception(string.Format(cxk.szd(1625593691), this.vcf.Length));
        }

        // Byte 0 equal to 1 means Enumerated and 2 means IccProfile; any other value, including 0,
        // throws below.
        this.method = (ColorSpecMethod)this.vcf[0];

        switch (this.method)
        {
            case ColorSpecMethod.Enumerated:
                this.colorSpace = (ColorSpaceKind)cwl.svb(this.vcf, 3L);
                break;
            case ColorSpecMethod.IccProfile:
                this.iccProfileStream = new MemoryStream(this.vcf, 3, this.vcf.Length - 3);
                break;
            default:
                throw new Jpeg2000Exception(string.Format(cxk.szd(1625593648), this.method));
        }
    }
}
