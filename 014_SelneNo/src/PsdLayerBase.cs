/*
 * Keeps a layer-style descriptor as an ordered array of WmfObjectBase items, with typed getters
 * and setters that work through references to particular items. BuildItems makes a default array
 * with zeroed values. SetFrames takes an existing array, indexes it by each item's handler text,
 * and routes known items into fields through ApplyDefaultHandlers and ReadBounds. Most accessors
 * dereference those fields, so they need BuildItems or SetFrames to have run first.
 * hasVectorMaskField decides whether an extra group of two 16-value numeric arrays exists, and
 * SetLooping adds or removes that group.
 */
using System;

using System.Collections.Generic;

using SelneNo;

using SelneNo.CoreExceptions.ImageFormats;

[Configuration(FormatKind.Serializable)]
[Label]
internal abstract class PsdLayerBase : ImageHeaderBase, IAnimationSettings
{
    /// <summary>
    /// This is the ordered item array returned by both GetFrames and GetChildItems. It stays null
    /// until SetFrames or SetChildItems supplies one, because BuildItems only returns a new array.
    /// </summary>
    [Serialized]
    private WmfObjectBase[] propertiesField;
    
    [Serialized]
    private NamedGroupRecord vectorMaskNewField;
    
    [Serialized]
    private int frameCountField;
    
    [Serialized]
    private int pixelBitsField;
    
    [Serialized]
    private int counterField;
    
    [Serialized]
    private string labelField;
    
    [Serialized]
    private PrefixedValue nameValueField;
    
    /// <summary>
    /// Maps each item's handler text to the item. ResetItemMap empties it, ApplyHandlers fills it,
    /// UpdateTransformDescriptor edits it, and the indexer reads it.
    /// </summary>
    [Serialized]
    private Dictionary<string, WmfObjectBase> propertiesByNameField;
    
    /// <summary>
    /// These four bound items hold the values behind ScaleX, ScaleY, SkewX and SkewY. BuildItems
    /// makes them NumberProperty, while ReadBounds keeps whatever item type the array held.
    /// </summary>
    [Serialized]
    private WmfObjectBase frameBoundsNewProperty;
    
    [Serialized]
    private WmfObjectBase frameBoundsProperty;
    
    [Serialized]
    private WmfObjectBase transformedImageBoundsProperty;
    
    [Serialized]
    private WmfObjectBase originalImageBoundsProperty;
    
    [Serialized]
    private double[] currentMatrixField;
    
    [Serialized]
    private Guid idField;
    
    [Serialized]
    private int mktypeField;
    
    [Serialized]
    private int versionField;
    
    [Serialized]
    private int resolutionField;
    
    [Serialized]
    private BlendModeType blendModeField;
    
    /// <summary>
    /// When true, a transform-descriptor group with two numeric arrays belongs in the item array.
    /// GetDashes and GetWeights throw when it is false.
    /// </summary>
    [Serialized]
    private bool hasVectorMaskField;
    
    [Serialized]
    private LengthUnit unitsField;
    
    [Serialized]
    private DualChildRecord vectorMaskField;
    
    [Serialized]
    private DualChildRecord alphaChannelFlags;
    
    [Serialized]
    private EmfPlusDoubleRecord widthField;
    
    [Serialized]
    private EmfPlusDoubleRecord heightField;
    
    [Serialized]
    private EmfPlusDoubleRecord originalImageHorizontalResolutionProperty;
    
    [Serialized]
    private HeaderRecord2 originalImageBitDepthProperty;
    
    [Serialized]
    private HeaderRecord2 transformedImageBitDepthProperty;
    
    [Serialized]
    private NumericArrayBlock originalTransformMatrix;
    
    [Serialized]
    private NumericArrayBlock transformedTransformMatrix;

    internal abstract void ApplyState();

    /// <summary>
    /// Chaining to the parameterless constructor first sets units, defaults and an empty name map.
    /// Only then are these four fields overridden.
    /// </summary>
    internal PsdLayerBase(Guid id, bool hasVectorMask)
        : this()
    {
        idField = id;
        hasVectorMaskField = hasVectorMask;
        versionField = 1;
        mktypeField = 1;
        resolutionField = 16;
    }

