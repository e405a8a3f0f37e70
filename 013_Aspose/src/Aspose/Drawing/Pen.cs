/*
 * Models a drawing pen, which is a brush plus width, cap, join, dash and transform settings. Every
 * constructor chains to the brush-and-width constructor, which fills in the defaults through
 * fields and then marks the pen modifiable. The Transform, DashCap, DashOffset, DashPattern,
 * DashStyle, StartCap and EndCap setters check that flag first, so calling SetModifiable(false)
 * makes them throw ArgumentException. Choosing a DashStyle rebuilds the dash pattern array, and
 * assigning a DashPattern switches the style to Custom. The transform is a private Matrix that the
 * property copies in and out, while the Scale, Translate, Rotate and Multiply methods change it in
 * place.
 */
using System;
using System.ComponentModel;
using Aspose.Drawing.Drawing2D;

namespace Aspose.Drawing
{
    public class Pen : IDisposable
    {
        private DashStyle dashStyle;
        private float dashOffset;
        private DashCap dashCap;
        private LineCap startCap;
        private LineCap endCap;
        private float[] dashPattern;
        private Brush _brush;
        private float width;
        /// <summary>
        /// The pen owns this matrix. Neither the Transform getter nor its setter ever exposes it
        /// directly.
        /// </summary>
        private Matrix transform = new Matrix();
        /// <summary>
        /// This starts as an empty array rather than null, so CompoundArray never returns null
        /// unless a caller assigns null.
        /// </summary>
        private float[] compoundArray = new float[0];
        private LineJoin lineJoin;
        private float miterLimit;
        private PenAlignment alignment;
        private CustomLineCap customStartCap;
        private CustomLineCap customEndCap;
        /// <summary>
        /// This defaults to false until the constructor's last step sets it, and the guarded
        /// setters read it through IsModifiable.
        /// </summary>
        private bool modifiable;

        //---------------------------------------------------------------------
        // Initialization code
        //---------------------------------------------------------------------

        public Pen(Color color) : this(color, 1.0f)
        {
        }

        /// <summary>
        /// Width and brush are stored without validation, so a null brush or a zero or negative
        /// width is accepted here.
        /// </summary>
        public Pen(Brush brush, float width)
        {
            this.Brush = brush;
            Width = width;

            // Guarded values are written to fields rather than through properties, because
            // modifiable is still false at this point and the StartCap or DashStyle setters would
            // throw. dashPattern stays null, which matches Solid.
            startCap = LineCap.Flat;
            endCap = LineCap.Flat;
            LineJoin = LineJoin.Miter;
            MiterLimit = 10.0f;
            Alignment = PenAlignment.Center;
            dashStyle = DashStyle.Solid;
            dashCap = DashCap.Flat;
            dashOffset = 0.0f;
            // This must come last so that the pen is left open for later changes by callers.
            SetModifiable(true);
        }

        public Pen(Brush brush) : this(brush, 1.0f)
        {
        }

        /// <summary>
        /// A color pen wraps the color in a new SolidBrush, so PenType reports SolidColor until the
        /// brush is replaced.
        /// </summary>
        public Pen(Color color, float width) : this(new SolidBrush(color), width)
        {
        }


        //---------------------------------------------------------------------
        // Properties
        //---------------------------------------------------------------------

        public Color Color
        {
            get
            {
                // A null brush also fails this cast, so it takes the same fallback path as a
                // gradient, texture or hatch brush.
                var solidBrush = Brush as SolidBrush;
                if (solidBrush == null)
                {
                    // In strict mode a non-solid brush raises NotImplementedException. Otherwise
                    // the reminder is issued and black is returned.
                    if (DrawingSettings.StrictMode)
                        throw new NotImplementedException(Diagnostics2.GetNotImplementedMessage("gdi color for not solidbrush is black."));
                    // gdi color for not solidbrush is black.
                    Diagnostics2.ThrowReminder("gdi color for not solidbrush is black.");
                    return Color.Black;
                }
                return solidBrush.Color;
            }
            // Setting a color replaces whatever brush the pen had, so a gradient or texture brush
            // is lost and PenType becomes SolidColor.
            set { Brush = new SolidBrush(value); }
        }

