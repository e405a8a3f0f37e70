/*
 * Binds one material value to getter and setter delegates and a default used for IsDefault. The
 * two static helpers treat an ordered list of float and vector parameters as one four-component
 * value. ToVector4 packs their components in list order, and FromVector4 writes a Vector4 back in
 * the same order.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using ZenviNor.FileFormats.GLB;

internal readonly struct MaterialParameter<T0> : IMaterialParameter where T0 : struct, IEquatable<T0>
{
    private readonly TextureParameter texture;

    /// <summary>
    /// Baseline for IsDefault; its runtime type also supplies ValueType.
    /// </summary>
    private readonly T0 defaultValue;

    private readonly Func<T0> getter;

    private readonly Action<T0> setter;

    internal MaterialParameter(TextureParameter a, T0 b, Func<T0> c, Action<T0> d)
    {
        texture = a;
        defaultValue = b;
        getter = c;
        setter = d;
    }

    /// <summary>
    /// Reads through the getter each time and compares with IEquatable, so it reflects the current
    /// state of whatever the delegates wrap.
    /// </summary>
    public bool IsDefault => GetValue().Equals(defaultValue);

    /// <summary>
    /// Boxing the default yields T0 itself, for example Vector3.
    /// </summary>
    public Type ValueType => defaultValue.GetType();

    public T0 GetValue()
    {
        return getter();
    }

    public void SetValue(T0 a)
    {
        setter(a);
    }

    object IMaterialParameter.Value
    {
        get
        {
            return getter();
        }
        set
        {
            // Unboxing needs a boxed T0 exactly; any other type throws InvalidCastException.
            setter((T0)value);
        }
    }

    /// <summary>
    /// Components fill slots left to right. A float followed by a Vector3 gives (f, x, y, z), slots
    /// not reached stay 0, parameters of other types are skipped, and more than four components in
    /// total throw IndexOutOfRangeException.
    /// </summary>
    internal static Vector4 ToVector4(IReadOnlyList<IMaterialParameter> a)
    {
        IMaterialParameter materialParameter = null;
        float[] array = new float[4];
        int num = 0;
        foreach (IMaterialParameter item in a)
        {
            materialParameter = item;
            if (materialParameter is MaterialParameter<float> obj)
            {
                array[num++] = obj.GetValue();
            }

            if (materialParameter is MaterialParameter<Vector2> obj2)
            {
                array[num++] = obj2.GetValue().X;
                array[num++] = obj2.GetValue().Y;
            }

            if (materialParameter is MaterialParameter<Vector3> obj3)
            {
                array[num++] = obj3.GetValue().X;
                array[num++] = obj3.GetValue().Y;
                array[num++] = obj3.GetValue().Z;
            }

            if (materialParameter is MaterialParameter<Vector4> obj4)
            {
                array[num++] = obj4.GetValue().X;
                array[num++] = obj4.GetValue().Y;
                array[num++] = obj4.GetValue().Z;
                array[num++] = obj4.GetValue().W;
            }
        }

        return new Vector4(array[0], array[1], array[2], array[3]);
    }

    /// <summary>
    /// Mirrors ToVector4's slot order. For two Vector2 parameters and (1,2,3,4), the first becomes
    /// (1,2) and the second (3,4).
    /// </summary>
    internal static void FromVector4(IReadOnlyList<IMaterialParameter> a, Vector4 b)
    {
        IMaterialParameter materialParameter = null;
        float[] array = new float[4] { b.X, b.Y, b.Z, b.W };
        int num = 0;
        foreach (IMaterialParameter item in a)
        {
            materialParameter = item;
            if (materialParameter is MaterialParameter<float> obj)
            {
                obj.SetValue(array[num++]);
            }

            if (materialParameter is MaterialParameter<Vector2>)
            {
                ((MaterialParameter<Vector2>)materialParameter).SetValue(new Vector2(array[num], array[num + 1]));
                num += 2;
            }

            if (materialParameter is MaterialParameter<Vector3>)
            {
                ((MaterialParameter<Vector3>)materialParameter).SetValue(new Vector3(array[num], array[num + 1], array[num + 2]));
                num += 3;
            }

            if (materialParameter is MaterialParameter<Vector4>)
            {
                ((MaterialParameter<Vector4>)materialParameter).SetValue(new Vector4(array[num], array[num + 1], array[num + 2], array[num + 3]));
                num += 4;
            }
        }
    }
}
