/// <summary>
/// Resizes and fills lists of weights in place and maps values to null. Null results cover empty or
/// whitespace strings, nullable values equal to a given value, and values that still equal a check
/// value after being clamped to a range.
/// </summary>
internal static class ValueExtensions
{
    /// <summary>
    /// Trims or pads the list to count, zeroes every slot, then writes each component's value at
    /// its index. For example, count 4 with components (1, 0.5) and (3, 0.2) gives [0, 0.5, 0,
    /// 0.2].
    /// </summary>
    public static void SetWeights(this System.Collections.Generic.IList<double> target, int count, ZenviNor.FileFormats.GLB.Transforms.SparseWeight8 weights)
    {
        while (target.Count > count)
        {
            target.RemoveAt(target.Count - 1);
        }
        while (target.Count < count)
        {
            target.Add(0.0);
        }
        if (target.Count > 0)
        {
            for (int i = 0; i < target.Count; i++)
            {
                target[i] = 0.0;
            }
            foreach (VertexComponent weight in weights.fxco())
            {
                target[weight.erec] = weight.ered;
            }
        }
    }

    /// <summary>
    /// A null source clears the list; otherwise the list takes the source's length and each float
    /// is copied as a double.
    /// </summary>
    public static void SetWeights(this System.Collections.Generic.IList<double> target, System.Collections.Generic.IReadOnlyList<float> weights)
    {
        if (weights == null)
        {
            target.Clear();
            return;
        }
        while (target.Count > weights.Count)
        {
            target.RemoveAt(target.Count - 1);
        }
        while (target.Count < weights.Count)
        {
            target.Add(0.0);
        }
        if (target.Count > 0)
        {
            for (int i = 0; i < target.Count; i++)
            {
                target[i] = weights[i];
            }
        }
    }

    /// <summary>
    /// Returns the text untouched, with leading and trailing spaces kept. Only null, empty or
    /// all-whitespace text becomes null.
    /// </summary>
    internal static string TrimOrNull(this string text)
    {
        if (!string.IsNullOrWhiteSpace(text))
        {
            return text;
        }
        return null;
    }

    /// <summary>
    /// Returns the held value, or the fallback when the nullable is empty.
    /// </summary>
    internal static T GetValueOr<T>(this T? value, T fallback) where T : struct
    {
        if (!value.HasValue)
        {
            return fallback;
        }
        return value.GetValueOrDefault();
    }

    /// <summary>
    /// An empty nullable never equals other, so it comes back as null unchanged.
    /// </summary>
    internal static T? NullIfEqual<T>(this T? value, T other) where T : struct
    {
        if (value.Equals(other))
        {
            return null;
        }
        return value;
    }

    internal static T? NullIfEqual<T>(this T value, T other) where T : struct
    {
        if (value.Equals(other))
        {
            return null;
        }
        return value;
    }

    /// <summary>
    /// Clamps the value and returns null if it equals the check value.
    /// </summary>
    /// <param name="value">The value.</param>
    /// <param name="check">The check against.</param>
    /// <param name="min">The minimum.</param>
    /// <param name="max">The maximum.</param>
    /// <returns></returns>
    internal static T? ClampedNullIfEqual<T>(this T value, T check, T min, T max) where T : struct, System.IEquatable<T>, System.IComparable<T>
    {
        if (!value.Equals(check))
        {
            if (value.CompareTo(min) < 0)
            {
                value = min;
            }
            if (value.CompareTo(max) > 0)
            {
                value = max;
            }
            if (!value.Equals(check))
            {
                return value;
            }
        }
        return null;
    }

    /// <summary>
    /// Clamps each component separately, applying max first and then min, so in a component where
    /// min exceeds max the result is min.
    /// </summary>
    internal static System.Numerics.Vector2? ClampedNullIfEqual(this System.Numerics.Vector2 value, System.Numerics.Vector2 check, System.Numerics.Vector2 min, System.Numerics.Vector2 max)
    {
        if (!value.Equals(check))
        {
            value = System.Numerics.Vector2.Min(value, max);
            value = System.Numerics.Vector2.Max(value, min);
            if (!value.Equals(check))
            {
                return value;
            }
        }
        return null;
    }

    internal static System.Numerics.Vector3? ClampedNullIfEqual(this System.Numerics.Vector3 value, System.Numerics.Vector3 check, System.Numerics.Vector3 min, System.Numerics.Vector3 max)
    {
        if (!value.Equals(check))
        {
            value = System.Numerics.Vector3.Min(value, max);
            value = System.Numerics.Vector3.Max(value, min);
            if (!value.Equals(check))
            {
                return value;
            }
        }
        return null;
    }

    internal static System.Numerics.Vector4? ClampedNullIfEqual(this System.Numerics.Vector4 value, System.Numerics.Vector4 check, System.Numerics.Vector4 min, System.Numerics.Vector4 max)
    {
        if (!value.Equals(check))
        {
            value = System.Numerics.Vector4.Min(value, max);
            value = System.Numerics.Vector4.Max(value, min);
            if (!value.Equals(check))
            {
                return value;
            }
        }
        return null;
    }

    /// <summary>
    /// Whitespace-only text such as two spaces is kept; only null or empty text becomes null.
    /// </summary>
    internal static string NullIfEmpty(this string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            return text;
        }
        return null;
    }

    internal static string NullIfWhitespace(this string text)
    {
        if (!string.IsNullOrWhiteSpace(text))
        {
            return text;
        }
        return null;
    }
}
