using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;

/// <summary>
/// Wraps a single IntegerPoint on top of ValueBase3, and bases equality and hashing on both the
/// base comparison and that point.
/// </summary>
internal sealed class ValueWrapper : ValueBase3
{
    private IntegerPoint value;

    internal IntegerPoint GetValue()
    {
        return value;
    }

    internal void SetValue(IntegerPoint newValue)
    {
        value = newValue;
    }

    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-923737073);
        // The resource format string receives two arguments, the base class text first and the
        // wrapped point second.
        return string.Format(format, (object)base.ToString(), (object)GetValue());
    }

    /// <summary>
    /// Both parts must agree: IsSameAs decides the base side first, and only then is the point
    /// compared. object.Equals treats two null points as equal and a null against a non-null as
    /// unequal.
    /// </summary>
    protected bool HasSameValue(ValueWrapper other)
    {
        if (!IsSameAs(other))
        {
            return false;
        }
        return object.Equals(value, other.value);
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        // Requiring the exact runtime type, rather than an is-check, guarantees the cast below
        // cannot throw.
        if (obj.GetType() != GetType())
        {
            return false;
        }
        return HasSameValue((ValueWrapper)obj);
    }

    public override int GetHashCode()
    {
        // Multiplying the base hash by 397 before the XOR mixes the two parts. A null point
        // contributes 0, which matches Equals treating two null points as equal.
        int hash = base.GetHashCode() * 397;
        return hash ^ (value != null ? value.GetHashCode() : 0);
    }
}

internal sealed class StreamReaderWrapper : FrameReader
{
    /// <summary>
    /// The stream argument is not read. The caller's key is replaced through the ref with a
    /// BufferedReader built around the previous key, and the call reports success every time.
    /// </summary>
    internal override bool TryReadFrame(ref FileCacheKey key, Stream stream)
    {
        BufferedReader reader = new BufferedReader(key);
        key = reader;
        return true;
    }
}

internal sealed class BinaryValueSerializer : BinaryWritableBase
{
    internal override void WriteTo(KindedBase item, BinaryWriter writer)
    {
        // The item must be a ValueSet or the cast throws. The flags are written before the values
        // array, so that is the byte order of the output.
        ValueSet set = (ValueSet)item;
        writer.Write(set.GetFlags());
        BinaryArrayHelper.WriteSingleArray(set.GetValues(), writer);
    }
}

internal sealed class NodeTextSerializer : ForwardingHandler
{
    protected override void Process(FileCacheKey key, DeviceContext context)
    {
        // The key must be a WrappedValue3. Its wrapped value is converted to a color and set as
        // the context's foreground color.
        WrappedValue3 wrapped = (WrappedValue3)key;
        context.SetForegroundColor(wrapped.GetWrappedValue().ToColor());
    }
}

internal sealed class ProviderHolder : ContextCommand
{
    private readonly RecordHandlerBase2 target;

    public ProviderHolder()
    {
        // The target is created once with a back-reference to this holder, so GetTarget returns
        // the same instance on every call.
        target = new RasterOperation2(this);
    }

    [SpecialName]
    public override RecordHandlerBase2 GetTarget()
    {
        return target;
    }
}

internal sealed class ItemHolder : ShapeRecord5
{
    private LineFormat item;

    internal LineFormat GetItem()
    {
        return item;
    }

    internal void SetItem(LineFormat newItem)
    {
        item = newItem;
    }
}

internal sealed class HeaderSerializer : SizedRecordWriter3
{
    protected override bool WriteRecord(RecordBase3 record, BinaryWriter writer)
    {
        // The record must be a BinaryPayload2. Its data is written as-is and the method reports
        // success unconditionally.
        BinaryPayload2 payload = (BinaryPayload2)record;
        writer.Write(payload.GetData());
        return true;
    }
}

internal sealed class LengthSplitter : SegmentProvider
{
    /// <summary>
    /// Moves children from the front of the source into a clone while the clone stays under
    /// maxLength. It returns the clone followed by the remainder, or only the source when nothing
    /// moved.
    /// </summary>
    public override PlacedElement[] Subdivide(float maxLength, PlacedElement element)
    {
        List<PlacedElement> result = new List<PlacedElement>();
        IndexedShape source = (IndexedShape)element;
        bool moved = false;
        IndexedShape head = (IndexedShape)source.Clone6();
        // If the clone already reaches maxLength, no child is moved and the element comes back
        // unsplit.
        if (head.GetTotalWidth() < maxLength)
        {
            while (source.GetCount() > 0)
            {
                // The position is saved before AddChild so it can be put back if the child has to
                // be returned to the source.
                PlacedElement child = source.GetChild(0);
                Offset2D position = child.GetPosition();
                head.AddChild(child);
                // For example, with maxLength 10 and each child adding 4 to the width, the clone
                // reaches 4 and then 8. The third child pushes it to 12, so that child is removed
                // from the clone, its position restored, and it stays as the source's first child.
                if (head.GetTotalWidth() >= maxLength)
                {
                    head.RemoveChildAt(head.GetCount() - 1);
                    child.SetPosition(position);
                    break;
                }
                // The child leaves the source only after it is known to fit. If every child fits,
                // the source ends with zero children but is still returned.
                source.RemoveChildAt(0);
                moved = true;
            }
        }
        if (moved)
        {
            result.Add((PlacedElement)head);
        }
        result.Add((PlacedElement)source);
        return result.ToArray();
    }
}

