/*
 * Holds a label paired with a float scale, both set by the constructor and read through accessors.
 */
using System.Runtime.CompilerServices;

internal sealed class TextRun3
{
    private float scale;

    private string label;

    public TextRun3(string label, float scale)
    {
        this.label = label;
        this.scale = scale;
    }

    public string Label()
    {
        return label;
    }

	public float Scale()
	{
		return scale;
	}
}
