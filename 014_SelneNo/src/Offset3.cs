/*
 * Holds a horizontal and a vertical value taken from, and written back to, the child structures of
 * a ClassDefinition. The "offset" child carries Horizontal and the "scale-y" child carries
 * Vertical. FromShape reads the values and remembers the shape, ApplyToChildren later writes
 * edited values into that same shape, and CreateShape or ToShape build a new shape from scratch.
 * Children may be UnitValue2 or NumericAttribute, and both kinds are handled alike. With opt-in
 * JSON serialization, only the shape and the two properties are written, not the backing fields.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class Offset3
{
    [JsonProperty]
    private ClassDefinition structure;

    private double horizontal;

    private double vertical;

    [JsonProperty]
    public double Horizontal
    {
        get
        {
            Offset3 self = this;
            return self.horizontal;
        }

        set
        {
            horizontal = value;
        }
    }

    [JsonProperty]
    public double Vertical
    {
        get
        {
            Offset3 self = this;
            return self.vertical;
        }

        set
        {
            vertical = value;
        }
    }

    public static Offset3 FromShape(ClassDefinition shape)
    {
        var result = new Offset3();

        // If a key appears more than once, the last matching child wins. A missing key leaves the
        // value at 0, and children of other types are ignored.
        for (int i = 0; i < shape.GetStructures().Length; i++)
        {
            var value = shape.GetStructures()[i];

            string key = value.GetKeyName().GetClassName();

            if (key == "offset")
            {
                if (value is UnitValue2 property)
                {
                    result.Horizontal = property.GetValue();
                }

                if (value is NumericAttribute property2)
                {
                    result.Horizontal = property2.GetValue();
                }

                continue;
            }

            if (key != "scale-y")
            {
                continue;
            }

            if (value is UnitValue2 property3)
            {
                result.Vertical = property3.GetValue();
            }

            if (value is NumericAttribute property4)
            {
                result.Vertical = property4.GetValue();
            }
        }

        result.structure = shape;
        return result;
    }

    internal void ApplyToChildren()
    {
        // Requires structure, which FromShape sets; on an instance made any other way it is null
        // and this loop throws. Every matching child is updated, not just the last one.
        for (int i = 0; i < structure.GetStructures().Length; i++)
        {
            KeyedStreamBlock block = structure.GetStructures()[i];

            string key = block.GetKeyName().GetClassName();

            if (key == "offset")
            {
                if (block is UnitValue2)
                {
                    ((UnitValue2)block).SetValue(Horizontal);
                }

                if (block is NumericAttribute)
                {
                    ((NumericAttribute)block).SetValue(Horizontal);
                }

                continue;
            }

            if (key != "scale-y")
            {
                continue;
            }

            if (block is UnitValue2)
            {
                ((UnitValue2)block).SetValue(Vertical);
            }

            if (block is NumericAttribute)
            {
                ((NumericAttribute)block).SetValue(Vertical);
            }
        }
    }

    internal KeyedStreamBlock ToShape()
    {
        // Uses UnitValue2 children with the same keys FromShape looks for, so FromShape on the
        // result gives back the same two values.
        return CreateShape("rcp-offset", Horizontal, Vertical, false);
    }

    public static ClassDefinition CreateShape(string name, double horizontal, double vertical, bool numeric)
    {
        KeyedStreamBlock[] array;

        if (numeric)
        {
            array = new KeyedStreamBlock[2];

            var horizontalValue = new NumericAttribute(new ClassIdentifier("offset"));
            horizontalValue.SetValue(horizontal);
            array[0] = horizontalValue;

            var verticalValue = new NumericAttribute(new ClassIdentifier("scale-y"));
            verticalValue.SetValue(vertical);
            array[1] = verticalValue;
        }
        else
        {
            array = new KeyedStreamBlock[2];

            var horizontalValue = new UnitValue2(new ClassIdentifier("offset"));
            horizontalValue.SetValue(horizontal);
            array[0] = horizontalValue;

            var verticalValue = new UnitValue2(new ClassIdentifier("scale-y"));
            verticalValue.SetValue(vertical);
            array[1] = verticalValue;
        }

        // The third argument is always "rcp-offset", whatever name is given.
        return new ClassDefinition(new ClassIdentifier(name), new ClassIdentifier("properties"), "rcp-offset", array);
    }
}
