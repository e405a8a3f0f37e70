/*
 * A 2-D affine transform held as six float entries in the GDI+ Matrix element order, with methods
 * to map points and rectangles, compose scales, translations, rotations and products, invert, and
 * compare. Beside the entries it keeps a state code from 0 to 7 telling which entries are known to
 * be zero or one, so mapping and composing can use shorter formulas. Scale, Translate, Multiply
 * and the rotations adjust that code themselves or recompute it with UpdateState. On Append a
 * MatrixOrder overload applies its step after the current transform; Prepend goes to the overload
 * without an order, which applies the step to input points first.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing;
using System;
[Configuration((FormatKind)1)]
internal sealed class Transform2D {

    /// <summary>
    /// Entries are in GDI+ order m11, m12, m21, m22, dx, dy. A point (x, y) maps to (x*scaleX +
    /// y*shearX + offsetX, x*shearY + y*scaleY + offsetY), so shearX feeds input y into the new x
    /// and shearY feeds input x into the new y.
    /// </summary>
    private float scaleX;

    private float shearY;

    private float shearX;

    private float scaleY;

    private float offsetX;

    private float offsetY;

    /// <summary>
    /// Classification of the entries, where bit 1 means the offsets may be non-zero. States 0 and 1
    /// have a unit diagonal and zero shear, 2 and 3 have zero shear with any diagonal, 4 and 5 have
    /// a zero diagonal with any shear, and 6 and 7 assume nothing. The mapping and composing code
    /// relies on these zeros and ones and throws for a value outside 0 to 7.
    /// </summary>
    private int state;

    /// <summary>
    /// UpdateState sets this to 0 for an identity, 1 for a pure translation and -1 for anything
    /// else. Operations that produce scale or shear set it to -1.
    /// </summary>
    private int type;

    /// <summary>
    /// Identity: the diagonal is set to 1 and every other field keeps its default of 0, which
    /// matches state 0.
    /// </summary>
    public Transform2D() {
        scaleX = scaleY = 1f;
    }

    [DefaultConstructor]
    public Transform2D(float m11, float m12, float m21, float m22, float dx, float dy) {
        scaleX = m11;
        shearY = m12;
        shearX = m21;
        scaleY = m22;
        offsetX = dx;
        offsetY = dy;
        UpdateState();
    }

    /// <summary>
    /// Needs at least six elements, in the same order as ToArray. Extra elements are ignored, and a
    /// shorter array throws IndexOutOfRangeException.
    /// </summary>
    public Transform2D(float[] elements) : this(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]) {
    }

    /// <summary>
    /// Indexed by the current state, this gives the state after a prepended quarter turn. A quarter
    /// turn swaps the diagonal with the shear pair and keeps the translation bit, so 2 becomes 4, 5
    /// becomes 3, and 6 and 7 stay general.
    /// </summary>
    private static readonly int[] rotateStates = new int[] { 4, 5, 4, 5, 2, 3, 6, 7 };

    [Serialized]
    public float ScaleX {
        get {
            return scaleX;
        }
    }

    [Serialized]
    public float ShearY {
        get {
            return shearY;
        }
    }

    [Serialized]
    public float ShearX {
        get {
            return shearX;
        }
    }

    [Serialized]
    public float ScaleY {
        get {
            return scaleY;
        }
    }

    [Serialized]
    public float OffsetX {
        get {
            return offsetX;
        }
    }

    [Serialized]
    public float OffsetY {
        get {
            return offsetY;
        }
    }

    /// <summary>
    /// Compares the entries themselves rather than state, so it is also true for a transform whose
    /// cached state is higher than needed.
    /// </summary>
    public bool IsIdentity() {
        return scaleX == 1f && shearY == 0f && shearX == 0f && scaleY == 1f && offsetX == 0f && offsetY == 0f;
    }

    /// <summary>
    /// Uses the same order as the six-value constructor, so new Transform2D(t.ToArray()) rebuilds
    /// an equal transform.
    /// </summary>
    public float[] ToArray() {
        return new float[] { scaleX, shearY, shearX, scaleY, offsetX, offsetY };
    }

    /// <summary>
    /// Maps points in place from offset up to offset + count, capped at the array length; a count
    /// of zero or less leaves the array unchanged. The state is read once, and each case uses only
    /// the entries that state allows. For example, state 3 with scale (2, 3) and offset (1, 1)
    /// turns (1, 1) into (3, 4).
    /// </summary>
    public void TransformPoints(System.Drawing.PointF[] points, int offset, int count) {
        int i;
        float x;
        float y;
        int end;
        int currentState = state;
        end = offset + count;
        if (end > points.Length) {
            end = points.Length;
        }

        for (i = offset; i < end; i++) {
            x = points[i].X;
            y = points[i].Y;
            switch (currentState) {
            case 0:
                continue;
            case 7:
                points[i] = new System.Drawing.PointF((float)(x * scaleX + y * shearX) + offsetX, (float)(x * shearY + y * scaleY) + offsetY);
                continue;
            case 6:
                points[i] = new System.Drawing.PointF(x * scaleX + y * shearX, x * shearY + y * scaleY);
                continue;
            case 5:
                points[i] = new System.Drawing.PointF(y * shearX + offsetX, x * shearY + offsetY);
                continue;
            case 4:
                points[i] = new System.Drawing.PointF(y * shearX, x * shearY);
                continue;
            case 3:
                points[i] = new System.Drawing.PointF(x * scaleX + offsetX, y * scaleY + offsetY);
                continue;
            case 2:
                points[i] = new System.Drawing.PointF(x * scaleX, y * scaleY);
                continue;
            case 1:
                points[i] = new System.Drawing.PointF(x + offsetX, y + offsetY);
                continue;
            default:
                ThrowStateError();
                continue;
            }
        }
    }

    /// <summary>
    /// Uses the same per-state formulas as TransformPoints for a single point. The argument is
    /// copied into a new PointF, which is returned unchanged in state 0.
    /// </summary>
    public System.Drawing.PointF TransformPoint(System.Drawing.PointF point) {
        System.Drawing.PointF result;
        float x, y;
        result = new System.Drawing.PointF(point.X, point.Y);
        int currentState = state;
        x = result.X;
        y = result.Y;
        switch (currentState) {
        case 7:
            result = new System.Drawing.PointF(x * scaleX + y * shearX + offsetX, x * shearY + y * scaleY + offsetY);
            break;
        case 6:
            result = new System.Drawing.PointF(x * scaleX + y * shearX, x * shearY + y * scaleY);
            break;
        case 5:
            result = new System.Drawing.PointF(y * shearX + offsetX, x * shearY + offsetY);
            break;
        case 4:
            result = new System.Drawing.PointF(y * shearX, x * shearY);
            break;
        case 3:
            result = new System.Drawing.PointF(x * scaleX + offsetX, y * scaleY + offsetY);
            break;
        case 2:
            result = new System.Drawing.PointF(x * scaleX, y * scaleY);
            break;
        case 1:
            result = new System.Drawing.PointF(x + offsetX, y + offsetY);
            break;
        case 0:
            break;
        default:
            ThrowStateError();
            break;
        }

        return result;
    }

    public void TransformPoints(System.Drawing.PointF[] points) {
        TransformPoints(points, 0, points.Length);
    }

    /// <summary>
    /// Maps only the top-left and bottom-right corners and builds the rectangle spanning their
    /// images; with scale (2, 2), (1, 1, 3, 4) becomes (2, 2, 6, 8). A negative scale factor gives
    /// a negative width or height.
    /// </summary>
    public System.Drawing.RectangleF TransformRectangle(System.Drawing.RectangleF rect) {
        System.Drawing.PointF topLeft = TransformPoint(new System.Drawing.PointF(rect.Left, rect.Top));
        System.Drawing.PointF bottomRight = TransformPoint(new System.Drawing.PointF(rect.Right, rect.Bottom));
        return System.Drawing.RectangleF.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
    }

    /// <summary>
    /// Appends a scale: the offsets and the entries feeding each output coordinate are multiplied,
    /// with the new x scaled by sx and the new y by sy. For example, state 1 with offset (5, 0) and
    /// Scale(2, 3, Append) ends with scale (2, 3), offset (10, 0) and state 3.
    /// </summary>
    public void Scale(float sx, float sy, System.Drawing.Drawing2D.MatrixOrder order) {
        if (order == System.Drawing.Drawing2D.MatrixOrder.Prepend) {
            Scale(sx, sy);
            return;
        }

        // Marks scale as present for the unit-diagonal states even when sx and sy are 1. States 4
        // and 5 keep their zero diagonal, so only their shears change below.
        if (state == 1 || state == 0) {
            state |= 2;
        }

        if ((state & 4) != 0) {
            shearX *= sx;
            shearY *= sy;
            if ((state & 2) != 0) {
                scaleX *= sx;
                scaleY *= sy;
            }
        } else {
            scaleX *= sx;
            scaleY *= sy;
        }

        // Offsets are scaled only when the translation bit says they can be non-zero.
        if ((state & 1) != 0) {
            offsetX *= sx;
            offsetY *= sy;
        }

        type = -1;
    }

    /// <summary>
    /// Prepends a scale, so it acts on input x and y before the current transform. Entries
    /// multiplied by input x (scaleX, shearY) take sx, entries multiplied by input y (shearX,
    /// scaleY) take sy, and the offsets stay as they are. Returns this for chaining.
    /// </summary>
    public Transform2D Scale(float sx, float sy) {
        int currentState = state;
        // Only states 2, 3, 6 and 7 have a diagonal that is not fixed at 1 or 0, so only they
        // scale it here; states 0 and 1 set it in the case below.
        if ((currentState & 2) != 0) {
            scaleX *= sx;
            scaleY *= sy;
        }

        switch (currentState) {
        case 4:
        case 5:
        case 6:
        case 7:
            shearX *= sy;
            shearY *= sx;
            // If both shear entries are now zero (for example when sx and sy are both 0), the
            // state falls back to the translation bit alone. It also keeps the scale bit when the
            // diagonal is not (1, 1), which includes the zero diagonal of states 4 and 5.
            if (shearX == 0f && shearY == 0f) {
                currentState &= 1;
                if (scaleX == 1f && scaleY == 1f) {
                    type = (currentState != 0 ? 1 : 0);
                } else {
                    currentState |= 2;
                    type = -1;
                }

                state = currentState;
            }

            break;
        case 2:
        case 3:
            // Scaling back to a unit diagonal drops the scale bit; for example, scale (2, 2)
            // followed by Scale(0.5f, 0.5f) turns state 3 back into 1.
            if (scaleX == 1f && scaleY == 1f) {
                state = currentState = (currentState & 1);
                type = (currentState != 0 ? 1 : 0);
            } else {
                type = -1;
            }

            break;
        case 0:
        case 1:
            // The diagonal was 1, so it simply becomes (sx, sy). State 1 with offset (5, 0) and
            // Scale(2, 3) gives scale (2, 3), the same offset and state 3, so (1, 1) then maps to
            // (7, 3).
            scaleX = sx;
            scaleY = sy;
            if (sx != 1f || sy != 1f) {
                state = currentState | 2;
                type = -1;
            }

            break;
        default:
            ThrowStateError();
            break;
        }

        return this;
    }

    /// <summary>
    /// Appends a translation, which only shifts the output, so (tx, ty) is added to the offsets.
    /// States without the translation bit have zero offsets, take (tx, ty) directly and gain bit 1,
    /// even when both values are 0.
    /// </summary>
    public void Translate(float tx, float ty, System.Drawing.Drawing2D.MatrixOrder order) {
        if (order == System.Drawing.Drawing2D.MatrixOrder.Prepend) {
            Translate(tx, ty);
            return;
        }

        switch (state) {
        case 0:
        case 2:
        case 4:
        case 6:
            offsetX = tx;
            offsetY = ty;
            state |= 1;
            type |= 1;
            return;
        case 1:
        case 3:
        case 5:
        case 7:
            offsetX += tx;
            offsetY += ty;
            return;
        default:
            return;
        }
    }

    /// <summary>
    /// Prepends a translation: (tx, ty) is carried through the linear part, using only the entries
    /// the state allows, and added to the offset. A new offset of (0, 0) clears the translation
    /// bit, and a non-zero one sets it. Returns this.
    /// </summary>
    public Transform2D Translate(float tx, float ty) {
        switch (state) {
        case 7:
            offsetX = (float)(tx * scaleX + ty * shearX) + offsetX;
            offsetY = (float)(tx * shearY + ty * scaleY) + offsetY;
            if (offsetX == 0d && offsetY == 0d) {
                state = 6;
                if (type != -1) {
                    type--;
                }
            }

            break;
        case 6:
            offsetX = tx * scaleX + ty * shearX;
            offsetY = tx * shearY + ty * scaleY;
            if (offsetX != 0d || offsetY != 0d) {
                state = 7;
                type |= 1;
            }

            break;
        case 5:
            offsetX = ty * shearX + offsetX;
            offsetY = tx * shearY + offsetY;
            if (offsetX == 0d && offsetY == 0d) {
                state = 4;
                if (type != -1) {
                    type--;
                }
            }

            break;
        case 4:
            offsetX = ty * shearX;
            offsetY = tx * shearY;
            if (offsetX != 0d || offsetY != 0d) {
                state = 5;
                type |= 1;
            }

            break;
        case 3:
            offsetX = tx * scaleX + offsetX;
            offsetY = ty * scaleY + offsetY;
            if (offsetX == 0d && offsetY == 0d) {
                state = 2;
                if (type != -1) {
                    type--;
                }
            }

            break;
        case 2:
            // For example, scale (2, 3) and Translate(1, 1) give offset (2, 3) and state 3.
            offsetX = tx * scaleX;
            offsetY = ty * scaleY;
            if (offsetX != 0d || offsetY != 0d) {
                state = 3;
                type |= 1;
            }

            break;
        case 1:
            offsetX = tx + offsetX;
            offsetY = ty + offsetY;
            // A translation that cancels the current one returns to identity; for example, offset
            // (5, 5) and Translate(-5, -5) give state 0 and type 0.
            if (offsetX == 0f && offsetY == 0f) {
                state = 0;
                type = 0;
            }

            break;
        case 0:
            offsetX = tx;
            offsetY = ty;
            if (tx != 0f || ty != 0f) {
                state = 1;
                type = 1;
            }

            break;
        default:
            ThrowStateError();
            break;
        }

        return this;
    }

    /// <summary>
    /// Appends other, so points go through this transform first and then through other. An
    /// identity, pure-translation, pure-scale or pure-shear other takes a shortcut, and every other
    /// state uses the full product.
    /// </summary>
    public void Multiply(Transform2D other, System.Drawing.Drawing2D.MatrixOrder order) {
        if (order == System.Drawing.Drawing2D.MatrixOrder.Prepend) {
            Multiply(other);
            return;
        }

        float m0;
        int currentState = state;
        float t00;
        float t11;
        float t01;
        float t10;
        float m1;
        float t02;
        float t12;
        int otherState = other.state;
        switch (otherState) {
        case 0:
            return;
        // Other only shifts the output, so its offset is added; states without the translation bit
        // take the offset directly.
        case 1:
            switch (currentState) {
            case 0:
            case 2:
            case 4:
            case 6:
                offsetX = other.offsetX;
                offsetY = other.offsetY;
                state = currentState | 1;
                type |= 1;
                break;
            case 1:
            case 3:
            case 5:
            case 7:
                offsetX += other.offsetX;
                offsetY += other.offsetY;
                break;
            }

            return;
        // Same update as Scale with MatrixOrder.Append, using other's diagonal as the factors.
        case 2:
            if (currentState == 1 || currentState == 0) {
                state = currentState | 2;
            }

            t00 = other.scaleX;
            t11 = other.scaleY;
            if ((currentState & 4) != 0) {
                shearX *= t00;
                shearY *= t11;
                if ((currentState & 2) != 0) {
                    scaleX *= t00;
                    scaleY *= t11;
                }
            } else {
                scaleX *= t00;
                scaleY *= t11;
            }

            if ((currentState & 1) != 0) {
                offsetX *= t00;
                offsetY *= t11;
            }

            type = -1;
            return;
        // Other has a zero diagonal, so it swaps the output coordinates and scales them. The new x
        // output is the old y output times other.shearX, and the new y output is the old x output
        // times other.shearY, offsets included. Toggling bit 4 moves states 0 to 3 up by four,
        // while 4 and 5 become 2 and 3.
        case 4:
            if (currentState == 5 || currentState == 4) {
                currentState |= 2;
                state = currentState ^ 4;
            }

            if (currentState == 1 || currentState == 0 || currentState == 3 || currentState == 2) {
                state = currentState ^ 4;
            }

            t01 = other.shearX;
            t10 = other.shearY;
            m0 = scaleX;
            scaleX = shearY * t01;
            shearY = m0 * t10;
            m0 = shearX;
            shearX = scaleY * t01;
            scaleY = m0 * t10;
            m0 = offsetX;
            offsetX = offsetY * t01;
            offsetY = m0 * t10;
            type = -1;
            return;
        default:
            t00 = other.scaleX;
            t01 = other.shearX;
            t02 = other.offsetX;
            t10 = other.shearY;
            t11 = other.scaleY;
            t12 = other.offsetY;
            // This transform's offset is first carried through other's linear part and added to
            // other's offset. For example, offset (1, 0) followed by other with scale (2, 2) and
            // offset (3, 0) gives offset (5, 0).
            if ((currentState & 1) != 0) {
                m0 = offsetX;
                m1 = offsetY;
                t02 = (float)(t02 + m0 * t00) + m1 * t01;
                t12 = (float)(t12 + m0 * t10) + m1 * t11;
            }

            // Each case multiplies this linear part by other's, skipping products with entries
            // that its state fixes at zero.
            switch (currentState) {
            case 6:
            case 7:
                offsetX = t02;
                offsetY = t12;
                m0 = scaleX;
                m1 = shearY;
                scaleX = m0 * t00 + m1 * t01;
                shearY = m0 * t10 + m1 * t11;
                m0 = shearX;
                m1 = scaleY;
                shearX = m0 * t00 + m1 * t01;
                scaleY = m0 * t10 + m1 * t11;
                break;
            case 4:
            case 5:
                offsetX = t02;
                offsetY = t12;
                m0 = shearY;
                scaleX = m0 * t01;
                shearY = m0 * t11;
                m0 = shearX;
                shearX = m0 * t00;
                scaleY = m0 * t10;
                break;
            case 2:
            case 3:
                offsetX = t02;
                offsetY = t12;
                m0 = scaleX;
                scaleX = m0 * t00;
                shearY = m0 * t10;
                m0 = scaleY;
                shearX = m0 * t01;
                scaleY = m0 * t11;
                break;
            // With a unit diagonal and no shear, the linear part is simply other's, so OR-ing the
            // two states is enough. The other cases recompute the state with UpdateState.
            case 0:
            case 1:
                offsetX = t02;
                offsetY = t12;
                scaleX = t00;
                shearY = t10;
                shearX = t01;
                scaleY = t11;
                state = currentState | otherState;
                type = -1;
                return;
            default:
                ThrowStateError();
                break;
            }

            UpdateState();
            return;
        }
    }

    /// <summary>
    /// Prepends other, so points go through other first and then through this transform. An
    /// identity this copies other outright. A pure-translation or pure-scale other is handed to the
    /// Translate or Scale overload without an order.
    /// </summary>
    public void Multiply(Transform2D other) {
        float m0, t01, t10;
        int currentState = state;
        int otherState = other.state;
        if (currentState == 0) {
            // Only the entries other's state allows are copied. State 4 copies the diagonal too,
            // because in other it is zero while this transform has 1.
            if ((otherState & 2) != 0) {
                scaleX = other.scaleX;
                scaleY = other.scaleY;
            }

            if ((otherState & 4) != 0) {
                scaleX = other.scaleX;
                shearX = other.shearX;
                shearY = other.shearY;
                scaleY = other.scaleY;
            }

            if ((otherState & 1) != 0) {
                offsetX = other.offsetX;
                offsetY = other.offsetY;
            }

            state = otherState;
            type = other.type;
            return;
        }

        switch (otherState) {
        case 0:
            return;
        case 1:
            Translate(other.offsetX, other.offsetY);
            return;
        case 2:
            Scale(other.scaleX, other.scaleY);
            return;
        // Other swaps the input coordinates. The result's x-input weights are this transform's
        // y-input weights times other.shearY, and its y-input weights are the x-input weights
        // times other.shearX; the offsets stay. XOR with 6 swaps the shear-only and scale-only
        // states, so 3 becomes 5. State 1 becomes 5 and keeps its offset.
        case 4:
            switch (currentState) {
            case 6:
            case 7:
                t01 = other.shearX;
                t10 = other.shearY;
                m0 = scaleX;
                scaleX = shearX * t10;
                shearX = m0 * t01;
                m0 = shearY;
                shearY = scaleY * t10;
                scaleY = m0 * t01;
                type = -1;
                return;
            case 4:
            case 5:
                scaleX = shearX * other.shearY;
                shearX = 0f;
                scaleY = shearY * other.shearX;
                shearY = 0f;
                state = currentState ^ 6;
                type = -1;
                return;
            case 2:
            case 3:
                shearX = scaleX * other.shearX;
                scaleX = 0f;
                shearY = scaleY * other.shearY;
                scaleY = 0f;
                state = currentState ^ 6;
                type = -1;
                return;
            case 1:
                scaleX = 0f;
                shearX = other.shearX;
                shearY = other.shearY;
                scaleY = 0f;
                state = 5;
                type = -1;
                return;
            }

            break;
        }

        // Full product for other states 3, 5, 6 and 7: other's linear part and offset are both
        // mapped through this transform's linear part, and this offset is added.
        float m1;
        float t00 = other.scaleX;
        t01 = other.shearX;
        float t02 = other.offsetX;
        t10 = other.shearY;
        float t11 = other.scaleY;
        float t12 = other.offsetY;
        switch (currentState) {
        case 6:
        case 7:
            // State 6 gains the translation bit when other has one, and state 7 already has it.
            // The result stays in a general state without a call to UpdateState.
            if (currentState == 6) {
                state = currentState | otherState;
            }

            m0 = scaleX;
            m1 = shearX;
            scaleX = (float)(t00 * m0) + t10 * m1;
            shearX = (float)(t01 * m0) + t11 * m1;
            offsetX = (float)(offsetX + t02 * m0) + t12 * m1;
            m0 = shearY;
            m1 = scaleY;
            shearY = (float)(t00 * m0) + t10 * m1;
            scaleY = (float)(t01 * m0) + t11 * m1;
            offsetY = (float)(offsetY + t02 * m0) + t12 * m1;
            type = -1;
            return;
        case 4:
        case 5:
            m0 = shearX;
            scaleX = t10 * m0;
            shearX = t11 * m0;
            offsetX += t12 * m0;
            m0 = shearY;
            shearY = t00 * m0;
            scaleY = t01 * m0;
            offsetY += t02 * m0;
            break;
        case 2:
        case 3:
            m0 = scaleX;
            scaleX = t00 * m0;
            shearX = t01 * m0;
            offsetX += t02 * m0;
            m0 = scaleY;
            shearY = t10 * m0;
            scaleY = t11 * m0;
            offsetY += t12 * m0;
            break;
        // For example, offset (1, 0) with other scale (2, 2) and offset (3, 0) gives scale (2, 2),
        // offset (4, 0) and state 3.
        case 1:
            scaleX = t00;
            shearX = t01;
            offsetX += t02;
            shearY = t10;
            scaleY = t11;
            offsetY += t12;
            state = otherState | 1;
            type = -1;
            return;
        default:
            ThrowStateError();
            break;
        }

        // Cases 2 to 5 may have produced any mix of entries, so the state is reclassified.
        UpdateState();
    }

    /// <summary>
    /// Appends a rotation by angle degrees. Zero returns at once. Quarter and half turns use exact
    /// swaps and negations, so no sine or cosine rounding leaves tiny non-zero entries. Other
    /// angles rotate both the linear part and the offsets.
    /// </summary>
    public void Rotate(float angle, System.Drawing.Drawing2D.MatrixOrder order) {
        if (angle == 0f) {
            return;
        }

        if (order == System.Drawing.Drawing2D.MatrixOrder.Prepend) {
            Rotate(angle);
            return;
        }

        if (angle == 90f || angle == -270f) {
            AppendRotate90();
            return;
        }

        if (angle == -90f || angle == 270f) {
            AppendRotate270();
            return;
        }

        if (angle == 180f || angle == -180f) {
            AppendRotate180();
            return;
        }

        double radians = AngleConverter.ToRadians(angle);
        double sin = System.Math.Sin(radians);
        double cos = System.Math.Cos(radians);
        // If the cosine comes out as exactly 1, the transform is left unchanged. Otherwise each
        // output pair (x, y) becomes (x cos - y sin, x sin + y cos), and UpdateState reclassifies.
        if (cos != 1d) {
            float m0 = scaleX;
            float m1 = shearY;
            scaleX = (float)(cos * m0 - sin * m1);
            shearY = (float)(sin * m0 + cos * m1);
            m0 = shearX;
            m1 = scaleY;
            shearX = (float)(cos * m0 - sin * m1);
            scaleY = (float)(sin * m0 + cos * m1);
            m0 = offsetX;
            m1 = offsetY;
            offsetX = (float)(cos * m0 - sin * m1);
            offsetY = (float)(sin * m0 + cos * m1);
            UpdateState();
        }
    }

    /// <summary>
    /// Prepends a rotation by angle degrees, rotating input points before the current transform.
    /// The offsets are unaffected, and quarter and half turns use exact helpers as in the appending
    /// overload.
    /// </summary>
    public void Rotate(float angle) {
        if (angle == 0f) {
            return;
        }

        if (angle == 90f || angle == -270f) {
            Rotate90();
            return;
        }

        if (angle == -90f || angle == 270f) {
            Rotate270();
            return;
        }

        if (angle == 180f || angle == -180f) {
            Rotate180();
            return;
        }

        double radians = AngleConverter.ToRadians(angle);
        double sin = System.Math.Sin(radians);
        double cos = System.Math.Cos(radians);
        if (cos != 1d) {
            float m0 = scaleX;
            float m1 = shearX;
            scaleX = (float)(cos * m0 + sin * m1);
            shearX = (float)(-sin * m0 + cos * m1);
            m0 = shearY;
            m1 = scaleY;
            shearY = (float)(cos * m0 + sin * m1);
            scaleY = (float)(-sin * m0 + cos * m1);
            UpdateState();
        }
    }

    /// <summary>
    /// Rotates about point in output space by moving point to the origin, rotating and moving back,
    /// with each step appended.
    /// </summary>
    public void RotateAt(float angle, System.Drawing.PointF point, System.Drawing.Drawing2D.MatrixOrder order) {
        if (order == System.Drawing.Drawing2D.MatrixOrder.Prepend) {
            RotateAt(angle, point);
            return;
        }

        Translate(-point.X, -point.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
        Rotate(angle, System.Drawing.Drawing2D.MatrixOrder.Append);
        Translate(point.X, point.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
    }

    /// <summary>
    /// Prepended steps act on the input in reverse order. The input is therefore shifted by -point,
    /// rotated and shifted back, which rotates about point in input space.
    /// </summary>
    public void RotateAt(float angle, System.Drawing.PointF point) {
        Translate(point.X, point.Y);
        Rotate(angle);
        Translate(-point.X, -point.Y);
    }

    /// <summary>
    /// Returns to identity with state and type 0, matching the default constructor.
    /// </summary>
    public void Reset() {
        scaleX = scaleY = 1f;
        shearY = shearX = offsetX = offsetY = 0f;
        state = 0;
        type = 0;
    }

    public void AddShear(float deltaX, float deltaY) {
        shearX += deltaX;
        shearY += deltaY;
    }

    /// <summary>
    /// Copies the cached state and type as well, so the copy needs no reclassification.
    /// </summary>
    public Transform2D Clone() {
        return new Transform2D() {
            scaleX = scaleX,
            shearY = shearY,
            shearX = shearX,
            scaleY = scaleY,
            offsetX = offsetX,
            offsetY = offsetY,
            state = state,
            type = type
        };
    }

    public override string ToString() {
        return string.Format(StringTable.GetString(1523015622), new object[] { scaleX, shearY, shearX, scaleY, offsetX, offsetY });
    }

    /// <summary>
    /// Delegates to a GDI+ Matrix and returns null when that matrix reports it is not invertible,
    /// for example for scale (0, 1). The six-value constructor reclassifies the result.
    /// </summary>
    public Transform2D Inverse() {
        System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix(ScaleX, ShearY, ShearX, ScaleY, OffsetX, OffsetY);
        if (!matrix.IsInvertible) {
            return null;
        }

        matrix.Invert();
        float[] elements = matrix.Elements;
        return new Transform2D(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
    }

    /// <summary>
    /// Combines the six entries with a multiplier of 31 in a long, then folds its high and low
    /// halves together into the int result.
    /// </summary>
    public override int GetHashCode() {
        long hash = scaleX.GetHashCode();
        hash = hash * 31 + shearX.GetHashCode();
        hash = hash * 31 + offsetX.GetHashCode();
        hash = hash * 31 + shearY.GetHashCode();
        hash = hash * 31 + scaleY.GetHashCode();
        hash = hash * 31 + offsetY.GetHashCode();
        return (int)hash ^ (int)(hash >> 32);
    }

    public override bool Equals(object obj) {
        Transform2D other = obj as Transform2D;
        if (other == (Transform2D)null) {
            return false;
        }

        return AreEqual(this, other);
    }

    /// <summary>
    /// Two transforms are equal when their six entries compare equal with ==; the cached state and
    /// type are ignored. The null tests use the overloaded operator, which comes back here and ends
    /// at the ReferenceEquals check.
    /// </summary>
    public static bool AreEqual(Transform2D first, Transform2D second) {
        if (object.ReferenceEquals(first, second)) {
            return true;
        }

        if ((Transform2D)null == first) {
            return false;
        }

        if ((Transform2D)null == second) {
            return false;
        }

        return first.scaleX == second.scaleX && first.shearY == second.shearY && first.shearX == second.shearX && first.scaleY == second.scaleY && first.offsetX == second.offsetX && first.offsetY == second.offsetY;
    }

    public static bool operator ==(Transform2D left, Transform2D right) {
        return AreEqual(left, right);
    }

    public static bool operator !=(Transform2D left, Transform2D right) {
        return !AreEqual(left, right);
    }

    public static bool IsNullOrIdentity(Transform2D transform) {
        return transform == (Transform2D)null || transform.IsIdentity();
    }

    /// <summary>
    /// Maps source onto target by moving source's centre to the origin, scaling by the ratio of the
    /// sizes and moving to target's centre. For source (0, 0, 10, 20) and target (100, 100, 20,
    /// 10), the steps are offset (-5, -10), scale (2, 0.5) and offset (110, 105), so (0, 0) lands
    /// on (100, 100). A zero source width or height makes a factor infinite or NaN, because float
    /// division does not throw.
    /// </summary>
    public static Transform2D BetweenRectangles(System.Drawing.RectangleF source, System.Drawing.RectangleF target) {
        Transform2D result = new Transform2D();
        float sourceCenterX = source.X + source.Width / 2f;
        float sourceCenterY = source.Y + source.Height / 2f;
        result.Translate(-sourceCenterX, -sourceCenterY);
        float factorX = target.Width / source.Width;
        float factorY = target.Height / source.Height;
        result.Scale(factorX, factorY, System.Drawing.Drawing2D.MatrixOrder.Append);
        float targetCenterX = target.X + target.Width / 2f;
        float targetCenterY = target.Y + target.Height / 2f;
        result.Translate(targetCenterX, targetCenterY, System.Drawing.Drawing2D.MatrixOrder.Append);
        return result;
    }

    /// <summary>
    /// Prepended quarter turn: x inputs take the old y-input weights, and y inputs take the negated
    /// old x-input weights. The table gives the new state, and a swap that leaves a unit diagonal
    /// drops the scale bit.
    /// </summary>
    private void Rotate90() {
        float temp = scaleX;
        scaleX = shearX;
        shearX = -temp;
        temp = shearY;
        shearY = scaleY;
        scaleY = -temp;
        int newState = rotateStates[state];
        if ((newState & 6) == 2 && scaleX == 1f && scaleY == 1f) {
            newState -= 2;
        }

        state = newState;
        type = -1;
    }

    /// <summary>
    /// Prepended half turn, which negates the linear part; the shears are negated only when the
    /// shear bit allows non-zero values. Without shear, a diagonal of (-1, -1) becomes (1, 1) and
    /// clears the scale bit with &amp; -3, while any other diagonal sets it.
    /// </summary>
    private void Rotate180() {
        scaleX = -scaleX;
        scaleY = -scaleY;
        int currentState = state;
        if ((currentState & 4) != 0) {
            shearX = -shearX;
            shearY = -shearY;
        } else if (scaleX == 1f && scaleY == 1f) {
            state = currentState & -3;
        } else {
            state = currentState | 2;
        }

        type = -1;
    }

    /// <summary>
    /// Inverse of Rotate90: x inputs take the negated old y-input weights and y inputs take the old
    /// x-input weights, with the same state handling.
    /// </summary>
    private void Rotate270() {
        float temp = scaleX;
        scaleX = -shearX;
        shearX = temp;
        temp = shearY;
        shearY = -scaleY;
        scaleY = temp;
        int newState = rotateStates[state];
        if ((newState & 6) == 2 && scaleX == 1f && scaleY == 1f) {
            newState -= 2;
        }

        state = newState;
        type = -1;
    }

    /// <summary>
    /// Appended quarter turn, which maps each output (x, y) to (-y, x), offsets included; for
    /// example, offset (5, 0) becomes (0, 5). UpdateState then reclassifies.
    /// </summary>
    private void AppendRotate90() {
        float temp = scaleX;
        scaleX = -shearY;
        shearY = temp;
        temp = shearX;
        shearX = -scaleY;
        scaleY = temp;
        temp = offsetX;
        offsetX = -offsetY;
        offsetY = temp;
        UpdateState();
    }

    /// <summary>
    /// Appended half turn, which negates every entry, offsets included.
    /// </summary>
    private void AppendRotate180() {
        scaleX = -scaleX;
        shearX = -shearX;
        shearY = -shearY;
        scaleY = -scaleY;
        offsetX = -offsetX;
        offsetY = -offsetY;
        UpdateState();
    }

    /// <summary>
    /// Appended three-quarter turn, which maps each output (x, y) to (y, -x), offsets included.
    /// </summary>
    private void AppendRotate270() {
        float temp = scaleX;
        scaleX = shearY;
        shearY = -temp;
        temp = shearX;
        shearX = scaleY;
        scaleY = -temp;
        temp = offsetX;
        offsetX = offsetY;
        offsetY = -temp;
        UpdateState();
    }

    /// <summary>
    /// Derives state and type from the entries alone, checking shear first, then the diagonal, then
    /// the offset. For example, (2, 0, 0, 2, 0, 0) gives state 2, (0, 1, -1, 0, 3, 4) gives 5, and
    /// (1, 2, 3, 4, 0, 0) gives 6. Only identity and pure translation get types 0 and 1.
    /// </summary>
    private void UpdateState() {
        if (shearX == 0f && shearY == 0f) {
            if (scaleX == 1f && scaleY == 1f) {
                if (offsetX == 0f && offsetY == 0f) {
                    state = 0;
                    type = 0;
                    return;
                } else {
                    state = 1;
                    type = 1;
                    return;
                }
            } else if (offsetX == 0f && offsetY == 0f) {
                state = 2;
                type = -1;
                return;
            } else {
                state = 3;
                type = -1;
                return;
            }
        }

        // A zero diagonal needs both entries to be zero; a single zero still leads to state 6 or
        // 7.
        if (scaleX == 0f && scaleY == 0f) {
            if (offsetX == 0f && offsetY == 0f) {
                state = 4;
                type = -1;
                return;
            } else {
                state = 5;
                type = -1;
                return;
            }
        }

        if (offsetX == 0f && offsetY == 0f) {
            state = 6;
            type = -1;
            return;
        }

        state = 7;
        type = -1;
    }

    /// <summary>
    /// Reached when state holds a value outside 0 to 7.
    /// </summary>
    private static void ThrowStateError() {
        throw new System.InvalidOperationException(StringTable.GetString(1523015587));
    }
}
