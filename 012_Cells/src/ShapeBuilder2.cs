/*
 * Collects the parts of a DER structure through overloaded SetPrimary and SetSecondary calls.
 * Build then checks that the required parts are present and assembles them in a fixed order: a
 * version tag, header, bounds, stroke, a sequence of the two caps, the secondary stroke or an
 * empty sequence, and shadow. Optional parts follow under context tags 1, 2 and 3.
 */
using System;

sealed class ShapeBuilder2
{
    internal Header header = null;

    internal Algorithm bounds = null;

    internal AlternateKey stroke = null;

    internal PaintSource startCap = null;

    internal PaintSource endCap = null;

    internal AlternateKey secondaryStroke = null;

    internal ExtensionData shadow = null;

    internal AlertData properties = null;

    private bool hasEffect;

    /// <summary>
    /// Context tag 0 around Header(2), always placed first in the built sequence.
    /// </summary>
    internal AsnContextTag versionTag = new AsnContextTag(0, new Header(2));

    private DerBitString primaryBits = null;

    private DerBitString secondaryBits = null;

    public ShapeBuilder2()
    {
    }

    public void SetPrimary(Header a)
    {
        header = a;
    }

    public void SetPrimary(Algorithm a)
    {
        bounds = a;
    }

    public void SetPrimary(AlternateKey a)
    {
        stroke = a;
    }

    public void SetPrimary(PaintValue a)
    {
        startCap = new PaintSource((Asn1Object)a);
    }

    public void SetPrimary(PaintSource a)
    {
        startCap = a;
    }

    public void SetSecondary(PaintValue a)
    {
        endCap = new PaintSource((Asn1Object)a);
    }

    public void SetSecondary(PaintSource a)
    {
        endCap = a;
    }

    public void SetSecondary(AlternateKey a)
    {
        secondaryStroke = a;
    }

    public void SetPrimary(DerBitString a)
    {
        primaryBits = a;
    }

    public void SetSecondary(DerBitString a)
    {
        secondaryBits = a;
    }

    public void SetPrimary(ExtensionData a)
    {
        shadow = a;
    }

    /// <summary>
    /// Besides storing the value, sets hasEffect when an enabled entry is found under
    /// AlertData.EffectKey. Nothing here clears the flag, so a later call with null leaves it set.
    /// </summary>
    public void SetPrimary(AlertData drawingAutoShapeList)
    {
        properties = drawingAutoShapeList;
        if (drawingAutoShapeList != null)
        {
            EffectEntry item = drawingAutoShapeList.GetEntry(AlertData.EffectKey);
            if (item != null && item.IsEnabled())
            {
                hasEffect = true;
            }
        }
    }

    public Pair2 Build()
    {
        // secondaryStroke is the only part that may be missing, and only when hasEffect is set.
        // Every other listed part must be non-null, or InvalidOperationException is thrown.
        if (header == null || bounds == null || stroke == null || startCap == null || endCap == null || (secondaryStroke == null && !hasEffect) || shadow == null)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188302718));
        }

        DerSequence caps = new DerSequence(new SerializableBase[2] { startCap, endCap });
        ElementCollection elements = new ElementCollection(new SerializableBase[5] { versionTag, header, bounds, stroke, caps });
        if (secondaryStroke != null)
        {
            elements.Add(secondaryStroke);
        }
        else
        {
            // An empty sequence fills the slot, so shadow sits at the same position whether or not
            // a secondary stroke was set.
            elements.Add(DerSequence.Empty);
        }

        elements.Add(shadow);
        if (primaryBits != null)
        {
            elements.Add(new AsnContextTag(false, 1, primaryBits));
        }

        if (secondaryBits != null)
        {
            elements.Add(new AsnContextTag(false, 2, secondaryBits));
        }

        if (properties != null)
        {
            elements.Add(new AsnContextTag(3, properties));
        }

        return new Pair2(new DerSequence(elements));
    }
}