        public Brush Brush
        {
            get { return _brush; }

            set { _brush = value; }
        }

        public float[] CompoundArray
        {
            get { return compoundArray; }

            // The array is stored and returned by reference without a copy, unlike DashPattern, so
            // later edits to it by the caller show through.
            set { compoundArray = value; }
        }

        public float Width
        {
            get { return width; }

            set { width = value; }
        }

        public LineCap StartCap
        {
            get { return startCap; }
            // ValidateLineCap runs before the store, so an immutable pen or an undefined enum
            // value leaves the old cap in place.
            set
            {
                ValidateLineCap(value);
                startCap = value;
            }
        }

        public LineCap EndCap
        {
            get { return endCap; }
            set
            {
                ValidateLineCap(value);
                endCap = value;
            }
        }

        public LineJoin LineJoin
        {
            get { return lineJoin; }
            set { lineJoin = value; }
        }

        public float MiterLimit
        {
            get { return miterLimit; }
            set { miterLimit = value; }
        }

        public PenAlignment Alignment
        {
            get { return alignment; }
            set { alignment = value; }
        }

        public Matrix Transform
        {
            // A copy is returned, so changing the result has no effect on the pen until it is
            // assigned back.
            get { return transform.Clone(); }

            set
            {
                // The incoming matrix is cloned, so later changes to the caller's matrix do not
                // reach the pen. A null value fails at value.Clone().
                if (!IsModifiable())
                    throw new ArgumentException(Diagnostics2.MutableObjectMessage, "object");
                transform = value.Clone();
            }
        }

        public CustomLineCap CustomStartCap
        {
            get { return customStartCap; }
            set { customStartCap = value; }
        }

        public CustomLineCap CustomEndCap
        {
            get { return customEndCap; }

            set { customEndCap = value; }
        }

        public DashCap DashCap
        {
            get { return dashCap; }
            set
            {
                if (!IsModifiable())
                    throw new ArgumentException(Diagnostics2.MutableObjectMessage, "object");
                // Enum.IsDefined rejects any integer cast that is not a named DashCap member.
                if (!Enum.IsDefined(typeof (DashCap), value))
                    throw new InvalidEnumArgumentException("value", (int) value, typeof (DashCap));
                dashCap = value;
            }
        }

        public float DashOffset
        {
            get { return dashOffset; }
            set
            {
                if (!IsModifiable())
                    throw new ArgumentException(Diagnostics2.MutableObjectMessage, "object");
                dashOffset = value;
            }
        }

        public float[] DashPattern
        {
            // Callers get a copy of the pattern, or null when the style is Solid or when the style
            // is Custom with no pattern assigned.
            get { return (float[]) dashPattern?.Clone(); }

            set
            {
                if (!IsModifiable())
                    throw new ArgumentException(Diagnostics2.MutableObjectMessage, "object");

                // A null or empty array is rejected before any state changes, so the previous
                // pattern survives.
                if (value == null || value.Length == 0)
                    throw new ArgumentException(Diagnostics2.ArrayEmptyMessage);

                // A fresh array is filled one element at a time. For example, {2, 0, 1} copies 2,
                // reaches 0, sets the field to null and throws. The old pattern is then gone while
                // DashStyle keeps its previous value.
                this.dashPattern = new float[value.Length];
                for (var i = 0; i < value.Length; i++)
                {
                    if (value[i] <= 0.0f)
                    {
                        this.dashPattern = null;
                        throw new ArgumentException(Diagnostics2.ArrayValuesMessage);
                    }
                    this.dashPattern[i] = value[i];
                }
                // This goes through the property, which calls SetDashPattern(Custom). That method
                // has no Custom case, so the array just copied is kept.
                DashStyle = DashStyle.Custom;
            }
        }

        public DashStyle DashStyle
        {
            get { return dashStyle; }
            set
            {
                if (!IsModifiable())
                    throw new ArgumentException(Diagnostics2.MutableObjectMessage, "object");
                if (!Enum.IsDefined(typeof (DashStyle), value))
                    throw new InvalidEnumArgumentException("value", (int) value, typeof (DashStyle));
                dashStyle = value;
                // Each named style overwrites any custom pattern. Custom leaves the current array
                // unchanged, which may be null.
                SetDashPattern(dashStyle);
            }
        }