internal sealed class BoundsCalculator : BoundsCalculatorBase
{
    /// <summary>
    /// Accumulates the cross products of the vectors from the point at index to pairs of points
    /// chosen for each cursor step, then writes the three components into result. The result array
    /// needs at least three slots. If the cursor starts at its end, all three slots receive zero.
    /// </summary>
    public override void ComputeBounds(int index, int[] result)
    {
        ValueSource2 source = BoundsSource.GetSource();
        CadChainCursor cursor = CadChainCursor.CreateFromValue(source, index);
        Range2 origin = GetPoint(index);
        Range2 sum = default(Range2);
        while (!cursor.IsAtEnd())
        {
            int first;
            int second;
            // In Fast mode both points are derived from index, not from the cursor. Every
            // iteration therefore adds the same cross product, and the sum is that product times
            // the number of cursor steps.
            if (mode == BoundsMode.Fast)
            {
                first = source.AdjustToMultipleOfThree(index);
                second = source.ComputeOffset(index);
            }
            else
            {
                first = source.AdjustToMultipleOfThree(cursor.GetCurrent());
                second = source.ComputeOffset(cursor.GetCurrent());
            }
            Range2 firstPoint = GetPoint(first);
            Range2 secondPoint = GetPoint(second);
            Range2 toFirst = NumericHelpers.SubtractVectors(firstPoint, origin);
            Range2 toSecond = NumericHelpers.SubtractVectors(secondPoint, origin);
            Range2 normal = NumericHelpers.Cross(toFirst, toSecond);
            sum = NumericHelpers.AddVectors(sum, normal);
            cursor.Advance();
        }
        // The limit is 2^29. Scaling only happens when the norm is larger than that.
        long limit = 536870912L;
        // Fast and Precise mode both compare the full long norm.
        long norm = NumericHelpers.ManhattanNorm(sum);
        if (norm > limit)
        {
            // The divisor is the integer quotient of norm over limit. For norm = 3 × 2^29 the
            // divisor is 3. For norm = 2^29 + 1 the divisor is 1, so the vector is passed through
            // DivideVector with a divisor of 1.
            long divisor = norm / limit;
            sum = NumericHelpers.DivideVector(sum, divisor);
        }
        // The long components are narrowed with unchecked casts into begin, finish and stride
        // order.
        result[0] = (int)sum.begin;
        result[1] = (int)sum.finish;
        result[2] = (int)sum.stride;
    }

    public override bool TrySetMode(BoundsMode newMode)
    {
        // Only Fast and Precise are accepted. Any other value leaves the current mode unchanged
        // and returns false.
        if (newMode == BoundsMode.Fast)
        {
            mode = newMode;
            return true;
        }
        if (newMode == BoundsMode.Precise)
        {
            mode = newMode;
            return true;
        }
        return false;
    }
}

internal abstract class FormatHandler : FontSource
{
    private string name;
    private CodedValue code;

    protected FormatHandler(string name)
    {
        this.name = name;
    }

    protected FormatHandler(string name, CodedValue code)
  : this(name)
    {
        this.code = code;
    }

    /// <summary>
    /// The name is lowercased with the current culture and compared against resource keys in order,
    /// so the first match wins. The handler keeps the original, un-lowercased name. An unknown key
    /// returns null, and a null name throws when ToLower is called.
    /// </summary>
    public static FormatHandler Create(string name)
    {
        string key = name.ToLower();
        if (key == ResourceStrings2.GetString(-923302736))
        {
            return new ThresholdMatcher(name);
        }
        if (key == ResourceStrings2.GetString(-923509449))
        {
            return new CountMatchFilter(name);
        }
        if (key == ResourceStrings2.GetString(-923509499))
        {
            return new CountFilter(name);
        }
        if (key == ResourceStrings2.GetString(-923523259))
        {
            return new ValidityCheck(name);
        }
        return null;
    }

