/*
 * Base for parameter sets that convert to and from a PropertyDictionary keyed by resource-string
 * names. The constructor sets defaults and, when a dictionary is passed, overwrites them with any
 * entries it can read. GetProperties builds a fresh dictionary from the current fields plus the
 * subclass's GetVersion. The matrix and dimensions arrays keep fixed lengths of six and four, and
 * incoming arrays of another length are ignored. The index table takes whatever length it is
 * given.
 */
using System;
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad.Dwg.CadSpatialFilter;
using ZenviNor.ImageOptions.Vector.Cad;
using ZenviNor.Primitives;

internal abstract class SerializableParameterBase
{
    /// <summary>
    /// Each key is looked up from the resource table once per instance and used by both
    /// BuildPropertyMap and LoadProperties.
    /// </summary>
    private readonly string versionKey = ResourceStrings2.GetString(-923451519);
    private readonly string matrixKey = ResourceStrings2.GetString(-923451502);
    private readonly string nameKey = ResourceStrings2.GetString(-923451551);
    private readonly string metadataKey = ResourceStrings2.GetString(-923451534);
    private readonly string widthKey = ResourceStrings2.GetString(-923451581);
    private readonly string heightKey = ResourceStrings2.GetString(-923451553);
    private readonly string labelKey = ResourceStrings2.GetString(-923451613);
    private readonly string dimensionsKey = ResourceStrings2.GetString(-923451607);
    private readonly string tagCountKey = ResourceStrings2.GetString(-923451590);
    private readonly string indexTableKey = ResourceStrings2.GetString(-923451637);
    private double[] matrix;
    private int[] dimensions;
    private string name = string.Empty;
    private BookMetadata metadata;
    private int width;
    private int height;
    private string label;
    private int tagCount;
    private int[] indexTable;


    protected SerializableParameterBase(PropertyDictionary properties = null)
    {
        // Six values in identity form {1, 0, 0, 1, 0, 0}. GetMatrix, SetMatrix and LoadProperties
        // all depend on this length staying 6.
        matrix = new double[]
        {
            1, 0, 0, 1, 0, 0
        };
        dimensions = new int[4];
        // Defaults are set before LoadProperties, so any key missing from the dictionary keeps
        // them: width 1, height 0, empty label, new metadata and an empty index table.
        SetWidth(1);
        SetHeight(0);
        SetLabel(string.Empty);
        SetMetadata(new BookMetadata());
        SetIndexTable(Array.Empty<int>());
        if ((TypedValue)properties != (TypedValue)null)
        {
            // Without a dictionary the object keeps only the defaults, and the name stays empty.
            LoadProperties(properties);
        }
    }


    internal virtual string GetName()
    {
        // The name is set only from the name entry in LoadProperties; there is no setter.
        var self = this;
        return self.name;
    }


    internal PropertyDictionary GetProperties()
    {
        var self = this;
        // Builds a new dictionary on every call from the current field values.
        return self.BuildPropertyMap();
    }


    protected internal BookMetadata GetMetadata()
    {
        var self = this;
        return self.metadata;
    }


    protected void SetMetadata(BookMetadata value)
    {
        metadata = value;
    }


    protected internal int GetWidth()
    {
        var self = this;
        return self.width;
    }


    protected void SetWidth(int value)
    {
        width = value;
    }


    protected internal int GetHeight()
    {
        var self = this;
        return self.height;
    }


    protected void SetHeight(int value)
    {
        height = value;
    }


    protected internal string GetLabel()
    {
        var self = this;
        return self.label;
    }


    protected void SetLabel(string value)
    {
        label = value;
    }


    protected internal double[] GetMatrix()
    {
        // Returns a copy, so callers cannot change the stored matrix through the result.
        var copy = new double[matrix.Length];
        Array.Copy(matrix, copy, matrix.Length);
        return copy;
    }


    protected void SetMatrix(double[] values)
    {
        // Null or wrong-length input is ignored without error. Otherwise values are copied element
        // by element into the existing array.
        if (values == null)
        {
            return;
        }
        if (values.Length != matrix.Length)
        {
            return;
        }
        for (var index = 0; index < values.Length; index++)
        {
            matrix[index] = values[index];
        }
    }


    protected internal int[]
    GetDimensions()
    {
        // Like GetMatrix, returns a copy of the four stored values.
        var copy = new int[dimensions.Length];
        Array.Copy(dimensions, copy, dimensions.Length);
        return copy;
    }


    protected void SetDimensions(int[] values)
    {
        if (values == null)
        {
            return;
        }
        if (values.Length != dimensions.Length)
        {
            return;
        }
        for (var index = 0; index < values.Length; index++)
        {
            dimensions[index] = values[index];
        }
    }


    protected internal int GetTagCount()
    {
        var self = this;
        return self.tagCount;
    }


    protected void SetTagCount(int value)
    {
        tagCount = value;
    }


    protected internal int[] GetIndexTable()
    {
        // Unlike the matrix and dimensions getters, this returns the live array; LoadProperties
        // writes into it through this getter right after SetIndexTable.
        var self = this;
        return self.indexTable;
    }


    protected void SetIndexTable(int[] value)
    {
        // Stores the array itself without copying, so later changes the caller makes to it show
        // through.
        indexTable = value;
    }


