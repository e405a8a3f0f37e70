using System;


/// <summary>
/// Represents an affine transformation matrix
/// </summary>
internal sealed class AffineMatrix : ICloneable
{
        /// <summary>
        /// Raw elements of this matrix
        /// </summary>
        double[] elements;

    /// <summary>
        /// Creates an identity matrix
        /// </summary>
        public AffineMatrix()
    {
        // Layout is [a, b, c, d, e, f]: a..d form the linear part and e, f the translation, used
        // as row vector [x y 1] times the matrix.
        this.elements = new double[6] { 1, 0, 0, 1, 0, 0 }; // identity matrix
    }

    /// <summary>
        /// Creates a matrix with specified elements
        /// </summary>
        /// <param name="rawMatrix">Raw elements of this matrix</param>
        public AffineMatrix(double[] rawMatrix)
    {
        // Only length is checked; a null array throws a NullReferenceException here instead of an
        // ArgumentException.
        if (rawMatrix.Length != 6)
            throw new ArgumentException();

        // The array is stored without copying, so later writes by the caller to rawMatrix change
        // this matrix.
        this.elements = rawMatrix;
    }

    /// <summary>
        /// Element (1, 1) of this matrix that represents x coordinate scaling
        /// </summary>
        public double GetA()
    {
        return this.elements[0];
    }
    /// <summary>
        /// Element (1, 1) of this matrix that represents x coordinate scaling
        /// </summary>
        public void SetA(double value)
    {
        this.elements[0] = value;
    }
    /// <summary>
        /// Element (1, 2) of this matrix representing y coordinate shearing by x coordinate
        /// </summary>
        public double GetB()
    {
        return this.elements[1];
    }
    /// <summary>
        /// Element (1, 2) of this matrix representing y coordinate shearing by x coordinate
        /// </summary>
        public void SetB(double value)
    {
        this.elements[1] = value;
    }
    /// <summary>
        /// Element (2, 1) of this matrix representing x coordinate shearing by y coordinate
        /// </summary>
        public double GetC()
    {
        return this.elements[2];
    }
    /// <summary>
        /// Element (2, 1) of this matrix representing x coordinate shearing by y coordinate
        /// </summary>
        public void SetC(double value)
    {
        this.elements[2] = value;
    }
    /// <summary>
        /// Element (2, 2) of this matrix representing y coordinate scaling
        /// </summary>
        public double GetD()
    {
        return this.elements[3];
    }
    /// <summary>
        /// Element (2, 2) of this matrix representing y coordinate scaling
        /// </summary>
        public void SetD(double value)
    {
        this.elements[3] = value;
    }
    /// <summary>
        /// Element (3, 1) of this matrix representing x coordinate translating
        /// </summary>
        public double GetE()
    {
        return this.elements[4];
    }
    /// <summary>
        /// Element (3, 1) of this matrix representing x coordinate translating
        /// </summary>
        public void SetE(double value)
    {
        this.elements[4] = value;
    }
    /// <summary>
        /// Element (3, 2) of this matrix representing y coordinate translating
        /// </summary>
        public double GetF()
    {
        return this.elements[5];
    }
    /// <summary>
        /// Element (3, 2) of this matrix representing y coordinate translating
        /// </summary>
        public void SetF(double value)
    {
        this.elements[5] = value;
    }

