internal abstract class SampledNodeBase : BrushTileBase
{
    private float[] sampleValues;
    private float[] sampleWeights;
    private GradientStop2[] children;

    public GradientStop2[] GetChildren()
    {
        return this.children;
    }

    public void SetChildren(GradientStop2[] value)
    {
        this.children = value;
    }

    public float[] GetSampleWeights()
    {
        return this.sampleWeights;
    }

    public void SetSampleWeights(float[] value)
    {
        this.sampleWeights = value;
    }

    public float[] GetSampleValues()
    {
        return this.sampleValues;
    }

    public void SetSampleValues(float[] value)
    {
        this.sampleValues = value;
    }

    [MarkerAttribute2(true)]
    public override void Accept(IBinaryTransform transform)
    {
        if (this.children == null)
        {
            return;
        }

        for (int i = 0; i < this.children.Length; i++)
        {
            this.children[i].Color(transform.Transform(this.children[i].Color()));
        }
    }
}