    protected virtual PropertyDictionary BuildPropertyMap()
    {
        // Scalars go in first, then the matrix as DoubleValue items, the metadata's property bag,
        // dimensions as NumericValue2 items and the index table as StringValue2 items built from
        // each int. The version entry comes from GetVersion and is not read back by
        // LoadProperties.
        var values = new Dictionary<TypedValue, TypedValue>
        {
            {
                new TextValueKey(nameKey), new StringValue2(GetName())
            }, {
                new TextValueKey(versionKey), new NumericValue2(GetVersion())
            }, {
                new TextValueKey(widthKey), new NumericValue2(GetWidth())
            }, {
                new TextValueKey(heightKey), new NumericValue2(GetHeight())
            }, {
                new TextValueKey(labelKey), new StringValue2(GetLabel())
            }, {
                new TextValueKey(tagCountKey), new NumericValue2(GetTagCount())
            }
        };
        var items = new TypedValue[matrix.Length];
        for (var matrixIndex = 0; matrixIndex < matrix.Length; matrixIndex++)
        {
            items[matrixIndex] = new DoubleValue(matrix[matrixIndex]);
        }

        values.Add(new TextValueKey(matrixKey), new ArrayValue(items));
        values.Add(new TextValueKey(metadataKey), GetMetadata().GetPropertyBag());
        items = new TypedValue[dimensions.Length];
        for (var dimensionIndex = 0; dimensionIndex < dimensions.Length; dimensionIndex++)
        {
            items[dimensionIndex] = new NumericValue2(dimensions[dimensionIndex]);
        }

        values.Add(new TextValueKey(dimensionsKey), new ArrayValue(items));
        items = new TypedValue[GetIndexTable().Length];
        for (var tableIndex = 0; tableIndex < GetIndexTable().Length; tableIndex++)
        {
            items[tableIndex] = new StringValue2(GetIndexTable()[tableIndex]);
        }

        values.Add(new TextValueKey(indexTableKey), new ArrayValue(items));
        return new PropertyDictionary(values);
    }


    private void LoadProperties(PropertyDictionary properties)
    {
        // Input that is not a dictionary, or a null one, throws an exception with the same
        // resource-string message. After that check every key is optional.
        if (!TypedValue.TryGetDictionary(properties, out var values))
        {
            throw new Exception(ResourceStrings2.GetString(-923451632));
        }
        if (values == null)
        {
            throw new Exception(ResourceStrings2.GetString(-923451632));
        }
        TypedValue value;
        // A missing key, or a value TryGetInt rejects, leaves the current field unchanged; for
        // example, a rejected width keeps the default 1.
        if (values.TryGetValue(new TextValueKey(widthKey), out value))
        {
            int number;
            if (TypedValue.TryGetInt(value, out number))
            {
                SetWidth(number);
            }
        }
        if (values.TryGetValue(new TextValueKey(heightKey), out value))
        {
            int number;
            if (TypedValue.TryGetInt(value, out number))
            {
                SetHeight(number);
            }
        }
        if (values.TryGetValue(new TextValueKey(tagCountKey), out value))
        {
            int number;
            if (TypedValue.TryGetInt(value, out number))
            {
                SetTagCount(number);
            }
        }
        if (values.TryGetValue(new TextValueKey(nameKey), out value))
        {
            string text;
            if (TypedValue.TryGetString(value, out text))
            {
                name = text;
            }
        }
        if (values.TryGetValue(new TextValueKey(labelKey), out value))
        {
            string text;
            if (TypedValue.TryGetString(value, out text))
            {
                SetLabel(text);
            }
        }
        TypedValue[] array;
        // The matrix is updated only from an array of exactly six items. Any item TryGetDouble
        // rejects keeps its previous value, so {2, x, 0, 2, 0, 0} with a bad x gives {2, 0, 0, 2,
        // 0, 0} from the identity default.
        if (values.TryGetValue(new TextValueKey(matrixKey), out value))
        {
            if (TypedValue.TryGetArray(value, out array))
            {
                if (array != null)
                {
                    if (array.Length == matrix.Length)
                    {
                        for (var index = 0; index < array.Length; index++)
                        {
                            double element;
                            if (TypedValue.TryGetDouble(array[index], out element))
                            {
                                matrix[index] = element;
                            }
                        }
                    }
                }
            }
        }
        // Metadata is replaced with a new instance before the lookup, so earlier metadata is
        // dropped even when the key is absent.
        SetMetadata(new BookMetadata());
        if (values.TryGetValue(new TextValueKey(metadataKey), out value))
        {
            if (value is PropertyDictionary bag)
            {
                GetMetadata().LoadPropertyBag(bag);
            }
        }
        // Dimensions follow the same rule as the matrix, with a length of four and a default of
        // zeros.
        if (values.TryGetValue(new TextValueKey(dimensionsKey), out value))
        {
            if (TypedValue.TryGetArray(value, out array))
            {
                if (array != null)
                {
                    if (array.Length == dimensions.Length)
                    {
                        for (var index = 0; index < array.Length; index++)
                        {
                            int element;
                            if (TypedValue.TryGetInt(array[index], out element))
                            {
                                dimensions[index] = element;
                            }
                        }
                    }
                }
            }
        }
        if (values.TryGetValue(new TextValueKey(indexTableKey), out value))
        {
            if (TypedValue.TryGetArray(value, out array))
            {
                if (array != null)
                {
                    // The index table is replaced by a zero-filled array of the incoming length,
                    // so items TryGetInt rejects stay 0. An array of three with a bad middle item
                    // gives {a, 0, c}.
                    SetIndexTable(new int[array.Length]);
                    for (var index = 0; index < array.Length; index++)
                    {
                        int element;
                        if (TypedValue.TryGetInt(array[index], out element))
                        {
                            GetIndexTable()[index] = element;
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Subclasses supply the number written under the version key.
    /// </summary>
    internal abstract int GetVersion();
}