    /// <summary>
    /// Recognises a larger key set than the single-argument overload and passes the code through to
    /// every handler it builds. Unmatched names return null.
    /// </summary>
    public static FormatHandler Create(string name, CodedValue code)
    {
        string key = name.ToLower();
        if (key == ResourceStrings2.GetString(-923301025))
        {
            return new ThresholdChecker(name, code);
        }
        if (key == ResourceStrings2.GetString(-923513453))
        {
            return new ThresholdFilter(name, code);
        }
        if (key == ResourceStrings2.GetString(-923513420))
        {
            return new ThresholdFilter5(name, code);
        }
        if (key == ResourceStrings2.GetString(-923301044))
        {
            return new ZeroValueMatcher(name, code);
        }
        if (key == ResourceStrings2.GetString(-923513468))
        {
            return new LessOrEqualRule(name, code);
        }
        if (key == ResourceStrings2.GetString(-923517550))
        {
            return new ThresholdCondition(name, code);
        }
        if (key == ResourceStrings2.GetString(-923509484))
        {
            return new ZeroWidthShape(name, code);
        }
        if (key == ResourceStrings2.GetString(-923509023))
        {
            return new ShapeFilter(name, code);
        }
        if (key == ResourceStrings2.GetString(-923508998))
        {
            return new GreaterOrEqualRule(name, code);
        }
        if (key == ResourceStrings2.GetString(-923509037))
        {
            return new ZeroWidthFilter(name, code);
        }
        if (key == ResourceStrings2.GetString(-923509073))
        {
            return new LimitChecker(name, code);
        }
        if (key == ResourceStrings2.GetString(-923509113))
        {
            return new SizeFilter(name, code);
        }
        if (key == ResourceStrings2.GetString(-923386598))
        {
            return new ObjectMatcher2(name, code);
        }
        if (key == ResourceStrings2.GetString(-923509089))
        {
            return new RatioCondition(name, code);
        }
        if (key == ResourceStrings2.GetString(-923509140))
        {
            return new AspectRatioConstraint(name, code);
        }
        if (key == ResourceStrings2.GetString(-923302736))
        {
            return new ThresholdMatcher(name, code);
        }
        if (key == ResourceStrings2.GetString(-923509182))
        {
            return new DepthFilter(name, code);
        }
        if (key == ResourceStrings2.GetString(-923509166))
        {
            return new SizeLimitFilter(name, code);
        }
        if (key == ResourceStrings2.GetString(-923509449))
        {
            return new CountMatchFilter(name, code);
        }
        if (key == ResourceStrings2.GetString(-923509499))
        {
            return new CountFilter(name, code);
        }
        if (key == ResourceStrings2.GetString(-923509214))
        {
            return new FloatValueFilter(name, code);
        }
        if (key == ResourceStrings2.GetString(-923509199))
        {
            return new ThresholdFilter2(name, code);
        }
        if (key == ResourceStrings2.GetString(-923509236))
        {
            return new ThresholdFilter3(name, code);
        }
        if (key == ResourceStrings2.GetString(-923508761))
        {
            return new OwnerMatchFilter(name, code);
        }
        if (key == ResourceStrings2.GetString(-923523259))
        {
            return new ValidityCheck(name, code);
        }
        return null;
    }

    [SpecialName]
    public override string GetName()
    {
        // Produces the name in parentheses. When a code is present, its built name is inserted
        // before the closing parenthesis using a resource format string.
        StringBuilder builder = new StringBuilder();
        builder.Append('(');
        builder.Append(name);
        if (code != null)
        {
            builder.AppendFormat(ResourceStrings2.GetString(-923508756), (object)code.BuildName());
        }
        builder.Append(')');
        return builder.ToString();
    }
}

/// <summary>
/// ReadFrom and WriteTo form a pair over Label alone. Tag, Flags, Weight and Position are neither
/// read nor written by them.
/// </summary>
internal struct RecordData
{
    public string Label;
    public string Tag;
    public uint Flags;
    public float Weight;
    public ZenviNor.Vector3F Position;

    public void ReadFrom(ArithmeticBitReader reader)
    {
        reader.ReadString(out Label);
    }

    public void WriteTo(RangeEncoder encoder)
    {
        encoder.WriteString(Label);
    }
}

[StringValue]
internal sealed class KeyConstants
{
    /// <summary>
    /// These values are resolved once, when the type is initialised, and never change afterwards.
    /// </summary>
    public static readonly string KeyPrimary = ResourceStrings2.GetString(-923327130);
    public static readonly string KeySecondary = ResourceStrings2.GetString(-923327130);
    public static readonly string KeyTertiary = ResourceStrings2.GetString(-923326498);
}
