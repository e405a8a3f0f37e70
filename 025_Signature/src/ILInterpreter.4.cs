/*
 * Holds several interpreter steps that take one operand, two record decoders and the nested helper
 * types. ResolveMethod and CreateRequest turn an IntegerVariant token into a method or a type and
 * work on the value stack. ResolveMethod also reads and then clears targetType, so a target set
 * beforehand applies to one call only. BuildExpressionNode and BuildArgumentNode read from an
 * EncodedBinaryReader strictly in sequence, so the order of the reader calls defines the format.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;

internal sealed partial class ILInterpreter
{
    /// <summary>
    /// When targetType is set, the resolved method is replaced by an instance method on targetType
    /// that has the same name and exactly the same parameter types, if one exists. The binding
    /// flags name only Instance, so static methods on targetType are not searched.
    /// </summary>
    private void ResolveMethod(Variant value)
    {
        IntegerVariant token = (IntegerVariant)value;
        System.Reflection.MethodBase method = this.ResolveMethod(token.Value());
        if (this.targetType != null)
        {
            System.Reflection.ParameterInfo[] parameters = method.GetParameters();
            System.Type[] array = new System.Type[parameters.Length];
            int num = 0;
            foreach (System.Reflection.ParameterInfo parameterInfo in parameters)
            {
                array[num++] = parameterInfo.ParameterType;
            }
            System.Reflection.MethodInfo method2 = this.targetType.GetMethod(
                method.Name, 
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic
                | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.GetProperty
                | System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.SetProperty,
                null, 
                array, 
                null);
            if (method2 != null)
            {
                method = method2;
            }
            // Cleared before InvokeMethod runs, whether or not GetMethod found a match.
            this.targetType = null;
        }
        this.InvokeMethod(method, true);
    }

    /// <summary>
    /// Pops one value, wraps its object as the type the token resolves to, applies awa with that
    /// type and pushes the result, so the stack depth stays the same.
    /// </summary>
    private void CreateRequest(Variant value)
    {
        int integer = ((IntegerVariant)value).Value();
        System.Type type = this.ResolveType(integer, true);
        Variant result = ValueNodeFactory.WrapValue(this.PopStack().ObjectValue(), type);
        result.awa(type);
        this.PushStackValue(result);
    }

    /// <summary>
    /// Builds a message from two formatted parts separated by two NewLine sequences. The first part
    /// formats first and second; the second formats the assembly's full name and has one more
    /// string appended.
    /// </summary>
    private static string BuildErrorMessage(string first, string second)
    {
        string fullName = typeof(ILInterpreter).Assembly.FullName;
        string arg = string.Format(StringDecryptor.GetString(-2029199023), first, second) + Environment.NewLine + Environment.NewLine
                     + string.Format(StringDecryptor.GetString(-2029198998), fullName) + StringDecryptor.GetString(-2029198620);
        return arg;
    }

    /// <summary>
    /// The dhq value picks the record kind: 0 TextValueHolder, 1 ValueHolder, 2
    /// TextSignatureLayout, 3 RangeRecord, 4 RecordEntry. Moving any reader call misreads this
    /// record and every record after it.
    /// </summary>
    private RecordBase BuildExpressionNode(EncodedBinaryReader reader)
    {
        switch (reader.dhq())
        {
            case 0:
                {
                    TextValueHolder textHolder = new TextValueHolder();
                    textHolder.Text(reader.dht());
                    return textHolder;
                }
            case 1:
                {
                    ValueHolder holder = new ValueHolder();
                    StateHolder payload = new StateHolder();
                    payload.sn((byte)0);
                    payload.sn(reader.bij());
                    holder.Payload(payload);
                    holder.Label(reader.dht());
                    holder.Enabled(reader.dhp());
                    return holder;
                }
            case 2:
                {
                    TextSignatureLayout layout = new TextSignatureLayout();
                    // In the stream, the last index comes before the first index.
                    layout.SetLastIndex(reader.bij());
                    layout.SetFirstIndex(reader.bij());
                    layout.SetIsRequired(reader.dhp());
                    layout.SetLabel(reader.dht());
                    layout.SetIsLocked(reader.dhp());
                    int num = reader.dhx();
                    StateHolder[] array = new StateHolder[num];
                    for (int num2 = 0; num2 < num; num2++)
                    {
                        StateHolder item = new StateHolder();
                        item.sn((byte)0);
                        item.sn(reader.bij());
                        array[num2] = item;
                    }
                    layout.SetItems(array);
                    return layout;
                }
            case 3:
                {
                    RangeRecord range = new RangeRecord();
                    range.SetStartIndex(reader.bij());
                    range.SetEndIndex(reader.bij());
                    return range;
                }
            case 4:
                {
                    RecordEntry entry = new RecordEntry();
                    StateHolder header = new StateHolder();
                    header.sn((byte)0);
                    header.sn(reader.bij());
                    entry.Header(header);
                    // Flags sits between the header and the name, so the header, flags, name,
                    // trailer, items and extra items must be read in this sequence.
                    entry.Flags(reader.dhq());
                    entry.Name(reader.dht());
                    StateHolder trailer = new StateHolder();
                    trailer.sn((byte)0);
                    trailer.sn(reader.bij());
                    entry.Trailer(trailer);
                    int num4 = reader.dhx();
                    StateHolder[] array3 = new StateHolder[num4];
                    for (int num5 = 0; num5 < num4; num5++)
                    {
                        StateHolder item = new StateHolder();
                        item.sn((byte)0);
                        item.sn(reader.bij());
                        array3[num5] = item;
                    }
                    entry.Items(array3);
                    int num7 = reader.dhx();
                    StateHolder[] array5 = new StateHolder[num7];
                    for (int num8 = 0; num8 < num7; num8++)
                    {
                        StateHolder item = new StateHolder();
                        item.sn((byte)0);
                        item.sn(reader.bij());
                        array5[num8] = item;
                    }
                    entry.ExtraItems(array5);
                    return entry;
                }
            default:
                // Any other kind throws, so decoding stops instead of returning a partly read
                // record.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Ignores its operand and only calls SwapOperands; the Variant parameter gives it the
    /// OpcodeHandler shape.
    /// </summary>
    private void ResetState(Variant value)
    {
        this.SwapOperands();
    }

    /// <summary>
    /// Reads, in this order, a dht value, a bij value, the argument array, the parameter array, a
    /// dhq value and a final bij value into one SignatureBuffer.
    /// </summary>
    private SignatureBuffer BuildArgumentNode(EncodedBinaryReader reader)
    {
        SignatureBuffer buffer = new SignatureBuffer();
        buffer.afu(reader.dht());
        buffer.afv(reader.bij());
        buffer.afu(this.ReadArgumentArray(reader));
        buffer.afu(this.ReadParameterArray(reader));
        buffer.afu(reader.dhq());
        buffer.afu(reader.bij());
        return buffer;
    }


    // Nested Types
    private struct FlagHolder
    {
        public bool isSet;
    }

    /// <summary>
    /// Key that pairs a method with an isStaticCall flag. Equality compares the MethodBase by
    /// reference, so two distinct MethodBase objects count as different keys even when they
    /// describe the same member.
    /// </summary>
    private struct CallSiteKey : IEquatable<ILInterpreter.CallSiteKey>
    {

        private readonly MethodBase method;

        private readonly bool isStaticCall;

        public CallSiteKey(MethodBase method, bool isStaticCall)
        {
            this.method = method;
            this.isStaticCall = isStaticCall;
        }

        public MethodBase GetMethod2()
        {
            return this.method;
        }

        public bool IsStaticCall()
        {
            return this.isStaticCall;
        }

        public override int GetHashCode()
        {
            return this.GetMethod2().GetHashCode() ^ this.IsStaticCall().GetHashCode();
        }

        public override bool Equals(object other)
        {
            return other is ILInterpreter.CallSiteKey && this.Equals((ILInterpreter.CallSiteKey)other);
        }

        public bool Equals(ILInterpreter.CallSiteKey other)
        {
            return object.ReferenceEquals(this.GetMethod2(), other.GetMethod2()) && this.IsStaticCall() == other.IsStaticCall();
        }
    }

    private delegate object CompiledCall(object p0, object[] p1);

    /// <summary>
    /// Sorts KeyValuePair entries by Value using the given Comparison and breaks ties by Key,
    /// higher key first, so pairs with different keys never compare equal.
    /// </summary>
    private sealed class ComparisonComparer<T0> : IComparer<KeyValuePair<int, T0>>
    {
        private readonly Comparison<T0> comparison;

        public ComparisonComparer(Comparison<T0> comparison)
        {
            this.comparison = comparison;
        }

        public int Compare(KeyValuePair<int, T0> x, KeyValuePair<int, T0> y)
        {
            int num = this.comparison(x.Value, y.Value);
            if (num == 0)
            {
                // Example: values tie for keys 1 and 2; 2.CompareTo(1) is positive, so the pair
                // with key 1 sorts after the pair with key 2.
                return y.Key.CompareTo(x.Key);
            }
            return num;
        }
    }

    /// <summary>
    /// Signature of a step that takes one Variant operand; ResolveMethod, CreateRequest and
    /// ResetState all match it.
    /// </summary>
    private delegate void OpcodeHandler(Variant p0);

    private struct FrameInfo
    {
        private readonly uint id;

        private readonly object payload;

        public FrameInfo(uint id)
        {
            this.id = id;
            this.payload = null;
        }

        public FrameInfo(uint id, object payload)
        {
            this.id = id;
            this.payload = payload;
        }
    }

    private sealed class NamedTypeInfo
    {
        public NamedTypeInfo()
        {
        }

        private string name;

        private Type type;
    }

    /// <summary>
    /// Mutable pairing of a PositionKey with the OpcodeHandler to run for it; both fields are
    /// public and can be reassigned after construction.
    /// </summary>
    private sealed class BlockInfo
    {
        public BlockInfo(PositionKey handler, ILInterpreter.OpcodeHandler callback)
        {
            this.handler = handler;
            this.callback = callback;
        }

        public PositionKey handler;

        public ILInterpreter.OpcodeHandler callback;
    }
}