    /// <summary>
        /// Performs affine transformation of tuple (x, y) by this matrix:
        /// [x'] = [x y 1]*[matrix]
        /// </summary>
        /// <param name="x">x-coordinate</param>
        /// <param name="y">y-coordinate</param>
        /// <param name="x2">x'-coordinate</param>
        /// <param name="y2">y'-coordinate</param>
        public void TransformPoint(double x, double y, out double x2, out double y2)
    {
        // Row-vector convention: x' = a*x + c*y + e. For a=2, c=0, e=5 and x=3 the result is 11.
        x2 = this.GetA() * x + this.GetC() * y + this.GetE();
        y2 = this.GetB() * x + this.GetD() * y + this.GetF();
    }
    /// <summary>
        /// Performs affine transformation by inverted matrix
        /// </summary>
        public void TransformPointInverse(double x, double y, out double x2, out double y2)
    {
        // Closed-form inverse using determinant a*d - c*b. When the determinant is zero the
        // division yields infinity or NaN rather than throwing.
        x2 = (this.GetD() * x - this.GetC() * y + this.GetC() * this.GetF() - this.GetD() * this.GetE()) / (this.GetA() * this.GetD() - this.GetC() * this.GetB());
        // Same determinant as the x formula. For a=2, d=1, b=c=0, e=5, f=0, point (11, 0) maps
        // back to (3, 0).
        y2 = (this.GetA() * y - this.GetB() * x + this.GetB() * this.GetE() - this.GetA() * this.GetF()) / (this.GetA() * this.GetD() - this.GetC() * this.GetB());
    }
    /// <summary>
        /// Performs transformation by the linear part of inverted matrix
        /// </summary>
        public void TransformPointInverseLinear(double x, double y, out double x2, out double y2)
    {
        // Translation is omitted, so this inverts directions and offsets, not positions. A zero
        // determinant gives infinity or NaN.
        x2 = (this.GetD() * x - this.GetC() * y) / (this.GetA() * this.GetD() - this.GetC() * this.GetB());
        y2 = (this.GetA() * y - this.GetB() * x) / (this.GetA() * this.GetD() - this.GetC() * this.GetB());
    }
    /// <summary>
        /// Performs transformation of vector (x, y) by the linear part of this matrix
        /// </summary>
        /// <param name="x">x-coordinate</param>
        /// <param name="y">y-coordinate</param>
        /// <param name="x2">x'-coordinate</param>
        /// <param name="y2">y'-coordinate</param>
        public void TransformVector(double x, double y, out double x2, out double y2)
    {
        // Translation e and f is ignored, so a vector's length and direction are not shifted by
        // the offset.
        x2 = this.GetA() * x + this.GetC() * y;
        y2 = this.GetB() * x + this.GetD() * y;
    }

    /// <summary>
        /// Multiply current matrix to another matrix and returns new instance.
        /// The matrices are multiplied in such an order "this * matrix"
        /// </summary>
        /// <param name="matrix">The matrix, which will multiply current instance</param>
        /// <returns>Returns new result matrix</returns>
        public AffineMatrix Multiply(AffineMatrix matrix)
    {
        //The matrices are multiplied in such an order "this * matrix"
        AffineMatrix result = new AffineMatrix();
        // Row-vector product: applying the result equals applying this matrix first, then the
        // argument matrix.
        result.SetA(this.GetA() * matrix.GetA() + this.GetB() * matrix.GetC());
        result.SetB(this.GetA() * matrix.GetB() + this.GetB() * matrix.GetD());
        result.SetC(this.GetC() * matrix.GetA() + this.GetD() * matrix.GetC());
        result.SetD(this.GetC() * matrix.GetB() + this.GetD() * matrix.GetD());
        // The translation of this matrix is carried through the argument's linear part before the
        // argument's own translation is added.
        result.SetE(this.GetE() * matrix.GetA() + this.GetF() * matrix.GetC() + matrix.GetE());
        result.SetF(this.GetE() * matrix.GetB() + this.GetF() * matrix.GetD() + matrix.GetF());
        return result;
    }

    /// <summary>
        /// Returns raw elements of this matrix
        /// </summary>
        /// <returns>Raw elements as array</returns>
        public double[] ToArray()
    {
        // A copy is returned so callers cannot alter the matrix through the array.
        return (double[])this.elements.Clone();
    }

    /// <summary>
        /// Gets the element of this matrix with specified index
        /// </summary>
        /// <param name="index">Element index</param>
        public double this[int index]
    {
        get
        {
            // Index 0..5 matches the a..f order; other values throw IndexOutOfRangeException.
            return this.elements[index];
        }
    }

    object ICloneable.Clone()
    {
        // The element array is copied so the clone and the original change independently.
        return new AffineMatrix((double[])this.elements.Clone());
    }
}
