/*
 * Describes one PLT entity kind by a fixed format name and three fixed keys, and adjusts plot
 * settings when an object is parsed. ParseObject always sets plotObject to null and only moves the
 * position of settings that are PltPlotSettings, by the instance's scale times a fixed factor.
 */
using System;
using System.Runtime.CompilerServices;
using ZenviNor.FileFormats.Plt.PltParsers;

internal sealed partial class PltPlotDescriptor : EntityTemplate
{
    [SpecialName]
    internal override string GetFormatName()
    {
        return ResourceStrings2.GetString(-923456756);
    }

    [SpecialName]
    internal override CommandKind2 GetPrimaryKey()
    {
        return CommandKind2._38cm_;
    }

    [SpecialName]
    internal override LineCap2 GetSecondaryKey()
    {
        return LineCap2.Adcon2p6Rev2p0;
    }

    [SpecialName]
    internal override FamilyKind GetTertiaryKey()
    {
        return FamilyKind.Custom;
    }

    internal override void ParseObject(ref PltParser.PltPlotProperties properties, out PltParser.PltPlotItems.PltPlotObject plotObject)
    {
        // A null properties argument throws; any other type that is not PltPlotSettings is left
        // untouched.
        bool flag = properties == null;
        if (flag)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923456737));
        }
        plotObject = null;
        PltPlotSettings settings = properties as PltPlotSettings;
        bool flag2 = settings == null;
        if (!flag2)
        {
            double offset = 0.0;
            // A NaN scale counts as zero.
            bool flag3 = !double.IsNaN(this.GetScale());
            if (flag3)
            {
                offset = this.GetScale();
            }
            double factor = 1.4111111111111112;
            // When visible, x moves right by scale times factor and y stays; a scale of 10 adds
            // about 14.111. Otherwise x becomes the extents' end x minus that amount and y comes
            // from the line properties' start.
            bool flag4 = this.IsVisible();
            if (flag4)
            {
                settings.SetPosition(new Offset2D((float)((double)settings.GetPosition().GetX() + offset * factor), settings.GetPosition().GetY()));
            }
            else
            {
                settings.SetPosition(new Offset2D((float)((double)settings.GetPointSettings().GetExtents().GetEnd().GetX() - offset * factor), settings.GetLineProperties().GetStart().GetY()));
            }
        }
    }

    protected override EntityTemplate CreateInstance(double scale, bool visible)
    {
        return new PltPlotDescriptor(scale, visible);
    }
}
