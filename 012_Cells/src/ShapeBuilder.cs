/*
 * Assembles a composite record from separately supplied parts and encodes it as one DER sequence
 * wrapped in a ShapeResult. The setters fill fields in any order, and `Build` checks them and
 * nests them in a fixed order: header, algorithm, alternate key, paint source, optional alternate
 * paint, optional effects sequence, optional context-tagged effect group. The `AddEffect*`
 * overloads each pass down to the next, ending in `AddEffect`. As each one adds its own default,
 * the caller can give a colour, a paint source, a status or a timestamp. Effects keep the order in
 * which they were added. `SetFill`, `SetLine` and one of the paint setters must be called before
 * `Build`.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class ShapeBuilder
{
    /// <summary>
    /// Built once with value 1 and always written as the first element of the built sequence.
    /// </summary>
    private Header header = new Header(1);

    private Algorithm algorithm;

    private AlternateKey alternateKey;

    private PaintSource paintSource;

    private PaintSource altPaintSource;

    private AlertData effectGroup;

    /// <summary>
    /// Created on the first `AddEffect`; while null, `Build` writes no effects element at all
    /// rather than an empty sequence.
    /// </summary>
    private IList effects;

    public ShapeBuilder()
    {
    }

    public void SetFill(Algorithm value)
    {
        algorithm = value;
    }

    public void SetLine(AlternateKey value)
    {
        alternateKey = value;
    }

    public void SetPaint(PaintValue value)
    {
        paintSource = new PaintSource(value);
    }

    /// <summary>
    /// A null argument clears any earlier alternate paint, so `Build` leaves that element out.
    /// </summary>
    public void SetAltPaint(PaintValue value)
    {
        if (value != null)
        {
            altPaintSource = new PaintSource(value);
        }
        else
        {
            altPaintSource = null;
        }
    }

    public void SetPaintSource(PaintSource value)
    {
        paintSource = value;
    }

    public void SetAltPaintSource(PaintSource value)
    {
        altPaintSource = value;
    }

    public void AddEffect(ElementSet effect)
    {
        if (effects == null)
        {
            effects = StreamUtil.CreateArrayList();
        }
        effects.Add(effect);
    }

    public void AddEffectWithColor(Header C, PaintValue paint, int status)
    {
        AddEffectWithPaint(C, new PaintSource(paint), status);
    }

    public void AddEffectWithPaint(Header C, PaintSource source, int status)
    {
        AddEffectWithOptions(C, source, status, null);
    }

    /// <summary>
    /// Builds parallel key and value lists. A status of 0 and a null B each add nothing, and if
    /// both are skipped the group carries no AlertData. For example, status 5 with B null gives one
    /// StatusKey entry holding the serialized StatusLabel.
    /// </summary>
    public void AddEffectWithOptions(Header C, PaintSource source, int status, IsoDateTimeValue B)
    {
        IList keys = StreamUtil.CreateArrayList();
        IList values = StreamUtil.CreateArrayList();
        if (status != 0)
        {
            StatusLabel label = new StatusLabel(status);
            try
            {
                keys.Add(AlertData.StatusKey);
                values.Add(new EffectEntry(false, new AsnOctetString(label.Serialize())));
            }
            catch (IOException ex)
            {
                // Serialization failures are turned into ArgumentException, with the inner
                // exception's text appended to the pooled message.
                throw new ArgumentException(StringPool.Lookup(-188302842) + ex);
            }
        }
        if (B != null)
        {
            try
            {
                keys.Add(AlertData.TimeKey);
                values.Add(new EffectEntry(false, new AsnOctetString(B.Serialize())));
            }
            catch (IOException ex)
            {
                throw new ArgumentException(StringPool.Lookup(-188302620) + ex);
            }
        }
        if (keys.Count != 0)
        {
            AddEffectGroup(C, source, new AlertData(keys, values));
        }
        else
        {
            AddEffectGroup(C, source, null);
        }
    }

    public void AddEffectGroup(Header C, PaintSource source, AlertData B)
    {
        // Element order is fixed: C, then source, then B only when present.
        ElementCollection items = new ElementCollection(new SerializableBase[] { C, source });
        if (B != null)
        {
            items.Add(B);
        }
        AddEffect(new DerSequence(items));
    }

    public void SetEffectGroup(AlertData B)
    {
        effectGroup = B;
    }

    public ShapeResult Build()
    {
        // All three required parts must be set first; the alternate paint, effects and effect
        // group are optional.
        if (algorithm == null || alternateKey == null || paintSource == null)
        {
            throw new InvalidOperationException(StringPool.Lookup(-188302654));
        }
        ElementCollection elementCollection = new ElementCollection(new SerializableBase[] { header, algorithm, alternateKey, paintSource });
        if (altPaintSource != null)
        {
            elementCollection.Add(altPaintSource);
        }
        if (effects != null)
        {
            // Copies the untyped list into a typed array so it can go to `DerSequence` as
            // `SerializableBase[]`; a non-ElementSet entry would throw InvalidCastException here.
            ElementSet[] array = new ElementSet[effects.Count];
            int num = 0;
            while (num < effects.Count)
            {
                array[num] = (ElementSet)effects[num];
                num++;
            }
            SerializableBase[] elements = array;
            elementCollection.Add(new DerSequence(elements));
        }
        if (effectGroup != null)
        {
            // The effect group is written under context tag 0, after every other element.
            elementCollection.Add(new AsnContextTag(0, effectGroup));
        }
        return new ShapeResult(new DerSequence(elementCollection));
    }
}
