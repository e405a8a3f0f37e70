/*
 * Holds the colours, segments, weights, spread mode and shader matrix of one snapshot behind plain
 * getters and setters. Its only constructor takes another snapshot to copy.
 */
using System.Text;

internal sealed class SnapshotData
{
    private Color3[] bytes;
    private Vector22[] segments;
    private float[] weights;
    private SpreadMode settings;
    private FlagSet2.ShaderMatrix mode;

    public SnapshotData(SnapshotData obj)
    {
        // Arrays are copied by reference, so the new snapshot shares element storage with obj and
        // a change to an array element shows in both; a null obj throws.
        this.SetBytes(obj.GetBytes());
        this.SetSegments(obj.GetSegments());
        this.SetWeights(obj.GetWeights());
        this.SetSettings(obj.GetSettings());
        this.SetMode(obj.GetMode());
    }

    public Color3[] GetBytes()
    {
        return this.bytes;
    }

    public void SetBytes(Color3[] value)
    {
        this.bytes = value;
    }

    public Vector22[] GetSegments()
    {
        return this.segments;
    }

    public void SetSegments(Vector22[] value)
    {
        this.segments = value;
    }

    public float[] GetWeights()
    {
        return this.weights;
    }

    public void SetWeights(float[] value)
    {
        this.weights = value;
    }

    public SpreadMode GetSettings()
    {
        return this.settings;
    }

    public void SetSettings(SpreadMode value)
    {
        this.settings = value;
    }

    public FlagSet2.ShaderMatrix GetMode()
    {
        return this.mode;
    }

    public void SetMode(FlagSet2.ShaderMatrix value)
    {
        this.mode = value;
    }
}
