/*
 * Encodes CMX ellipse records: Encode runs cgvr and then ReadEllipse, which fills the spec's
 * fields from the stream's reader.
 */
using SelneNo.FileFormats.Cmx.ObjectModel.Specs;

internal sealed class EllipseRecordHandler : ComponentBase2, IEncoder<CmxEllipseSpec>
{
    public EllipseRecordHandler()
    {
    }

    public void Encode(StreamFilterState a, CmxEllipseSpec b)
    {
        this.cgvr(a);
        this.ReadEllipse(a, b);
    }

    public void EncodeWithQuality(StreamFilterState a, CmxEllipseSpec b, byte c, int d)
    {
        // c = 1 runs only cgvr and c = 2 runs only ReadEllipse; any other value does nothing.
        switch (c)
        {
            case 1:
                this.cgvr(a);
                return;
            case 2:
                this.ReadEllipse(a, b);
                return;
        }
    }

    public void EncodeWithTag(StreamFilterState a, CmxEllipseSpec b, ushort c)
    {
        a.GetContext().bztw(b);
    }

    private void ReadEllipse(StreamFilterState a, CmxEllipseSpec b)
    {
        // The read order is fixed: both centre coordinates, both diameters, the two angles, the
        // rotation, then the pie flag.
        b.CenterX = a.GetReader().awud();
        b.CenterY = a.GetReader().awud();
        b.DiameterX = a.GetReader().awud();
        b.DiameterY = a.GetReader().awud();
        b.Angle1 = a.GetReader().awub();
        b.Angle2 = a.GetReader().awub();
        b.Rotation = a.GetReader().awub();
        // Pie is a single byte in which any non-zero value means true.
        b.Pie = (a.GetReader().ReadByte() != 0);
    }
}
