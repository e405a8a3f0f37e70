/*
 * Holds two value types. RenderSettings' constructor fixes the default alignment, unit, scale,
 * colour and wrapping, and records whether segments are enabled. SByteValue2 is a ValueNode that
 * stores one sbyte. It accepts boxed numbers through SetValue(object) and copies itself with
 * Clone. Combine overwrites its value and initialization depth from another node, choosing the
 * conversion by that node's type code.
 */
using System;

internal sealed partial class RenderSettings : ILineSpacing {
    private int mSpacing;
    private ColorValue mColor;
    private float mDisplayScale;
    private AlignmentKind2 mAlignment;
    private WrapKind mWrapKind;
    private byte[] mData;
    private RenderSettings.UnitKind mUnitKind;
    private int[] mValues;
    private bool mOrientationVertical;
    private bool mSegmentsAreEnabled;

    /// <summary>
    /// Fields not set here, such as spacing, data and values, keep their defaults of zero or null.
    /// </summary>
    internal RenderSettings(bool segment) {
        mAlignment = AlignmentKind2.None;
        mUnitKind = RenderSettings.UnitKind.Point;
        mDisplayScale = 1f;
        mColor = ColorValue.Empty;
        mWrapKind = WrapKind.None;
        mSegmentsAreEnabled = segment;
        mOrientationVertical = false;
    }
}
internal sealed class SByteValue2 : ValueNode {
    private sbyte mDocNum;

    /// <summary>
    /// The same code 17 is the case in Combine that reads another SByteValue2 by direct copy.
    /// </summary>
    public SByteValue2()
      : base(17) {
    }

    public sbyte GetValue4() {
        return mDocNum;
    }

    public void SetValue(sbyte val) {
        mDocNum = val;
    }

    public override object GetValue() {
        return GetValue4();
    }

    /// <summary>
    /// The listed numeric types are narrowed with casts. In an unchecked context these wrap instead
    /// of failing, so an int of 200 becomes -56.
    /// </summary>
    public override void SetValue(object val) {
        if (val is byte) {
            SetValue((sbyte)(byte)val);
            return;
        }
        if (val is short) {
            SetValue((sbyte)(short)val);
            return;
        }
        if (val is int) {
            SetValue((sbyte)(int)val);
            return;
        }
        if (val is long) {
            SetValue((sbyte)(long)val);
            return;
        }
        if (val is ushort) {
            SetValue((sbyte)(ushort)val);
            return;
        }
        if (val is uint) {
            SetValue((sbyte)(uint)val);
            return;
        }
        if (val is ulong) {
            SetValue((sbyte)(ulong)val);
            return;
        }
        if (val is float) {
            SetValue((sbyte)(float)val);
            return;
        }
        if (val is double) {
            SetValue((sbyte)(double)val);
            return;
        }
        // A boxed sbyte also reaches this line and is kept as is. Null gives 0, and out-of-range
        // values throw OverflowException.
        SetValue(Convert.ToSByte(val));
    }

    public override ValueNode Clone() {
        SByteValue2 result = new SByteValue2();
        result.SetValue(mDocNum);
        // The copy also carries the initialization depth, so it matches the original in both value
        // and depth.
        result.SetInitializationDepth(GetInitializationDepth());
        return result;
    }

    /// <summary>
    /// Mutates and returns this node rather than a new one. The depth is copied from sa before the
    /// switch, so it changes even when an unknown code throws.
    /// </summary>
    public override ValueNode Combine(ValueNode sa) {
        SetInitializationDepth(sa.GetInitializationDepth());
        switch (sa.GetValueType()) {
        case 15:
            SetValue(Convert.ToSByte(((NumericValue)sa).GetNumber()));
            break;
        case 17:
            SetValue(((SByteValue2)sa).GetValue4());
            break;
        case 19:
            // Boxing routes the bool to Convert.ToSByte(object): true gives 1 and false gives 0.
            SetValue(Convert.ToSByte((object)((BooleanValue)sa).GetBoolean()));
            break;
        case 12:
            SetValue((sbyte)((CharValue)sa).GetChar());
            break;
        case 26:
            SetValue((sbyte)((DecimalValue)sa).GetDecimal());
            break;
        case 1:
            SetValue((sbyte)((Int16Value2)sa).GetInt16());
            break;
        case 16:
            SetValue((sbyte)((UInt32Value2)sa).GetUInt32());
            break;
        case 3:
            SetValue((sbyte)((Int64Value3)sa).GetInt64());
            break;
        case 13:
            SetValue((sbyte)((DoubleValue)sa).GetDouble());
            break;
        case 14:
            SetValue((sbyte)((UInt64Value)sa).GetValue3());
            break;
        case 7:
            // Unlike the cast branches, Convert throws OverflowException above 127 instead of
            // wrapping.
            SetValue(System.Convert.ToSByte(((UInt16Value)sa).GetUInt16()));
            break;
        case 0:
            SetValue((sbyte)(int)((PointerValue)sa).GetPointer());
            break;
        case 22:
            SetValue((sbyte)((UInt64Value2)sa).GetUInt64());
            break;
        case 8:
            SetValue((sbyte)((ByteValue)sa).GetByte());
            break;
        default:
            throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
