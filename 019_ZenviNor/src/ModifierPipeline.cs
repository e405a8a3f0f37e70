/*
 * Runs a change through three ordered lists of modifier delegates: every transform modifier first,
 * then the vertex modifiers, then the weight modifiers, each list in the order added. Each
 * modifier receives the value the one before it produced. A null result rejects the change, stops
 * the pipeline at once and returns false. Because change is passed by ref, fields already replaced
 * before a rejection stay replaced in the caller's copy.
 */
using System.Collections.Generic;

internal sealed class ModifierPipeline<T0, T1, T2>
    where T0 : struct, IVectorTransform

    where T1 : struct, IVertexBuffer

    where T2 : struct, ISkinWeights
{
    private readonly List<ScalarModifier<T0>> transformModifiers = new List<ScalarModifier<T0>>();
    private readonly List<NullableConverter<T1>> vertexModifiers = new List<NullableConverter<T1>>();
    private readonly List<NullableConverter2<T2>> weightModifiers = new List<NullableConverter2<T2>>();

    public ModifierPipeline()
    {
    }

    /// <summary>
    /// After this, ApplyModifiers leaves any change as it is and returns true.
    /// </summary>
    public void ClearAll()
    {
        transformModifiers.Clear();
        vertexModifiers.Clear();
        weightModifiers.Clear();
    }

    public void Add(ScalarModifier<T0> modifier)
    {
        transformModifiers.Add(modifier);
    }

    public void Add(NullableConverter<T1> modifier)
    {
        vertexModifiers.Add(modifier);
    }

    public void Add(NullableConverter2<T2> modifier)
    {
        weightModifiers.Add(modifier);
    }

    public bool ApplyModifiers(ref Change<T0, T1, T2> change)
    {
        foreach (var modifier in transformModifiers)
        {
            System.Nullable<T0> transform = modifier(change.Transform);
            if (!transform.HasValue)
            {
                return false;
            }

            change.Transform = transform.Value;
        }

        foreach (var modifier in vertexModifiers)
        {
            System.Nullable<T1> vertex = modifier(change.Vertex);
            if (!vertex.HasValue)
            {
                return false;
            }

            change.Vertex = vertex.Value;
        }

        foreach (var modifier in weightModifiers)
        {
            System.Nullable<T2> weights = modifier(change.Weights);
            if (!weights.HasValue)
            {
                return false;
            }

            change.Weights = weights.Value;
        }

        return true;
    }
}