    [DefaultConstructor]
    internal PsdLayerBase()
    {
        unitsField = LengthUnit.Pixels;
        pixelBitsField = 16;
        frameCountField = 3;
        labelField = StringTable.GetString(1523033245);
        nameValueField = new PrefixedValue(StringTable.GetString(1522733845));
        currentMatrixField = new double[8];
        ResetItemMap();
    }

    public int GetFrameCount()
    {
        return frameCountField;
    }

    internal void Depth(int value)
    {
        frameCountField = value;
    }

    public virtual Guid GetId()
    {
        return idField;
    }

    public virtual void SetId(Guid value)
    {
        idField = value;
    }

    public bool GetLooping()
    {
        return hasVectorMaskField;
    }

    /// <summary>
    /// The flag must change before UpdateTransformDescriptor runs, because that method compares it
    /// with whether a descriptor group exists. That step also needs vectorMaskField and the item
    /// array to be non-null.
    /// </summary>
    public void SetLooping(bool value)
    {
        hasVectorMaskField = value;
        UpdateTransformDescriptor();
    }

    public virtual int GetDelay()
    {
        return mktypeField;
    }

    public virtual void SetDelay(int value)
    {
        mktypeField = value;
    }

    public virtual int GetWidth()
    {
        return versionField;
    }

    public virtual void SetWidth(int value)
    {
        versionField = value;
    }

    public virtual int GetHeight()
    {
        return resolutionField;
    }

    public virtual void SetHeight(int value)
    {
        resolutionField = value;
    }

    public virtual BlendModeType GetDisposal()
    {
        return blendModeField;
    }

    public virtual void SetDisposal(BlendModeType value)
    {
        blendModeField = value;
    }

    /// <summary>
    /// The name string only labels the NotSupportedException raised on a unit mismatch. The value
    /// itself comes from frameBoundsProperty.
    /// </summary>
    public double GetScaleX()
    {
        return GetBoundValue(frameBoundsProperty, StringTable.GetString(1522715038));
    }

    public void SetScaleX(double value)
    {
        SetBoundValue(frameBoundsProperty, value);
    }

    public double GetScaleY()
    {
        return GetBoundValue(frameBoundsNewProperty, StringTable.GetString(1522733854));
    }

    public void SetScaleY(double value)
    {
        SetBoundValue(frameBoundsNewProperty, value);
    }

    public double GetSkewX()
    {
        return GetBoundValue(originalImageBoundsProperty, StringTable.GetString(1522733824));
    }

    public void SetSkewX(double value)
    {
        SetBoundValue(originalImageBoundsProperty, value);
    }

    public double GetSkewY()
    {
        return GetBoundValue(transformedImageBoundsProperty, StringTable.GetString(1522734068));
    }

    public void SetSkewY(double value)
    {
        SetBoundValue(transformedImageBoundsProperty, value);
    }

    /// <summary>
    /// Maps ScaleX, ScaleY, SkewX and SkewY to left, top, right and bottom. Math.Round defaults to
    /// round-half-to-even, so 10.5 becomes 10 and 11.5 becomes 12 before the int cast.
    /// </summary>
    public Rectangle GetClipBounds()
    {
        return Rectangle.FromLeftTopRightBottom(
            (int)System.Math.Round(GetScaleX()),
            (int)System.Math.Round(GetScaleY()),
            (int)System.Math.Round(GetSkewX()),
            (int)System.Math.Round(GetSkewY()));
    }

    /// <summary>
    /// Writes the four edges back as doubles in the same order. For NumberProperty items this also
    /// stamps the current units on each one.
    /// </summary>
    public void SetClipBounds(Rectangle value)
    {
        SetScaleX(value.Left);
        SetScaleY(value.Top);
        SetSkewX(value.Right);
        SetSkewY(value.Bottom);
    }