        public PenType PenType
        {
            get
            {
                // The brush type is tested in this order. Anything unmatched, including a null
                // brush, reports SolidColor.
                if (Brush is LinearGradientBrush)
                    return PenType.LinearGradient;
                if (Brush is TextureBrush)
                    return PenType.TextureFill;
                if (Brush is Aspose.Drawing.Drawing2D.PathGradientBrush)
                    return PenType.PathGradient;
                if (Brush is Aspose.Drawing.Drawing2D.HatchBrush)
                    return PenType.HatchFill;
                return PenType.SolidColor;
            }
        }


        //---------------------------------------------------------------------
        // Methods
        //---------------------------------------------------------------------

        internal bool IsModifiable() => modifiable;


        internal void SetModifiable(bool modifiable)
        {
            this.modifiable = modifiable;
        }


        //---------------------------------------------------------------------
        // IDisposable method implementation
        //---------------------------------------------------------------------

        public void Dispose()
        {
        }


        //---------------------------------------------------------------------
        // Public methods
        //---------------------------------------------------------------------

        public object Clone()
        {
            // The constructor runs first and sets the defaults. The initializer then overwrites
            // them with this pen's values. dashStyle is set through the field, so SetDashPattern
            // does not run and dashPattern is copied explicitly. The array is shared, but every
            // setter swaps in a new array instead of editing it. The brush is shared by reference,
            // compoundArray is not copied, and the clone is always modifiable.
            var newPen = new Pen(Brush, Width)
            {
                startCap = startCap,
                endCap = endCap,
                LineJoin = LineJoin,
                MiterLimit = MiterLimit,
                Alignment = Alignment,
                dashStyle = dashStyle,
                dashCap = dashCap,
                dashOffset = dashOffset,
                dashPattern = dashPattern,
                transform = transform.Clone(),
                customStartCap = customStartCap,
                customEndCap = customEndCap
            };
            return newPen;
        }


        /// <summary>
	/// Sets the cap styles used at either end of the dashes that make up dashed lines drawn with this  class.
	/// </summary>
        public void SetLineCap(LineCap startCap, LineCap endCap, DashCap dashCap)
        {
            // StartCap is assigned before EndCap. If EndCap fails validation, the new start cap
            // has already been stored.
            StartCap = startCap;
            EndCap = endCap;
            // The dash cap is written to the field directly, so this step skips the modifiability
            // and enum checks that the DashCap setter performs.
            this.dashCap = dashCap;
        }

        /// <summary>
	/// Multiplies the  by the specified  object by prepending the specified  object.
	/// </summary>
	public void ScaleTransform(float sx, float sy)
        {
            ScaleTransform(sx, sy, MatrixOrder.Prepend);
        }

	/// <summary>
	/// Multiplies the  by the specified  object in the specified order.
	/// </summary>
        public void ScaleTransform(float sx, float sy, MatrixOrder order)
        {
            // A new matrix is built and given the scale, then combined with the pen's native
            // matrix in place. None of the transform methods check modifiability.
            var scaleMatrix = new Matrix();
            scaleMatrix.Scale(sx, sy);
            switch (order)
            {
                case MatrixOrder.Prepend:
                    transform.NativeMatrix.Prepend(scaleMatrix.NativeMatrix);
                    break;
                case MatrixOrder.Append:
                    transform.NativeMatrix.Append(scaleMatrix.NativeMatrix);
                    break;
                default:
                    // Any MatrixOrder value other than Prepend or Append, such as an integer cast,
                    // is rejected and leaves the transform untouched.
                    throw new ArgumentException("Invalid value.");
            }
        }


	/// <summary>
	/// Multiplies the  by the specified x and y translation values by prepending the specified  object.
	/// </summary>
	public void TranslateTransform(float dx, float dy)
        {
            TranslateTransform(dx, dy, MatrixOrder.Prepend);
        }

