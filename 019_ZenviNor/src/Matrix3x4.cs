/*
 * Holds two leading values and the twelve entries of a 3-by-4 matrix. The entries are kept both as
 * separate fields and as a row-major 2D array built once in the constructor.
 */
using System;

internal struct Matrix3x4
{
    /// <summary>
    /// The first index is the row, so _matrix[1, 3] holds the same value as _m13. A
    /// default(Matrix3x4) never runs the constructor, so this stays null and GetElements returns
    /// null.
    /// </summary>
    private readonly System.Double[,] _matrix;
    private System.Double _prefix0;
    private System.Double _prefix1;
    private System.Double _m00;
    private System.Double _m01;
    private System.Double _m02;
    private System.Double _m03;
    private System.Double _m10;
    private System.Double _m11;
    private System.Double _m12;
    private System.Double _m13;
    private System.Double _m20;
    private System.Double _m21;
    private System.Double _m22;
    private System.Double _m23;

    public Matrix3x4(System.Double prefix0, System.Double prefix1, System.Double m00, System.Double m01, System.Double m02, System.Double m03, System.Double m10, System.Double m11, System.Double m12, System.Double m13, System.Double m20, System.Double m21, System.Double m22, System.Double m23)
    {
        // Parameters come as the two prefix values, then the matrix entries row by row. The array
        // copies the double values, so it is a snapshot of the fields at construction.
        this._prefix0 = prefix0; this._prefix1 = prefix1; this._m00 = m00; this._m01 = m01; this._m02 = m02; this._m03 = m03; this._m10 = m10; this._m11 = m11; this._m12 = m12; this._m13 = m13; this._m20 = m20; this._m21 = m21; this._m22 = m22; this._m23 = m23; this._matrix = new System.Double[,] {{this._m00, this._m01, this._m02, this._m03}, {this._m10, this._m11, this._m12, this._m13}, {this._m20, this._m21, this._m22, this._m23}};
    }

    public System.Double GetPrefix0() => this._prefix0;

    public System.Double GetPrefix1() => this._prefix1;

    public System.Double GetM00() => this._m00;

    public System.Double GetM01() => this._m01;

    public System.Double GetM02() => this._m02;

    public System.Double GetM03() => this._m03;

    public System.Double GetM10() => this._m10;

    public System.Double GetM11() => this._m11;

    public System.Double GetM12() => this._m12;

    public System.Double GetM13() => this._m13;

    public System.Double GetM20() => this._m20;

    public System.Double GetM21() => this._m21;

    public System.Double GetM22() => this._m22;

    public System.Double GetM23() => this._m23;

    /// <summary>
    /// Returns the same array instance each time, so a caller's change to it shows in later
    /// GetElements results but not in the GetMxx getters.
    /// </summary>
    public System.Double[,] GetElements() => this._matrix;
}
