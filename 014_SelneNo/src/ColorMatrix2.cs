/// <summary>
/// The 4x4 matrix with comma seperated output.
/// </summary>
internal sealed class ColorMatrix2 : ResourceHolder
{
    #region Fields

    private readonly float m11;
    private readonly float m12;
    private readonly float m13;
    private readonly float m14;
    private readonly float m21;
    private readonly float m22;
    private readonly float m23;
    private readonly float m24;
    private readonly float m31;
    private readonly float m32;
    private readonly float m33;
    private readonly float m34;
    private readonly float m41;
    private readonly float m42;
    private readonly float m43;
    private readonly float m44;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    ///     Initializes a new instance of the <see cref="ColorMatrix2" /> class.
    /// </summary>
    public ColorMatrix2(
        float m11,
        float m12,
        float m13,
        float m14,
        float m21,
        float m22,
        float m23,
        float m24,
        float m31,
        float m32,
        float m33,
        float m34,
        float m41,
        float m42,
        float m43,
        float m44)
        : base(ValueKind2.ColorMatrix)
    {
        this.m11 = m11;
        this.m12 = m12;
        this.m13 = m13;
        this.m14 = m14;
        this.m21 = m21;
        this.m22 = m22;
        this.m23 = m23;
        this.m24 = m24;
        this.m31 = m31;
        this.m32 = m32;
        this.m33 = m33;
        this.m34 = m34;
        this.m41 = m41;
        this.m42 = m42;
        this.m43 = m43;
        this.m44 = m44;
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the element at row 1, column 1.
    /// </summary>
    public float GetM11()
    {
        return this.m11;
    }

    /// <summary>
    /// Gets the element at row 1, column 2.
    /// </summary>
    public float GetM12()
    {
        return this.m12;
    }

    /// <summary>
    /// Gets the element at row 1, column 3.
    /// </summary>
    public float GetM13()
    {
        return this.m13;
    }

    /// <summary>
    /// Gets the element at row 1, column 4.
    /// </summary>
    public float GetM14()
    {
        return this.m14;
    }

    /// <summary>
    /// Gets the element at row 2, column 1.
    /// </summary>
    public float GetM21()
    {
        return this.m21;
    }

    /// <summary>
    /// Gets the element at row 2, column 2.
    /// </summary>
    public float GetM22()
    {
        return this.m22;
    }

    /// <summary>
    /// Gets the element at row 2, column 3.
    /// </summary>
    public float GetM23()
    {
        return this.m23;
    }

    /// <summary>
    /// Gets the element at row 2, column 4.
    /// </summary>
    public float GetM24()
    {
        return this.m24;
    }

    /// <summary>
    /// Gets the element at row 3, column 1.
    /// </summary>
    public float GetM31()
    {
        return this.m31;
    }

    /// <summary>
    /// Gets the element at row 3, column 2.
    /// </summary>
    public float GetM32()
    {
        return this.m32;
    }

    /// <summary>
    /// Gets the element at row 3, column 3.
    /// </summary>
    public float GetM33()
    {
        return this.m33;
    }

    /// <summary>
    /// Gets the element at row 3, column 4.
    /// </summary>
    public float GetM34()
    {
        return this.m34;
    }

    /// <summary>
    /// Gets the element at row 4, column 1.
    /// </summary>
    public float GetM41()
    {
        return this.m41;
    }

    /// <summary>
    /// Gets the element at row 4, column 2.
    /// </summary>
    public float GetM42()
    {
        return this.m42;
    }

    /// <summary>
    /// Gets the element at row 4, column 3.
    /// </summary>
    public float GetM43()
    {
        return this.m43;
    }

    /// <summary>
    /// Gets the element at row 4, column 4.
    /// </summary>
    public float GetM44()
    {
        return this.m44;
    }

    #endregion

    #region Methods

    /// <summary>
    ///     Converts to args.
    /// </summary>
    /// <returns>
    ///     The converted args.
    ///     Values in args are comma seperated
    /// </returns>
    public override string ToString()
    {
        // Uses CssMeasure.FormatProvider so the decimal separator never clashes with the commas
        // separating the sixteen values.
        return string.Format(
            CssMeasure.FormatProvider, 
            "{0},{1},{2},{3},{4},{5},{6},{7},{8},{9},{10},{11},{12},{13},{14},{15}", 
            this.GetM11(), 
            this.GetM12(), 
            this.m13, 
            this.m14, 
            this.m21, 
            this.m22, 
            this.m23, 
            this.m24, 
            this.m31, 
            this.m32, 
            this.m33, 
            this.m34, 
            this.m41, 
            this.m42, 
            this.m43, 
            this.m44);
    }
    #endregion
}
