using System.Drawing;

/// <summary>
/// Base color class.
/// </summary>
[Configuration(FormatKind.OptIn)]
internal abstract class RgbColorBase : IGeometry
{
    /// <summary>
    /// The vector.
    /// </summary>
    [Serialized]
    private float[] vector = new float[] { };

    #region Constructors and Destructors

    public RgbColorBase()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RgbColorBase"/> class.
    /// </summary>
    /// <param name="c">The color.</param>
    public RgbColorBase(Color c)
    {
        this.SetColor(c);
    }
    #endregion

    #region Public Methods and Operators

    /// <summary>
    /// Updates color with new value.
    /// </summary>
    /// <param name="c">The color.</param>
    public virtual void SetColor(Color c)
    {
        // Stores the channels scaled to 0 to 1. Alpha is dropped.
        this.vector = new float[3];
        this.vector[0] = c.R / 255f;
        this.vector[1] = c.G / 255f;
        this.vector[2] = c.B / 255f;
    }

    public virtual bool IsEmpty()
    {
        // The base class always reports true; derived classes can override this.
        return true;
    }

    /// <summary>
    /// Has no body here, so Interpolate leaves the output arrays unchanged unless a derived class
    /// fills them in.
    /// </summary>
    public void Compute(float x, float y, float z, float[] rGb)
    {
    }

    /// <summary>
    /// Converts a gamma encoded component to its linear value.
    /// </summary>
    /// <param name="value">The component value.</param>
    /// <returns>The linear component value.</returns>
    public static float ToLinear(float value)
    {
        // The sRGB-style curve: a straight line below 0.03928, a 2.4 power above it. Example: 0.5
        // gives about 0.214.
        if (value <= 0.03928)
        {
            return value / 12.92f;
        }

        return (float)System.Math.Pow((value + 0.055f) / 1.055f, 2.4f);
    }

    /// <summary>
    /// Returns the RGB components of the color.
    /// </summary>
    /// <param name="linear">Flag: true if the components are linear corrected otherwise returns the raw values.</param>
    /// <returns>The RGB components of the color.</returns>
    public virtual float[] GetPoints(bool linear)
    {
        float[] val = new float[3];
        // A vector of any length other than 3 gives zeros.
        if (this.vector.Length == 3)
        {
            if (!linear)
            {
                val[0] = this.vector[0];
                val[1] = this.vector[1];
                val[2] = this.vector[2];
            }
            else
            {
                val[0] = ToLinear(this.vector[0]);
                val[1] = ToLinear(this.vector[1]);
                val[2] = ToLinear(this.vector[2]);
            }
        }

        return val;
    }

    public virtual float[][][] Subdivide(
        float x,
        float y,
        float z,
        float step,
        int numberOfColors,
        int count,
        float[][][] colors)
    {
        // Builds one row for each count, moving y down by step each time.
        float[][][] result = new float[count][][];
        for (var k = 0; k < count; k++)
        {
            result[k] = this.Interpolate(x, y, z, numberOfColors, colors[k], null);
            y += step;
        }

        return result;
    }

    public virtual float[][] Interpolate(
        float x,
        float y,
        float z,
        int numberOfColors,
        float[][] colors,
        float[][] result)
    {
        float[][] rgb = result;
        // A null result makes a new matrix of numberOfColors by 3.
        if (rgb == null)
        {
            rgb = MatrixFactory.CreateMatrix(numberOfColors, 3);
        }

        for (var k = 0; k < numberOfColors; k++)
        {
            // Index 3 of each colour entry is passed as z, so each entry needs at least 4 items.
            this.Compute(x, y, colors[k][3], rgb[k]);
            x += z;
        }

        return rgb;
    }

    #endregion
}
