using System;

namespace SelneNo
{
    /// <summary>
    /// A 3x2 affine transformation: a point (x, y) goes to (x * M11 + y * M21 + M31, x * M12 + y * M22 + M32).
    /// </summary>
    public class Matrix
    {
        private float m11;
        private float m12;
        private float m21;
        private float m22;
        private float m31;
        private float m32;

        public Matrix()
            : this(1f, 0f, 0f, 1f, 0f, 0f)
        {
        }

        public Matrix(float m11, float m12, float m21, float m22, float dx, float dy)
        {
            this.m11 = m11;
            this.m12 = m12;
            this.m21 = m21;
            this.m22 = m22;
            this.m31 = dx;
            this.m32 = dy;
        }

        public float M11
        {
            get { return this.m11; }
        }

        public float M12
        {
            get { return this.m12; }
        }

        public float M21
        {
            get { return this.m21; }
        }

        public float M22
        {
            get { return this.m22; }
        }

        public float M31
        {
            get { return this.m31; }
        }

        public float M32
        {
            get { return this.m32; }
        }

        public float[] Elements
        {
            get { return new[] { this.m11, this.m12, this.m21, this.m22, this.m31, this.m32 }; }
        }

        public bool IsIdentity
        {
            get { return this.m11 == 1f && this.m12 == 0f && this.m21 == 0f && this.m22 == 1f && this.m31 == 0f && this.m32 == 0f; }
        }

        public void Translate(float offsetX, float offsetY, MatrixOrder order)
        {
            this.Multiply(new Matrix(1f, 0f, 0f, 1f, offsetX, offsetY), order);
        }

        public void Scale(float scaleX, float scaleY, MatrixOrder order)
        {
            this.Multiply(new Matrix(scaleX, 0f, 0f, scaleY, 0f, 0f), order);
        }

        /// <summary>
        /// Rotates by the angle in degrees, clockwise in a y-down space.
        /// </summary>
        public void Rotate(float angle, MatrixOrder order)
        {
            double radians = angle * Math.PI / 180.0;
            float cos = (float)Math.Cos(radians);
            float sin = (float)Math.Sin(radians);
            this.Multiply(new Matrix(cos, sin, -sin, cos, 0f, 0f), order);
        }

        public void TransformPoints(PointF[] points)
        {
            for (int i = 0; i < points.Length; i++)
            {
                float x = points[i].X;
                float y = points[i].Y;
                points[i] = new PointF(x * this.m11 + y * this.m21 + this.m31, x * this.m12 + y * this.m22 + this.m32);
            }
        }

        private void Multiply(Matrix other, MatrixOrder order)
        {
            Matrix first = order == MatrixOrder.Prepend ? other : this;
            Matrix second = order == MatrixOrder.Prepend ? this : other;
            float a11 = first.m11 * second.m11 + first.m12 * second.m21;
            float a12 = first.m11 * second.m12 + first.m12 * second.m22;
            float a21 = first.m21 * second.m11 + first.m22 * second.m21;
            float a22 = first.m21 * second.m12 + first.m22 * second.m22;
            float a31 = first.m31 * second.m11 + first.m32 * second.m21 + second.m31;
            float a32 = first.m31 * second.m12 + first.m32 * second.m22 + second.m32;
            this.m11 = a11;
            this.m12 = a12;
            this.m21 = a21;
            this.m22 = a22;
            this.m31 = a31;
            this.m32 = a32;
        }
    }
}
