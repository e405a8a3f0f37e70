/*
 * Represents a transform property value through a kind byte. 0 is None, 1 holds a non-empty list
 * of transform functions, and 2 to 4 are Inherit, Initial and Unset. GetValueText prints the
 * keyword text or joins the functions with single spaces, and Serialize wraps that text through
 * MarkupWriter. Every equality entry point funnels into AreEqual, which compares kinds and, for
 * kind 1, each function pair in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
internal sealed class TransformValue : ITextNode, ITextSerializer, IEquatable<ITextNode>, IEquatable<TransformValue>
{
    public const string Name = "transform";
    private readonly byte kind;
    /// <summary>
    /// Only the two public constructors set this field. The keyword instances leave it null, so
    /// only kind 1 may read it.
    /// </summary>
    private readonly NonEmptyList2<IValueNode> functions;
    private TransformValue(byte value)
    {
        kind = value;
    }
    public TransformValue(IValueNode function)
    {
        if (function == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678580731));
        }
        kind = 1;
        functions = new NonEmptyList2<IValueNode>(function);
    }
    /// <summary>
    /// Only null is checked here; whether an empty list is accepted is left to NonEmptyList2.
    /// </summary>
    public TransformValue(IList<IValueNode> list)
    {
        if (list == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678580720));
        }
        kind = 1;
        functions = new NonEmptyList2<IValueNode>(list);
    }
    public static readonly TransformValue None = new TransformValue((byte) 0);
    public static readonly TransformValue Inherit = new TransformValue((byte) 2);
    public static readonly TransformValue Initial = new TransformValue((byte) 3);
    public static readonly TransformValue Unset = new TransformValue((byte) 4);
    public string ComponentName()
    {
        return StringTable.Lookup(678437299);
    }
    public bool HasContent()
    {
        return false;
    }
    public ValueKind2 GetValueKind()
    {
        return ValueKind2.Transform;
    }
    public bool IsDefault()
    {
        return kind == 0;
    }
    public bool IsKeyword()
    {
        return kind >= 2 && kind <= 4;
    }
    /// <summary>
    /// Throws for None and the keyword values, since they carry no function list.
    /// </summary>
    public NonEmptyList2<IValueNode> GetFunctions()
    {
        if (kind != 1)
        {
            throw new InvalidOperationException(StringTable.Lookup(678580685));
        }
        return functions;
    }
    public string GetValueText()
    {
        switch (kind)
        {
            case 0:
                return StringTable.Lookup(678501645);
            case 2:
                return StringTable.Lookup(678468093);
            case 3:
                return StringTable.Lookup(678468047);
            case 4:
                return StringTable.Lookup(678467897);
            case 1:
                // The first function is written from RemoveFirst's result. The loop then appends
                // functions[1] onward, each preceded by one space.
                StringBuilder builder = StringBuilderPool.RentBuilder();
                builder.Append(functions.RemoveFirst().ToString());
                for (int i = 1; i < functions.Count; i++)
                {
                    builder.Append(' ');
                    IValueNode function = functions[i];
                    builder.Append(function.ToString());
                }
                // The pooled builder goes back through ReturnBuilder, whose result is the returned
                // text.
                return StringBuilderPool.ReturnBuilder(builder);
            default:
                throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), kind));
        }
    }
    public string Serialize(LayoutState state)
    {
        return MarkupWriter.RenderTag(StringTable.Lookup(678437299), GetValueText(), state);
    }
    public void Serialize(LayoutState state, TextWriter writer)
    {
        MarkupWriter.WriteTag(StringTable.Lookup(678437299), GetValueText(), state, writer);
    }
    /// <summary>
    /// Serves the object and ITextNode paths. A right side that is not a TransformValue becomes
    /// null through as and compares unequal.
    /// </summary>
    private static bool AreEqual(TransformValue left, object right)
    {
        if (object.ReferenceEquals(left, right))
        {
            return true;
        }
        if (right == null || object.ReferenceEquals(left, null))
        {
            return false;
        }
        TransformValue other = right as TransformValue;
        return AreEqual(left, other);
    }
    private static bool AreEqual(TransformValue left, TransformValue right)
    {
        if (object.ReferenceEquals(left, right))
        {
            return true;
        }
        if (object.ReferenceEquals(right, null) || object.ReferenceEquals(left, null))
        {
            return false;
        }
        if (left.kind != right.kind)
        {
            return false;
        }
        // Kinds 0, 2, 3 and 4 carry no data, so matching kinds are enough for equality.
        if (left.kind == 0 || left.kind == 2 || left.kind == 3 || left.kind == 4)
        {
            return true;
        }
        if (left.kind == 1)
        {
            if (left.functions.Count != right.functions.Count)
            {
                return false;
            }
            for (int i = 0; i < left.functions.Count; i++)
            {
                IValueNode first = left.functions[i];
                IValueNode second = right.functions[i];
                // Functions are compared pairwise by position, so the same functions in another
                // order are unequal.
                if (!first.Equals((IIdentifier) second))
                {
                    return false;
                }
            }
            return true;
        }
        throw new InvalidOperationException(string.Format(StringTable.Lookup(678560055), left.kind));
    }
    public bool Equals(TransformValue other)
    {
        return AreEqual(this, other);
    }
    bool IEquatable<ITextNode>.Equals(ITextNode other)
    {
        return AreEqual(this, other);
    }
    public override bool Equals(object other)
    {
        return AreEqual(this, other);
    }
    public override int GetHashCode()
    {
        // Example: kind 1 with 3 functions hashes to (1*397)^3 = 398. Other kinds hash to the kind
        // itself, so None gives 0 and Unset gives 4. Equal values always share a hash because
        // equal kind-1 values have equal counts.
        return kind == 1 ? (kind * 397) ^ functions.Count : kind;
    }
    public static bool operator ==(TransformValue left, TransformValue right)
    {
        return AreEqual(left, right);
    }
    public static bool operator !=(TransformValue left, TransformValue right)
    {
        return !AreEqual(left, right);
    }
}