	/// <summary>
	/// Multiplies the  by the specified  object in the specified order.
	/// </summary>
        public void TranslateTransform(float dx, float dy, MatrixOrder order)
        {
            // This follows the same pattern as ScaleTransform, building a translation matrix and
            // folding it into the stored transform.
            var translateMatrix = new Matrix();
            translateMatrix.Translate(dx, dy);
            switch (order)
            {
                case MatrixOrder.Prepend:
                    transform.NativeMatrix.Prepend(translateMatrix.NativeMatrix);
                    break;
                case MatrixOrder.Append:
                    transform.NativeMatrix.Append(translateMatrix.NativeMatrix);
                    break;
                default:
                    throw new ArgumentException("Invalid value.");
            }
        }

	/// <summary>
	/// Multiplies the  by the specified angle of rotation. The rotation is prepended to the transformation.
	/// </summary>
        public void RotateTransform(float angle)
        {
            RotateTransform(angle, MatrixOrder.Prepend);
        }

	/// <summary>
	/// Multiplies the  by the specified angle of rotation in the specified order.
	/// </summary>
        public void RotateTransform(float angle, MatrixOrder order)
        {
            // The rotation matrix is built by Matrix.Rotate with the given angle and then
            // prepended or appended like the other transforms.
            var rotateMatrix = new Matrix();
            rotateMatrix.Rotate(angle);
            switch (order)
            {
                case MatrixOrder.Prepend:
                    transform.NativeMatrix.Prepend(rotateMatrix.NativeMatrix);
                    break;
                case MatrixOrder.Append:
                    transform.NativeMatrix.Append(rotateMatrix.NativeMatrix);
                    break;
                default:
                    throw new ArgumentException("Invalid value.");
            }
        }


	/// <summary>
	/// Resets the  to identity.
	/// </summary>
	public void ResetTransform()
        {
            // This resets the pen's own matrix in place, so earlier copies returned by the
            // Transform getter are not affected.
            transform.Reset();
        }

	/// <summary>
	/// Multiplies the  object with the  object by prepending the  object.
	/// </summary>
	public void MultiplyTransform(Matrix matrix)
        {
            MultiplyTransform(matrix, MatrixOrder.Prepend);
        }



	/// <summary>
	/// Multiplies the  by the specified  object in the specified order.
	/// </summary>
        public void MultiplyTransform(Matrix matrix, MatrixOrder order)
        {
            // The caller's matrix is read but not stored, so a null matrix fails when NativeMatrix
            // is accessed.
            switch (order)
            {
                case MatrixOrder.Prepend:
                    transform.NativeMatrix.Prepend(matrix.NativeMatrix);
                    break;
                case MatrixOrder.Append:
                    transform.NativeMatrix.Append(matrix.NativeMatrix);
                    break;
                default:
                    throw new ArgumentException("Invalid value.");
            }
        }


        //---------------------------------------------------------------------
        // Code to support immutable pens and brushes
        //---------------------------------------------------------------------

        /// <summary>
	/// Checks whether the specified  value is a valid member of the  enumeration.
	/// </summary>
        private void ValidateLineCap(LineCap capValue)
        {
            // Modifiability is checked before the enum, so an immutable pen throws
            // ArgumentException even for an undefined cap value.
            if (!IsModifiable())
                throw new ArgumentException(Diagnostics2.MutableObjectMessage, "object");
            if (!Enum.IsDefined(typeof (LineCap), capValue))
                throw new InvalidEnumArgumentException("value", (int) capValue, typeof (LineCap));
        }

        /// <summary>
        /// This maps each named style to fixed dash and gap lengths. For example, Dash gives {3,
        /// 1}, a dash three units long and a one-unit gap. Solid clears the pattern, and Custom,
        /// which has no case, leaves it as it is.
        /// </summary>
        private void SetDashPattern(DashStyle value)
        {
            switch (value)
            {
                case DashStyle.Solid:
                    dashPattern = null;
                    break;
                case DashStyle.Dash:
                    dashPattern = new float[] {3.0f, 1.0f};
                    break;
                case DashStyle.Dot:
                    dashPattern = new float[] {1.0f, 1.0f};
                    break;
                case DashStyle.DashDot:
                    dashPattern = new float[] {3.0f, 1.0f, 1.0f, 1.0f};
                    break;
                case DashStyle.DashDotDot:
                    dashPattern = new float[] {3.0f, 1.0f, 1.0f, 1.0f, 1.0f, 1.0f};
                    break;
            }
        }
    }
}
