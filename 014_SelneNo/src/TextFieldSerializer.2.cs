/*
 * Serializes text form fields. CanWrite accepts only GarmenixTextField nodes. WriteFieldOptions
 * writes five values with aylc and WriteFieldExtras writes four more with ayla, and
 * ReadFieldExtras reads all nine back by the same keys. A key missing on read leaves that property
 * as CreateField set it.
 */
using System.Drawing;
using Aspose.Rendering;

internal sealed class TextFieldSerializer : FormFieldSerializerBase
{
    protected override string GetElementName()
    {
        return "[A0A1DF1F-417B-4805-96C7-D5F8DFD3E87B]";
    }

    public override bool CanWrite(GarmenixNode a)
    {
        return a is GarmenixTextField;
    }

    protected override void WriteFieldOptions(GarmenixFormField a, LazyStreamReader b)
    {
        GarmenixTextField garmenixTextField = a as GarmenixTextField;
        // Each key here must match the key ReadFieldExtras uses for the same property, or written
        // values will not be read back.
        b.Reader().aylc("[4D068315-35E3-47B6-8114-F2E51AD0290D]", garmenixTextField.dpux());
        b.Reader().aylc("[F78BA470-742B-4C5E-A9B4-CE9E1C8DEC47]", garmenixTextField.dpuz());
        b.Reader().aylc("[9B5648AA-8AF9-4E76-BC4E-66D514A9F6E0]", garmenixTextField.dpvj());
        b.Reader().aylc("[FD7F615B-5A5D-4d30-BB9E-00ACE7D45ABC]", garmenixTextField.dpvn());
        b.Reader().aylc("[ABD7DC01-5B74-4007-B956-49E2D925F32F]", garmenixTextField.dpvl());
    }

    protected override void WriteFieldExtras(GarmenixFormField a, LazyStreamReader b)
    {
        GarmenixTextField garmenixTextField = a as GarmenixTextField;
        // ReadFieldExtras reads these keys back as a size, two strings and a font.
        b.Reader().ayla("[371D648C-1802-426E-99BC-AEDCE1A15896]", garmenixTextField.dpvh());
        b.Reader().ayla("[759A42F7-8635-4203-B3AA-712AF78BD527]", garmenixTextField.dpvb());
        b.Reader().ayla("[DF3E2F03-3254-4249-BA47-B3618AF7B7A4]", garmenixTextField.dpvd());
        b.Reader().ayla("[69F7E118-FEFE-4760-8CB9-2766EAF715C9]", garmenixTextField.dpvf());
    }

    protected override void ReadFieldExtras(GarmenixFormField a, GarmenixNodeReader b)
    {
        GarmenixTextField garmenixTextField = a as GarmenixTextField;
        // Each read is paired with a setter: the dpux value returns through dpuy, dpuz through
        // dpva, dpvj through dpvk, dpvn through dpvo and dpvl through dpvm.
        if (b.TryReadBoolean("[4D068315-35E3-47B6-8114-F2E51AD0290D]", out bool result))
        {
            garmenixTextField.dpuy(result);
        }
        if (b.TryReadInt32("[F78BA470-742B-4C5E-A9B4-CE9E1C8DEC47]", out int result2))
        {
            garmenixTextField.dpva(result2);
        }
        if (b.TryReadHexColor("[9B5648AA-8AF9-4E76-BC4E-66D514A9F6E0]", out ArgbColor result3))
        {
            garmenixTextField.dpvk(result3);
        }
        if (b.TryReadBoolean("[FD7F615B-5A5D-4d30-BB9E-00ACE7D45ABC]", out bool result4))
        {
            garmenixTextField.dpvo(result4);
        }
        if (b.cxeb("[ABD7DC01-5B74-4007-B956-49E2D925F32F]", out float result5))
        {
            garmenixTextField.dpvm(result5);
        }
        // In the same way, dpvh returns through dpvi, dpvb through dpvc, dpvd through dpve and
        // dpvf through dpvg.
        if (b.cxem("[371D648C-1802-426E-99BC-AEDCE1A15896]", out SizeF result6))
        {
            garmenixTextField.dpvi(result6);
        }
        if (b.TryReadStringOrEmpty("[759A42F7-8635-4203-B3AA-712AF78BD527]", out string result7))
        {
            garmenixTextField.dpvc(result7);
        }
        if (b.TryReadStringOrEmpty("[DF3E2F03-3254-4249-BA47-B3618AF7B7A4]", out string result8))
        {
            garmenixTextField.dpve(result8);
        }
        if (b.TryReadFont("[69F7E118-FEFE-4760-8CB9-2766EAF715C9]", out TextFont result9))
        {
            garmenixTextField.dpvg(result9);
        }
    }

    protected override GarmenixFormField CreateField()
    {
        return new GarmenixTextField();
    }
}
