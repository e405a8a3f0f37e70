/*
 * Parses a named block of numbers. For one 32-value layout, it also splits part of the block into
 * insert entities and keeps them in a list that equality compares.
 */
using System.Collections.Generic;

internal sealed class MatrixBlock : ResultHolderBase
{
    private List<CadInsertEntity> layers;

    public List<CadInsertEntity> Layers()
    {
        return layers;
    }

    private void SetLayers(List<CadInsertEntity> value)
    {
        layers = value;
    }

    public override string GetTypeName()
    {
        return ResourceStrings2.GetString(-923331316);
    }

    public override string GetKeyword()
    {
        return ResourceStrings2.GetString(-923309473);
    }

    public override void Initialize(string name, List<int> integers, List<float> values, List<string> texts)
    {
        base.Initialize(name, integers, values, texts);
        // The list is replaced on every call, so it stays empty unless the layout test below
        // matches.
        SetLayers(new List<CadInsertEntity>());
        if (values.Count == 32)
        {
            if (name.StartsWith(ResourceStrings2.GetString(-923309473)) || name.Contains(ResourceStrings2.GetString(-923309473)))
            {
                // i takes the values 9, 12, 15, 18 and 21, so five entities are built from float
                // triples covering values 9 through 23.
                for (int i = 9; i < 24; i += 3)
                {
                    CadInsertEntity layer = new CadInsertEntity();
                    layer.Initialize(null, null, new List<float> { values[i], values[i + 1], values[i + 2] }, null);
                    Layers().Add(layer);
                }
            }
        }
    }

    public override bool Equals(object obj)
    {
        if (!base.Equals(obj))
        {
            return false;
        }

        MatrixBlock other = obj as MatrixBlock;
        if (other == null)
        {
            return false;
        }

        return ValueNode.SequenceEquals<CadInsertEntity>(Layers(), other.Layers());
    }

    public override int GetHashCode()
    {
        // Hashes only base state. Objects equal under Equals share equal base state and therefore
        // the same hash, so leaving the layers out stays consistent.
        return base.GetHashCode();
    }
}
