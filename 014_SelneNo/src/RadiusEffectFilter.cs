/*
 * Image filter with one radius setting, which defaults to 0.1 and is limited to the range 0.1
 * through 1000. CreateFilter takes the base filter's settings and adds or replaces a block
 * carrying this filter's name and a pixel unit value holding the radius, then writes the list
 * back.
 */
using System.Collections.Generic;

[TagAttribute]
internal sealed class RadiusEffectFilter : ImageFilter
{
    private double radius = 0.1;

    public RadiusEffectFilter()
    {
    }

    internal RadiusEffectFilter(ClassDefinition filterSettings) : base(filterSettings)
    {
    }

    public override string Name
    {
        get { return StringDecoder.DecodeString(312889061); }
    }

    public override int FilterId
    {
        get { return 1198747202; }
    }

    public double Radius
    {
        get
        {
            return this.radius;
        }

        set
        {
            // Both bounds are inclusive; an out-of-range value throws and leaves the current
            // radius unchanged.
            if (value < 0.1 || value > 1000d)
            {
                throw new System.ArgumentException(StringDecoder.DecodeString(312888973));
            }

            this.radius = value;
        }
    }

    internal override ClassDefinition CreateFilter()
    {
        ClassDefinition rootFilterSettings = base.CreateFilter();
        // The settings are copied into a list so that AddOrReplace can modify them before they are
        // stored back as an array.
        List<KeyedStreamBlock> filterSettings = new List<KeyedStreamBlock>(rootFilterSettings.GetStructures());
        KeyedStreamBlock.AddOrReplace(new ClassDefinition(new ClassIdentifier(StringDecoder.DecodeString(312889127)), new ClassIdentifier(StringDecoder.DecodeString(312888909)), this.Name, new KeyedStreamBlock[] { new UnitValue2(new ClassIdentifier(StringDecoder.DecodeString(312889014)), this.Radius, MeasureUnit.Pixels) }), filterSettings);
        rootFilterSettings.SetStructures(filterSettings.ToArray());
        return rootFilterSettings;
    }
}