    /// <summary>
    /// Returns the field itself, so writes into the returned array change this layer. SetMatrix
    /// likewise stores the caller's array without copying it.
    /// </summary>
    public virtual double[] GetMatrix()
    {
        return currentMatrixField;
    }

    public virtual void SetMatrix(double[] value)
    {
        currentMatrixField = value;
    }

    /// <summary>
    /// Works only with the flag on. The arrays exist after CreateTransformDescriptor or
    /// ReadTransformDescriptor; otherwise originalTransformMatrix stays null.
    /// </summary>
    public double[] GetDashes()
    {
        if (GetLooping())
        {
            return this.originalTransformMatrix.GetSamples();
        }

        throw new PsdImageException(StringTable.GetString(1522734075));
    }

    /// <summary>
    /// The null check comes before the flag check, so a null argument raises ArgumentNullException
    /// even when the flag is off.
    /// </summary>
    public void SetDashes(double[] value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522733992), StringTable.GetString(1522733981));
        }

        if (!GetLooping())
        {
            throw new PsdImageException(StringTable.GetString(1522733679));
        }

        this.originalTransformMatrix.SetSamples(value);
    }

    public double[] GetWeights()
    {
        if (GetLooping())
        {
            return this.transformedTransformMatrix.GetSamples();
        }

        throw new PsdImageException(StringTable.GetString(1522733596));
    }

    public void SetWeights(double[] value)
    {
        if (null == value)
        {
            throw new ArgumentNullException(StringTable.GetString(1522733763), StringTable.GetString(1522733748));
        }

        if (!GetLooping())
        {
            throw new PsdImageException(StringTable.GetString(1522733696));
        }

        this.transformedTransformMatrix.SetSamples(value);
    }

    /// <summary>
    /// There is no flag check here, unlike GetDashes, so this needs originalTransformMatrix to have
    /// been created or read.
    /// </summary>
    public LengthUnit GetBlend()
    {
        return this.originalTransformMatrix.GetTransformData();
    }

    public void SetBlend(LengthUnit value)
    {
        this.originalTransformMatrix.SetTransformData(value);
    }

    public LengthUnit GetCompose()
    {
        return this.transformedTransformMatrix.GetTransformData();
    }

    public void SetCompose(LengthUnit value)
    {
        this.transformedTransformMatrix.SetTransformData(value);
    }

    /// <summary>
    /// Returns a fixed constant that does not depend on the layer's state.
    /// </summary>
    public override int GetSignature()
    {
        return 943868237;
    }

    /// <summary>
    /// Time, time scale and opacity are the weights of the width, height and horizontal-resolution
    /// records. BuildItems starts all three at 0.
    /// </summary>
    public double GetTime()
    {
        return this.widthField.GetWeight();
    }

    public void SetTime(double value)
    {
        this.widthField.SetWeight(value);
    }

    public double GetTimeScale()
    {
        return this.heightField.GetWeight();
    }

    public void SetTimeScale(double value)
    {
        this.heightField.SetWeight(value);
    }

    public double GetOpacityValue()
    {
        return this.originalImageHorizontalResolutionProperty.GetWeight();
    }

    public void SetOpacityValue(double value)
    {
        this.originalImageHorizontalResolutionProperty.SetWeight(value);
    }

    /// <summary>
    /// Repeat and loop count are the header flags of the two bit-depth records, which BuildItems
    /// sets to 4.
    /// </summary>
    public int GetRepeat()
    {
        return this.originalImageBitDepthProperty.GetHeaderFlags();
    }

    public void SetRepeat(int value)
    {
        this.originalImageBitDepthProperty.SetHeaderFlags(value);
    }

    public int GetLoopCount()
    {
        return this.transformedImageBitDepthProperty.GetHeaderFlags();
    }

    public void SetLoopCount(int value)
    {
        this.transformedImageBitDepthProperty.SetHeaderFlags(value);
    }

    public virtual WmfObjectBase[] GetFrames()
    {
        return propertiesField;
    }

    /// <summary>
    /// Replacing the array also discards the old name map and reruns the default handlers. Those
    /// handlers rebind every field and throw PsdImageException if a required item is missing.
    /// </summary>
    public virtual void SetFrames(WmfObjectBase[] value)
    {
        propertiesField = value;
        ResetItemMap();
        ApplyDefaultHandlers();
    }

    /// <summary>
    /// Compares the right child text of alphaChannelFlags with the string that SetProtected writes
    /// for true. BuildItems passes that same string as the record's last argument.
    /// </summary>
    internal bool IsProtected()
    {
        return alphaChannelFlags.GetRightChild().GetText() == StringTable.GetString(1522714677);
    }

    internal void SetProtected(bool value)
    {
        alphaChannelFlags.SetRightChild(value ? new PrefixedValue(StringTable.GetString(1522714677)) : new PrefixedValue(StringTable.GetString(1522722038)));
    }

    internal string GetLabel()
    {
        return labelField;
    }

    internal void SetLabel(string value)
    {
        labelField = value;
    }

    internal PrefixedValue GetNameValue()
    {
        return nameValueField;
    }

    /// <summary>
    /// Null is rejected, so GetNameValue keeps returning a non-null value after construction.
    /// </summary>
    internal void SetNameValue(PrefixedValue value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522732343));
        }

        nameValueField = value;
    }

    internal int GetCounter()
    {
        return counterField;
    }

    internal void SetCounter(int value)
    {
        counterField = value;
    }

    internal int GetPixelBits()
    {
        return pixelBitsField;
    }

    internal void SetPixelBits(int value)
    {
        pixelBitsField = value;
    }

    internal LengthUnit GetColorMode()
    {
        return unitsField;
    }

    internal void SetColorMode(LengthUnit value)
    {
        unitsField = value;
    }

    internal virtual WmfObjectBase[] GetChildItems()
    {
        return propertiesField;
    }

    /// <summary>
    /// Unlike SetFrames, this replaces the array without rebuilding the name map or rebinding
    /// fields, so both can still point at the old items.
    /// </summary>
    internal virtual void SetChildItems(WmfObjectBase[] value)
    {
        propertiesField = value;
    }

    /// <summary>
    /// Returns false when SetFrames supplied the top item as another type, such as an
    /// EmfPlusDoubleRecord, which GetBoundValue also accepts.
    /// </summary>
    internal bool HasNumericTop()
    {
        return this.frameBoundsNewProperty is NumberProperty;
    }

    /// <summary>
    /// Unknown names give null instead of an exception. Keys are handler texts recorded by
    /// ApplyHandlers, so names inside the bounds group are present too once ReadBounds has run.
    /// </summary>
    internal WmfObjectBase this[string name]
    {
        get
        {
            if (propertiesByNameField.ContainsKey(name))
            {
                return propertiesByNameField[name];
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// object.Equals treats two nulls as equal and a single null as unequal, so only a real
    /// mismatch throws.
    /// </summary>
    internal static void RequireEqual(object value1, object value2, string message)
    {
        if (!object.Equals(value1, value2))
        {
            throw new PsdImageException(message);
        }
    }

    internal void ResetItemMap()
    {
        propertiesByNameField = new Dictionary<string, WmfObjectBase>();
    }

    /// <summary>
    /// Builds a fresh array of eight items, or nine with the flag on: vector mask record, alpha
    /// flags record, width, the group of four bounds, height, horizontal resolution, two bit-depth
    /// headers, and optionally the transform descriptor. It rebinds all fields but neither stores
    /// the array nor fills the name map; the array is only returned.
    /// </summary>
    internal WmfObjectBase[] BuildItems()
    {
        var properties = new List<WmfObjectBase>(9);
        // The four bounds are created alike: aykb gets 0 and ayjz gets unitsField, the same calls
        // SetBoundValue makes.
        var frameBoundsNew = new NumberProperty(new PrefixedValue(StringTable.GetString(1522715011)));
        frameBoundsNew.aykb(0d);
        frameBoundsNew.ayjz(unitsField);
        this.frameBoundsNewProperty = frameBoundsNew;
        var frameBounds = new NumberProperty(new PrefixedValue(StringTable.GetString(1522715038)));
        frameBounds.aykb(0d);
        frameBounds.ayjz(unitsField);
        this.frameBoundsProperty = frameBounds;
        var transformedImageBounds = new NumberProperty(new PrefixedValue(StringTable.GetString(1522714745)));
        transformedImageBounds.aykb(0d);
        transformedImageBounds.ayjz(unitsField);
        this.transformedImageBoundsProperty = transformedImageBounds;
        var originalImageBounds = new NumberProperty(new PrefixedValue(StringTable.GetString(1522714740)));
        originalImageBounds.aykb(0d);
        originalImageBounds.ayjz(unitsField);
        this.originalImageBoundsProperty = originalImageBounds;
        // The last argument encodes the flag as one of two strings. These are the same two that
        // UpdateTransformDescriptor writes as the right child and ReadTransformDescriptor
        // compares.
        properties.Add(vectorMaskField = new DualChildRecord(new PrefixedValue(StringTable.GetString(1522732344)), new PrefixedValue(StringTable.GetString(1522732344)), new PrefixedValue(GetLooping() ? StringTable.GetString(1522732313) : StringTable.GetString(1522732328))));
        properties.Add(alphaChannelFlags = new DualChildRecord(new PrefixedValue(StringTable.GetString(1522732296)), new PrefixedValue(StringTable.GetString(1522714688)), new PrefixedValue(StringTable.GetString(1522714677))));
        widthField = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522732539)));
        widthField.SetWeight(0d);
        properties.Add(widthField);
        // The group's children are the same four objects held in the fields, so later bound
        // setters change what this group contains.
        properties.Add(new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522694582)), new PrefixedValue(StringTable.GetString(1522732523)), StringTable.GetString(1523033245), new WmfObjectBase[] { this.frameBoundsNewProperty, this.frameBoundsProperty, this.transformedImageBoundsProperty, this.originalImageBoundsProperty }));
        heightField = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522732508)));
        heightField.SetWeight(0d);
        properties.Add(heightField);
        originalImageHorizontalResolutionProperty = new EmfPlusDoubleRecord(new PrefixedValue(StringTable.GetString(1522732490)));
        originalImageHorizontalResolutionProperty.SetWeight(0d);
        properties.Add(originalImageHorizontalResolutionProperty);
        originalImageBitDepthProperty = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522732463)));
        originalImageBitDepthProperty.SetHeaderFlags(4);
        properties.Add(originalImageBitDepthProperty);
        transformedImageBitDepthProperty = new HeaderRecord2(new PrefixedValue(StringTable.GetString(1522732434)));
        transformedImageBitDepthProperty.SetHeaderFlags(4);
        properties.Add(transformedImageBitDepthProperty);
        if (hasVectorMaskField)
        {
            properties.Add(CreateTransformDescriptor());
        }
        return properties.ToArray();
    }

    internal void ApplyHandlers(string errorSource, WmfObjectBase[] properties, Dictionary<string, Action<WmfObjectBase>> handlers)
    {
        ApplyHandlers(errorSource, properties, handlers, null);
    }

    /// <summary>
    /// Records each item in the name map under its handler text and runs the matching handler.
    /// Items with no handler hit KeyNotFoundException and are skipped, but they are still indexed.
    /// A failed cast inside a handler is rethrown as PsdImageException naming the key and source. A
    /// later item with the same text overwrites the earlier map entry.
    /// </summary>
    internal void ApplyHandlers(string errorSource, WmfObjectBase[] properties, Dictionary<string, Action<WmfObjectBase>> handlers, string[] except)
    {
        List<string> restProperties = new List<string>(handlers.Keys);
        foreach (var p in properties)
        {
            var key = p.GetHandler().GetText();
            propertiesByNameField[key] = p;
            restProperties.Remove(key);
            try
            {
                handlers[key](p);
            }
            catch (KeyNotFoundException)
            {
                continue;
            }
            catch (InvalidCastException ex)
            {
                throw new PsdImageException(string.Format(StringTable.GetString(1522732417), key, errorSource), ex);
            }
        }

        // Names in except are optional, so their absence is not an error.
        if (except != null)
        {
            foreach (var key in except)
            {
                restProperties.Remove(key);
            }
        }

        // Any handler name that no item matched counts as missing. Example: handlers A, B and C
        // over items A and C with no except leave B, so the exception lists B. Trailing NUL
        // characters are cut from the source name first.
        if (restProperties.Count > 0)
        {
            throw new PsdImageException(string.Format(StringTable.GetString(1522732049), errorSource.TrimEnd(new char[] { '\0' }), string.Join(StringTable.GetString(1522929999), restProperties.ToArray())));
        }
    }

    /// <summary>
    /// There are nine handlers, and only the transform descriptor is listed in except, so the other
    /// eight items must all be present. The descriptor handler reads vectorMaskField, so the vector
    /// mask item must come earlier in the array for the flag to match it.
    /// </summary>
    internal void ApplyDefaultHandlers()
    {
        ApplyHandlers(StringTable.GetString(1522733845), GetChildItems(), new Dictionary<string, Action<WmfObjectBase>>() { { StringTable.GetString(1522694582), (c) =>
        {
            OnBoundsDescriptor(c);
        }
        }, { StringTable.GetString(1522732344), (c) =>
        {
            vectorMaskField = (DualChildRecord)c;
        }
        }, { StringTable.GetString(1522732296), (c) =>
        {
            OnAlphaChannelFlags(c);
        }
        }, { StringTable.GetString(1522732539), (c) =>
        {
            OnWidth(c);
        }
        }, { StringTable.GetString(1522732508), (c) =>
        {
            OnHeight(c);
        }
        }, { StringTable.GetString(1522732490), (c) =>
        {
            originalImageHorizontalResolutionProperty = (EmfPlusDoubleRecord)c;
        }
        }, { StringTable.GetString(1522732463), (c) =>
        {
            OnOriginalBitDepth(c);
        }
        }, { StringTable.GetString(1522732434), (c) =>
        {
            OnTransformedBitDepth(c);
        }
        }, { StringTable.GetString(1522732268), (c) =>
        {
            OnTransformDescriptor(c);
        }
        }, }, new string[] { StringTable.GetString(1522732268) });
    }

    /// <summary>
    /// EmfPlusDoubleRecord values are returned directly. Anything else is cast to NumberProperty,
    /// which fails with InvalidCastException for other types. Its units must also equal unitsField,
    /// or a NotSupportedException names the property.
    /// </summary>
    private double GetBoundValue(WmfObjectBase property, string name)
    {
        if (property is EmfPlusDoubleRecord doubleRecord)
        {
            return doubleRecord.GetWeight();
        }
        else
        {
            var numberProperty = (NumberProperty)property;
            if (numberProperty.ayjy() == this.unitsField)
            {
                return numberProperty.ayka();
            }
            else
            {
                throw new NotSupportedException(string.Format(StringTable.GetString(1522732231), name, numberProperty.ayjy(), this.unitsField));
            }
        }
    }

    /// <summary>
    /// For a NumberProperty, aykb receives the value and ayjz receives unitsField. No unit
    /// conversion is applied to the value.
    /// </summary>
    private void SetBoundValue(WmfObjectBase property, double value)
    {
        if (property is EmfPlusDoubleRecord doubleRecord)
        {
            doubleRecord.SetWeight(value);
            return;
        }

        var numberProperty = (NumberProperty)property;
        numberProperty.aykb(value);
        numberProperty.ayjz(this.unitsField);
    }

    /// <summary>
    /// Makes two zeroed 16-element arrays in the current units, nests them in a container, and
    /// wraps that container in a group. The group uses the same name that ApplyDefaultHandlers
    /// lists as optional, and it is kept in vectorMaskNewField.
    /// </summary>
    private NamedGroupRecord CreateTransformDescriptor()
    {
        this.originalTransformMatrix = new NumericArrayBlock(new PrefixedValue(StringTable.GetString(1522714677)), this.unitsField, new double[16]);
        this.transformedTransformMatrix = new NumericArrayBlock(new PrefixedValue(StringTable.GetString(1522722038)), this.unitsField, new double[16]);
        WmfObjectBase[] matrixDescriptorProperties = new WmfObjectBase[] { this.originalTransformMatrix, this.transformedTransformMatrix };
        var matrixDescriptor = new ChildContainerBlock(StringTable.GetString(1522732921), StringTable.GetString(1522732904), matrixDescriptorProperties);
        vectorMaskNewField = new NamedGroupRecord(new PrefixedValue(StringTable.GetString(1522732268)), new PrefixedValue(StringTable.GetString(1522732268)), StringTable.GetString(1523033245), new WmfObjectBase[] { matrixDescriptor });
        return vectorMaskNewField;
    }

    /// <summary>
    /// Syncs the item array with the flag. If the flag is on and no descriptor exists, one is added
    /// at the end; if the flag is off and one exists, it is removed; any other combination returns
    /// unchanged. Existence is judged by vectorMaskNewField, not by searching the array.
    /// </summary>
    private void UpdateTransformDescriptor()
    {
        bool property = vectorMaskNewField != null;
        var propertyCount = GetChildItems().Length;
        var newLength = propertyCount;
        bool conversionTo = false;
        if (hasVectorMaskField && !property)
        {
            vectorMaskField.SetRightChild(new PrefixedValue(StringTable.GetString(1522732313)));
            // Dictionary.Add throws ArgumentException if that name is already in the map.
            propertiesByNameField.Add(StringTable.GetString(1522732268), CreateTransformDescriptor());
            newLength++;
        }
        else if (!hasVectorMaskField && property)
        {
            vectorMaskField.SetRightChild(new PrefixedValue(StringTable.GetString(1522732328)));
            propertiesByNameField.Remove(StringTable.GetString(1522732268));
            vectorMaskNewField = null;
            newLength--;
            conversionTo = true;
        }
        else
        {
            return;
        }

        // Example: adding to 8 items gives 9. Indices 0 to 7 copy the old items, and at i = 8 the
        // index reaches propertyCount, so the new descriptor goes last. Removing from 9 items with
        // the descriptor last copies indices 0 to 7 and never reaches it.
        var newProperties = new WmfObjectBase[newLength];
        var oldProperties = GetChildItems();
        var j = 0;
        for (var i = 0; i < newLength; i++)
        {
            if (!(conversionTo && oldProperties[j].GetHandler().GetText() == StringTable.GetString(1522732268)))
            {
                newProperties[i] = i >= propertyCount ? vectorMaskNewField : oldProperties[j++];
            }
        }

        SetChildItems(newProperties);
    }

    /// <summary>
    /// The flag is recomputed from the vector mask record's right child, overriding whatever a
    /// constructor or setter set. Only then are the two arrays looked up by name inside the group's
    /// first child, which must be a ChildContainerBlock. Other names are ignored.
    /// </summary>
    private void ReadTransformDescriptor(NamedGroupRecord vsobjLD)
    {
        vectorMaskNewField = vsobjLD;
        hasVectorMaskField = vectorMaskField.GetRightChild().GetText() == StringTable.GetString(1522732313);
        if (hasVectorMaskField)
        {
            foreach (var property in ((ChildContainerBlock)vsobjLD.GetChildren()[0]).GetChildren())
            {
                if (property.GetHandler().GetText() == StringTable.GetString(1522714677))
                {
                    this.originalTransformMatrix = (NumericArrayBlock)property;
                }
                else if (property.GetHandler().GetText() == StringTable.GetString(1522722038))
                {
                    this.transformedTransformMatrix = (NumericArrayBlock)property;
                }
            }
        }
    }

    /// <summary>
    /// All four bounds are required, because no except list is given. Units come from the top bound
    /// when it is a NumberProperty and fall back to pixels otherwise. The other three bounds are
    /// then checked against those units.
    /// </summary>
    private void ReadBounds(NamedGroupRecord vectorStrokeData)
    {
        ApplyHandlers(StringTable.GetString(1522694582), vectorStrokeData.GetChildren(), new Dictionary<string, Action<WmfObjectBase>>() { { StringTable.GetString(1522715011), (p) =>
        {
            OnFrameBoundsNew(p);
        }
        }, { StringTable.GetString(1522715038), (p) =>
        {
            OnFrameBounds(p);
        }
        }, { StringTable.GetString(1522714745), (p) =>
        {
            transformedImageBoundsProperty = p;
        }
        }, { StringTable.GetString(1522714740), (p) =>
        {
            OnOriginalImageBounds(p);
        }
        }});
        unitsField = (frameBoundsNewProperty as NumberProperty)?.ayjy() ?? LengthUnit.Pixels;
        ValidateBoundUnits();
    }

    /// <summary>
    /// Only NumberProperty items are checked, and other types pass. The top bound is skipped
    /// because ReadBounds took the units from it.
    /// </summary>
    private void ValidateBoundUnits()
    {
        if (originalImageBoundsProperty is NumberProperty originalImageBoundsNumber && originalImageBoundsNumber.ayjy() != this.unitsField)
        {
            throw new NotSupportedException(string.Format(StringTable.GetString(1522732231), StringTable.GetString(1522733824), originalImageBoundsNumber.ayjy(), this.unitsField));
        }

        if (transformedImageBoundsProperty is NumberProperty transformedImageBoundsNumber && transformedImageBoundsNumber.ayjy() != this.unitsField)
        {
            throw new NotSupportedException(string.Format(StringTable.GetString(1522732231), StringTable.GetString(1522734068), transformedImageBoundsNumber.ayjy(), this.unitsField));
        }

        if (frameBoundsProperty is NumberProperty frameBoundsNumber && frameBoundsNumber.ayjy() != this.unitsField)
        {
            throw new NotSupportedException(string.Format(StringTable.GetString(1522732231), StringTable.GetString(1522715038), frameBoundsNumber.ayjy(), this.unitsField));
        }
    }

    /// <summary>
    /// Each handler casts its argument, so a wrong item type throws InvalidCastException, which
    /// ApplyHandlers wraps with the key and source. Exceptions from the nested ReadBounds pass
    /// through unchanged.
    /// </summary>
    private void OnBoundsDescriptor(WmfObjectBase p)
    {
        ReadBounds((NamedGroupRecord)p);
    }

    private void OnAlphaChannelFlags(WmfObjectBase p)
    {
        alphaChannelFlags = (DualChildRecord)p;
    }

    private void OnWidth(WmfObjectBase p)
    {
        widthField = (EmfPlusDoubleRecord)p;
    }

    private void OnHeight(WmfObjectBase p)
    {
        heightField = (EmfPlusDoubleRecord)p;
    }

    private void OnOriginalBitDepth(WmfObjectBase p)
    {
        originalImageBitDepthProperty = (HeaderRecord2)p;
    }

    private void OnTransformedBitDepth(WmfObjectBase p)
    {
        transformedImageBitDepthProperty = (HeaderRecord2)p;
    }

    /// <summary>
    /// ReadTransformDescriptor indexes the group's first child, so with the flag on, a descriptor
    /// with no children throws IndexOutOfRangeException.
    /// </summary>
    private void OnTransformDescriptor(WmfObjectBase p)
    {
        ReadTransformDescriptor((NamedGroupRecord)p);
    }

    private void OnFrameBoundsNew(WmfObjectBase ga)
    {
        frameBoundsNewProperty = ga;
    }

    private void OnFrameBounds(WmfObjectBase ga)
    {
        frameBoundsProperty = ga;
    }

    private void OnOriginalImageBounds(WmfObjectBase ga)
    {
        originalImageBoundsProperty = ga;
    }
}
