/// <summary>
/// Groups several internal helpers of a document and text processing layer. Matrix2x2 is a mutable
/// 2x2 float matrix. Its static Fill and Into methods write results through out parameters, and the
/// value-returning Create methods, wrappers and operators forward to them. LineNavigator walks
/// paragraphs through a ShapeWrapChecker and packs one text paragraph with the shape-only
/// paragraphs around it into a LineNode; the previous node is fed back in, so its trailing shapes
/// become the next line's leading shapes. KeyInfo2 builds or reads curve parameters for prime and
/// binary fields, BlockCipherSession fills encapsulation buffers sized from a cipher profile, and
/// ResourceRegistry2 caches registration keys per data and crop. IndexedTextBuffer edits a copy of
/// a text while tracking per-segment offsets, and TextEncoderBase copies the leading run that needs
/// no escaping as is and passes the rest through EncodeCore.
/// </summary>
internal struct Matrix2x2 : System.IEquatable<Matrix2x2> {
    /// <summary>
    /// First row: cell (0,0) is Row0.X and cell (0,1) is Row0.Y. It is a public mutable field so
    /// the Fill and Into helpers can assign single components in place.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Vector2 Row0;
    /// <summary>
    /// Second row: cell (1,0) is Row1.X and cell (1,1) is Row1.Y.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public Vector2 Row1;
    public Matrix2x2(Vector2 row0, Vector2 row1) {
        Row0 = row0;
        Row1 = row1;
    }
    public Matrix2x2(float m00, float m01, float m10, float m11) {
        Row0 = new Vector2(m00, m01);
        Row1 = new Vector2(m10, m11);
    }
    /// <summary>
    /// Rows (1,0) and (0,1), so multiplying by it on either side leaves a matrix unchanged.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly Matrix2x2 Identity = new Matrix2x2(Vector2.UnitX, Vector2.UnitY);
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public static readonly Matrix2x2 Zero = new Matrix2x2(Vector2.Zero, Vector2.Zero);
    /// <summary>
    /// Uses the cross product of the diagonals. For rows (2,1) and (4,3) it gives 2*3 - 1*4 = 2.
    /// InvertInto relies on it to reject singular matrices.
    /// </summary>
    public float Determinant() {
        float m00 = Row0.X;
        float m01 = Row0.Y;
        float m10 = Row1.X;
        float m11 = Row1.Y;
        return m00 * m11 - m01 * m10;
    }
    /// <summary>
    /// Builds the column from the X component of each row; Column1 does the same with the Y
    /// components.
    /// </summary>
    public Vector2 Column0() {
        return new Vector2(Row0.X, Row1.X);
    }
    public void SetColumn0(Vector2 value) {
        Row0.X = value.X;
        Row1.X = value.Y;
    }
    public Vector2 Column1() {
        return new Vector2(Row0.Y, Row1.Y);
    }
    public void SetColumn1(Vector2 value) {
        Row0.Y = value.X;
        Row1.Y = value.Y;
    }
    public float GetCell00() {
        return Row0.X;
    }
    public void SetCell00(float value) {
        Row0.X = value;
    }
    public float GetCell01() {
        return Row0.Y;
    }
    public void SetCell01(float value) {
        Row0.Y = value;
    }
    public float GetCell10() {
        return Row1.X;
    }
    public void SetCell10(float value) {
        Row1.X = value;
    }
    public float GetCell11() {
        return Row1.Y;
    }
    public void SetCell11(float value) {
        Row1.Y = value;
    }
    public Vector2 Diagonal() {
        return new Vector2(Row0.X, Row1.Y);
    }
    public void SetDiagonal(Vector2 value) {
        Row0.X = value.X;
        Row1.Y = value.Y;
    }
    public float Trace() {
        return Row0.X + Row1.Y;
    }
    /// <summary>
    /// The row selects Row0 or Row1 and the column goes to that Vector2's own indexer. A row other
    /// than 0 or 1 throws IndexOutOfRangeException with both indices in the message.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    public float this[int row, int column] {
        get {
            if (row == 0) {
                return Row0[column];
            }
            if (row == 1) {
                return Row1[column];
            }
            throw new System.IndexOutOfRangeException(string.Concat(new object[]{StringTable2.Lookup(-2077893635), row, StringTable2.Lookup(-2076844183), column, StringTable2.Lookup(-2076844136)}));
        }
        set {
            if (row == 0) {
                Row0[column] = value;
                return;
            }
            if (row == 1) {
                Row1[column] = value;
                return;
            }
            throw new System.IndexOutOfRangeException(string.Concat(new object[]{StringTable2.Lookup(-2077894135), row, StringTable2.Lookup(-2076844183), column, StringTable2.Lookup(-2076844136)}));
        }
    }
    /// <summary>
    /// Replaces the whole struct value with a transposed copy. On a copy of a matrix, only that
    /// copy changes.
    /// </summary>
    public void Transpose() {
        this = Transposed(this);
    }
    /// <summary>
    /// Throws InvalidOperationException through InvertInto when the determinant is exactly zero,
    /// and then leaves this matrix unchanged.
    /// </summary>
    public void Invert() {
        this = CreateInverse(this);
    }
    /// <summary>
    /// The angle goes to System.Math.Cos and Sin, so it is in radians. Rows become (cos, sin) and
    /// (-sin, cos); for an angle of 0 this is Identity.
    /// </summary>
    public static void FillRotation(float angle, out Matrix2x2 result) {
        float cos = (float)System.Math.Cos(angle);
        float sin = (float)System.Math.Sin(angle);
        result.Row0.X = cos;
        result.Row0.Y = sin;
        result.Row1.X = -sin;
        result.Row1.Y = cos;
    }
    public static Matrix2x2 CreateRotation(float angle) {
        Matrix2x2 result;
        FillRotation(angle, out result);
        return result;
    }
    /// <summary>
    /// Uniform scale: both diagonal cells get the same factor and the off-diagonal cells are
    /// zeroed, because an out parameter starts unassigned.
    /// </summary>
    public static void FillScale(float scale, out Matrix2x2 result) {
        result.Row0.X = scale;
        result.Row0.Y = 0f;
        result.Row1.X = 0f;
        result.Row1.Y = scale;
    }
    public static Matrix2x2 CreateScale(float scale) {
        Matrix2x2 result;
        FillScale(scale, out result);
        return result;
    }
    public static void FillDiagonal(Vector2 diagonal, out Matrix2x2 result) {
        result.Row0.X = diagonal.X;
        result.Row0.Y = 0f;
        result.Row1.X = 0f;
        result.Row1.Y = diagonal.Y;
    }
    public static Matrix2x2 CreateDiagonal(Vector2 diagonal) {
        Matrix2x2 result;
        FillDiagonal(diagonal, out result);
        return result;
    }
    /// <summary>
    /// Same layout as FillDiagonal, but takes the two diagonal values separately instead of as a
    /// Vector2.
    /// </summary>
    public static void FillDiagonalValues(float x, float y, out Matrix2x2 result) {
        result.Row0.X = x;
        result.Row0.Y = 0f;
        result.Row1.X = 0f;
        result.Row1.Y = y;
    }
    public static Matrix2x2 CreateDiagonalValues(float x, float y) {
        Matrix2x2 result;
        FillDiagonalValues(x, y, out result);
        return result;
    }
    /// <summary>
    /// Multiplies each of the four cells by the factor. Every cell reads only its own source cell,
    /// so the result matches regardless of evaluation order.
    /// </summary>
    public static void ScaleInto(ref Matrix2x2 matrix, float scale, out Matrix2x2 result) {
        result.Row0.X = matrix.Row0.X * scale;
        result.Row0.Y = matrix.Row0.Y * scale;
        result.Row1.X = matrix.Row1.X * scale;
        result.Row1.Y = matrix.Row1.Y * scale;
    }
    public static Matrix2x2 Scale(Matrix2x2 matrix, float scale) {
        Matrix2x2 result;
        ScaleInto(ref matrix, scale, out result);
        return result;
    }
    /// <summary>
    /// Row-by-column product. All eight inputs are cached in locals before any output is written.
    /// Example: left rows (1,2),(3,4) and right rows (5,6),(7,8) give (1*5+2*7, 1*6+2*8) = (19,22)
    /// and (3*5+4*7, 3*6+4*8) = (43,50).
    /// </summary>
    public static void MultiplyInto(ref Matrix2x2 left, ref Matrix2x2 right, out Matrix2x2 result) {
        float l00 = left.Row0.X;
        float l01 = left.Row0.Y;
        float l10 = left.Row1.X;
        float l11 = left.Row1.Y;
        float r00 = right.Row0.X;
        float r01 = right.Row0.Y;
        float r10 = right.Row1.X;
        float r11 = right.Row1.Y;
        result.Row0.X = l00 * r00 + l01 * r10;
        result.Row0.Y = l00 * r01 + l01 * r11;
        result.Row1.X = l10 * r00 + l11 * r10;
        result.Row1.Y = l10 * r01 + l11 * r11;
    }
    public static Matrix2x2 Multiply(Matrix2x2 left, Matrix2x2 right) {
        Matrix2x2 result;
        MultiplyInto(ref left, ref right, out result);
        return result;
    }
    /// <summary>
    /// Multiplies the 2x2 by the two three-component rows of the AffineMatrix. The Z column is
    /// combined like X and Y, so the third column is also transformed by left.
    /// </summary>
    public static void MultiplyIntoEui(ref Matrix2x2 left, ref AffineMatrix right, out AffineMatrix result) {
        float l00 = left.Row0.X;
        float l01 = left.Row0.Y;
        float l10 = left.Row1.X;
        float l11 = left.Row1.Y;
        float r00 = right.Row0.X;
        float r01 = right.Row0.Y;
        float r02 = right.Row0.Z;
        float r10 = right.Row1.X;
        float r11 = right.Row1.Y;
        float r12 = right.Row1.Z;
        result.Row0.X = l00 * r00 + l01 * r10;
        result.Row0.Y = l00 * r01 + l01 * r11;
        result.Row0.Z = l00 * r02 + l01 * r12;
        result.Row1.X = l10 * r00 + l11 * r10;
        result.Row1.Y = l10 * r01 + l11 * r11;
        result.Row1.Z = l10 * r02 + l11 * r12;
    }
    public static AffineMatrix MultiplyEui(Matrix2x2 left, AffineMatrix right) {
        AffineMatrix result;
        MultiplyIntoEui(ref left, ref right, out result);
        return result;
    }
    /// <summary>
    /// The same row-by-column rule extended to the four components X, Y, Z and W of each row of the
    /// 2x4 right operand.
    /// </summary>
    public static void MultiplyIntoWom(ref Matrix2x2 left, ref Matrix2x4 right, out Matrix2x4 result) {
        float l00 = left.Row0.X;
        float l01 = left.Row0.Y;
        float l10 = left.Row1.X;
        float l11 = left.Row1.Y;
        float r00 = right.Row0.X;
        float r01 = right.Row0.Y;
        float r02 = right.Row0.Z;
        float r03 = right.Row0.W;
        float r10 = right.Row1.X;
        float r11 = right.Row1.Y;
        float r12 = right.Row1.Z;
        float r13 = right.Row1.W;
        result.Row0.X = l00 * r00 + l01 * r10;
        result.Row0.Y = l00 * r01 + l01 * r11;
        result.Row0.Z = l00 * r02 + l01 * r12;
        result.Row0.W = l00 * r03 + l01 * r13;
        result.Row1.X = l10 * r00 + l11 * r10;
        result.Row1.Y = l10 * r01 + l11 * r11;
        result.Row1.Z = l10 * r02 + l11 * r12;
        result.Row1.W = l10 * r03 + l11 * r13;
    }
    public static Matrix2x4 MultiplyWom(Matrix2x2 left, Matrix2x4 right) {
        Matrix2x4 result;
        MultiplyIntoWom(ref left, ref right, out result);
        return result;
    }
    public static void AddInto(ref Matrix2x2 left, ref Matrix2x2 right, out Matrix2x2 result) {
        result.Row0.X = left.Row0.X + right.Row0.X;
        result.Row0.Y = left.Row0.Y + right.Row0.Y;
        result.Row1.X = left.Row1.X + right.Row1.X;
        result.Row1.Y = left.Row1.Y + right.Row1.Y;
    }
    public static Matrix2x2 Add(Matrix2x2 left, Matrix2x2 right) {
        Matrix2x2 result;
        AddInto(ref left, ref right, out result);
        return result;
    }
    public static void SubtractInto(ref Matrix2x2 left, ref Matrix2x2 right, out Matrix2x2 result) {
        result.Row0.X = left.Row0.X - right.Row0.X;
        result.Row0.Y = left.Row0.Y - right.Row0.Y;
        result.Row1.X = left.Row1.X - right.Row1.X;
        result.Row1.Y = left.Row1.Y - right.Row1.Y;
    }
    public static Matrix2x2 Subtract(Matrix2x2 left, Matrix2x2 right) {
        Matrix2x2 result;
        SubtractInto(ref left, ref right, out result);
        return result;
    }
    /// <summary>
    /// Divides the adjugate (diagonal swapped, off-diagonal negated) by the determinant. Rows
    /// (2,1),(4,3) have determinant 2 and give (1.5,-0.5),(-2,1). Only an exact 0 is rejected, so
    /// nearly singular input yields very large entries instead of an exception.
    /// </summary>
    public static void InvertInto(ref Matrix2x2 matrix, out Matrix2x2 result) {
        float determinant = matrix.Determinant();
        if (determinant == 0f) {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076885375));
        }
        float inverse = 1f / determinant;
        result.Row0.X = matrix.Row1.Y * inverse;
        result.Row0.Y = -matrix.Row0.Y * inverse;
        result.Row1.X = -matrix.Row1.X * inverse;
        result.Row1.Y = matrix.Row0.X * inverse;
    }
    public static Matrix2x2 CreateInverse(Matrix2x2 matrix) {
        Matrix2x2 result;
        InvertInto(ref matrix, out result);
        return result;
    }
    /// <summary>
    /// Copies the diagonal as is and swaps the two off-diagonal cells.
    /// </summary>
    public static void TransposeInto(ref Matrix2x2 matrix, out Matrix2x2 result) {
        result.Row0.X = matrix.Row0.X;
        result.Row0.Y = matrix.Row1.X;
        result.Row1.X = matrix.Row0.Y;
        result.Row1.Y = matrix.Row1.Y;
    }
    public static Matrix2x2 Transposed(Matrix2x2 matrix) {
        Matrix2x2 result;
        TransposeInto(ref matrix, out result);
        return result;
    }
    /// <summary>
    /// Both operand orders of a float and a matrix scale every cell, so 2 * m and m * 2 are equal.
    /// </summary>
    public static Matrix2x2 operator *(float scale, Matrix2x2 matrix) {
        return Scale(matrix, scale);
    }
    public static Matrix2x2 operator *(Matrix2x2 matrix, float scale) {
        return Scale(matrix, scale);
    }
    public static Matrix2x2 operator *(Matrix2x2 left, Matrix2x2 right) {
        return Multiply(left, right);
    }
    public static AffineMatrix operator *(Matrix2x2 left, AffineMatrix right) {
        return MultiplyEui(left, right);
    }
    public static Matrix2x4 operator *(Matrix2x2 left, Matrix2x4 right) {
        return MultiplyWom(left, right);
    }
    public static Matrix2x2 operator +(Matrix2x2 left, Matrix2x2 right) {
        return Add(left, right);
    }
    public static Matrix2x2 operator -(Matrix2x2 left, Matrix2x2 right) {
        return Subtract(left, right);
    }
    /// <summary>
    /// Delegates to Equals(Matrix2x2), which compares the rows with Vector2's equality operator.
    /// </summary>
    public static bool operator ==(Matrix2x2 left, Matrix2x2 right) {
        return left.Equals(right);
    }
    public static bool operator !=(Matrix2x2 left, Matrix2x2 right) {
        return !left.Equals(right);
    }
    public override string ToString() {
        return string.Format(StringTable2.Lookup(-2077894112), Row0, Row1);
    }
    /// <summary>
    /// Multiplication binds tighter than XOR, so this is (Row0 hash * 397) ^ Row1 hash. Swapping
    /// the two rows therefore generally changes the hash.
    /// </summary>
    public override int GetHashCode() {
        return Row0.GetHashCode() * 397 ^ Row1.GetHashCode();
    }
    /// <summary>
    /// Returns false for null and for any boxed value that is not a Matrix2x2, before unboxing.
    /// </summary>
    public override bool Equals(object obj) {
        if (!(obj is Matrix2x2)) {
            return false;
        }
        return Equals((Matrix2x2)obj);
    }
    public bool Equals(Matrix2x2 other) {
        return Row0 == other.Row0 && Row1 == other.Row1;
    }
}
internal sealed partial class LineNavigator {
    /// <summary>
    /// Supplies paragraph heights, the shape-only and small-paragraph tests used while grouping
    /// paragraphs into lines.
    /// </summary>
    private readonly ShapeWrapChecker checker;
    internal LineNavigator(ShapeWrapChecker checker) {
        this.checker = checker;
    }
    /// <summary>
    /// Starts at paragraph and builds one LineNode holding at most one text paragraph plus the
    /// shape-only paragraphs before and after it. It returns null for a null paragraph. The node
    /// passed as previous seeds the new one: its shapes that came after its text become this line's
    /// leading shapes, and its trailing height becomes this line's leading height.
    /// </summary>
    internal LineNavigator.LineNode CollectLines(ZenbeMex.Paragraph paragraph, LineNavigator.LineNode previous) {
        if (paragraph == null) {
            return null;
        }
        LineNavigator.LineNode line = new LineNavigator.LineNode(previous == null);
        if (previous != null) {
            line.SetShapes(previous.GetShapes());
            // Drops the first previous.GetLeadingShapeCount() entries from the list set just
            // above. Only the shapes that followed the previous line's text remain, and the next
            // line then counts all of them as leading.
            for (int i = 0; i < previous.GetLeadingShapeCount(); i++) {
                line.GetShapes().RemoveAt(0);
            }
            line.SetLeadingShapeCount(line.GetShapeCount());
            line.SetLeadingHeight(previous.GetTrailingHeight());
        }
        // Each pass classifies one paragraph. Shape-only paragraphs join the shape list, and a
        // text paragraph becomes the line's text unless the line already has one. The loop ends at
        // the end of the chain or at one of the breaks below.
        while (paragraph != null) {
            double height = checker.GetParagraphHeight(paragraph);
            bool onlyShapes = checker.ContainsOnlyShapes(paragraph);
            if (onlyShapes) {
                if (line.GetShapes() == null) {
                    line.SetShapes(new System.Collections.Generic.List<ZenbeMex.Paragraph>());
                }
                line.GetShapes().Add(paragraph);
                // Shapes seen before any text count toward the leading count and height. Shapes
                // after the text only add height to the trailing part; they stay in the list
                // beyond the leading count.
                if (line.GetTextParagraph() == null) {
                    line.SetLeadingShapeCount(line.GetLeadingShapeCount() + 1);
                    line.SetLeadingHeight(line.GetLeadingHeight() + height);
                } else {
                    line.SetTrailingHeight(line.GetTrailingHeight() + height);
                }
            } else {
                // When a deferred paragraph is held, the small paragraph that replaces it
                // contributes no space before, so the gap between them is not counted.
                double spaceBefore = line.GetDeferredParagraph() == null ? DocumentModel2.GetSpaceBefore(paragraph) : 0d;
                // A second text paragraph ends the line. The break comes before advancing, so that
                // paragraph is not added here; only its space before is charged to this line's
                // trailing height.
                if (line.GetTextParagraph() != null) {
                    line.SetTrailingHeight(line.GetTrailingHeight() + spaceBefore);
                    break;
                }
                line.SetTextParagraph(paragraph);
                // The text height excludes the space before. On the first line that space is added
                // to the leading height instead; on later lines it is not added anywhere in this
                // branch.
                line.SetTextHeight(line.GetTextHeight() + (height - spaceBefore));
                if (previous == null) {
                    line.SetLeadingHeight(line.GetLeadingHeight() + spaceBefore);
                }
            }
            paragraph = ShapeWrapChecker.GetNextParagraph(paragraph);
            // Only after a text paragraph does the code look ahead to decide whether the line
            // continues past it.
            if (!onlyShapes && paragraph != null) {
                double spaceAfter = DocumentModel2.GetSpaceAfter(line.GetTextParagraph());
                if (!checker.ContainsOnlyShapes(paragraph)) {
                    // Continues only if the text's space after and the next paragraph's space
                    // before are both at most 1 and the next paragraph is small. The negated form
                    // also breaks when a spacing value is NaN.
                    if (!(spaceAfter <= 1d) || !(DocumentModel2.GetSpaceBefore(paragraph) <= 1d) || !checker.IsSmallParagraph(paragraph)) {
                        break;
                    }
                    // The small paragraph is only absorbed when a shape-only paragraph follows it.
                    // A null or text follower ends the line here.
                    ZenbeMex.Paragraph following = ShapeWrapChecker.GetNextParagraph(paragraph);
                    if (following == null || !checker.ContainsOnlyShapes(following)) {
                        break;
                    }
                    // Moves the current text into the deferred slot and clears the text slot, so
                    // the next pass takes the small paragraph as this line's text. Both heights
                    // then add up in the text height.
                    line.SetDeferredParagraph(line.GetTextParagraph());
                    line.SetTextParagraph(null);
                } else {
                    // When shapes follow the text, the text's space after moves from the text
                    // height to the trailing height, so the two sums stay equal in total.
                    line.SetTextHeight(line.GetTextHeight() - spaceAfter);
                    line.SetTrailingHeight(line.GetTrailingHeight() + spaceAfter);
                }
            }
        }
        return line;
    }
    internal sealed partial class LineNode {
        /// <summary>
        /// Per-line state filled by CollectLines. textParagraph is the current text, and
        /// deferredParagraph is the earlier text replaced by a small following paragraph.
        /// </summary>
        private ZenbeMex.Paragraph textParagraph;
        private ZenbeMex.Paragraph deferredParagraph;
        /// <summary>
        /// All shape-only paragraphs of the line. The first leadingShapeCount entries precede the
        /// text and the rest follow it.
        /// </summary>
        private System.Collections.Generic.List<ZenbeMex.Paragraph> shapes;
        private int leadingShapeCount;
        /// <summary>
        /// textHeight covers the text minus spacing that was moved out. leadingHeight and
        /// trailingHeight hold the shape heights and spacing before and after the text.
        /// </summary>
        private double textHeight;
        private double leadingHeight;
        private double trailingHeight;
        /// <summary>
        /// Set when the line was built without a previous node, that is, for the first line of a
        /// run.
        /// </summary>
        private readonly bool isFirst;
        internal LineNode(bool isFirst) {
            this.isFirst = isFirst;
        }
    }
}
internal sealed class FlaggedNode2 : ParagraphNodeBase {
    /// <summary>
    /// Plain boolean with a getter and setter; nothing in this class reads it.
    /// </summary>
    private bool flag;
    public FlaggedNode2(ParagraphStyle style) : base(style) {
    }
    public bool GetFlag() {
        return flag;
    }
    public void SetFlag(bool value) {
        flag = value;
    }
    /// <summary>
    /// Each child is a new FlagArray for the given index; no state of this node is passed to it.
    /// </summary>
    public override ProcessingStep CreateChild(int index) {
        return new FlagArray(index);
    }
}
internal sealed class BlockCipherSession : IValueHolder4 {
    private RandomSource3 random;
    private int keyBits;
    private int blockBits;
    private int blockBytes;
    private int keyBytes;
    private CipherContext context;
    public BlockCipherSession() {
    }
    /// <summary>
    /// Must run before GetValue, which relies on the fields set here. The cast throws
    /// InvalidCastException unless value is a CipherContext. Key bytes round up (255 bits give 32),
    /// while block bytes truncate (100 bits give 12).
    /// </summary>
    public void SetValue(CountedItem value) {
        context = (CipherContext)(object)value;
        random = value.GetSource();
        keyBits = context.GetProfile().GetKeyBits();
        blockBits = context.GetProfile().GetBlockBits();
        blockBytes = blockBits / 8;
        keyBytes = (keyBits + 7) / 8;
    }
    /// <summary>
    /// Allocates new buffers on each call, so two calls share no arrays. The profile's generator
    /// fills all four from the random source set in SetValue. The payload is wrapped on its own,
    /// and the other three buffers travel together in a SerializedBytesTriple.
    /// </summary>
    public QueryPair GetValue() {
        CipherProfile profile = context.GetProfile();
        ProfileGenerator generator = profile.GetGenerator();
        byte[] first = new byte[keyBytes];
        byte[] second = new byte[keyBytes];
        byte[] payload = new byte[keyBytes];
        byte[] block = new byte[blockBytes];
        generator.Encapsulate(first, second, block, payload, random);
        BinaryPayloadElement payloadElement = new BinaryPayloadElement(profile, payload);
        SerializedBytesTriple triple = new SerializedBytesTriple(profile, first, second, block);
        return new QueryPair(payloadElement, triple);
    }
}
internal sealed class StringListState : StyleService {
    private string[] names;
    public StringListState() {
    }
    /// <summary>
    /// Gives the clone its own array so that later writes into one array do not show in the other.
    /// The strings themselves are immutable and can be shared. When names is null, the array is
    /// left as base.Clone produced it.
    /// </summary>
    internal override RowFormatBase Clone() {
        StringListState clone = (StringListState)base.Clone();
        if (names != null) {
            clone.names = new string[names.Length];
            for (int i = 0; i < names.Length; i++) {
                clone.names[i] = names[i];
            }
        }
        return clone;
    }
    /// <summary>
    /// Carries only the holder into the new ShadingNode; the names array is not part of it.
    /// </summary>
    internal ShadingNode ToStorage() {
        ShadingNode node = new ShadingNode();
        node.Holder(GetHolder());
        return node;
    }
    internal string[] GetNames() {
        return names;
    }
    /// <summary>
    /// Stores the caller's array reference as is, so later changes to that array are visible
    /// through GetNames.
    /// </summary>
    internal void SetNames(string[] value) {
        names = value;
    }
}
internal sealed class DefaultRuleProvider2 : RuleBase {
    public DefaultRuleProvider2() {
    }
    /// <summary>
    /// Adds the same single attribute with ValueKind3.Default for every node; the node argument is
    /// not read.
    /// </summary>
    protected override void ApplyDefaultRule(IStyledNode2 node, RuleSink sink) {
        sink.Add(new NamedAttribute(StringTable2.Lookup(-2076440638), ValueKind3.Default));
    }
}
internal sealed class KeyInfo2 : NodeBase2 {
    /// <summary>
    /// Curve parameters. The optional seed is kept in seed, and fieldType records whether the field
    /// is prime or characteristic two.
    /// </summary>
    private readonly ExpressionContext parameters;
    private readonly ContextRef2 seed;
    private readonly ResourceKey2 fieldType;
    /// <summary>
    /// Chains to the seed constructor with a null seed, so GetParams and GetEncodedParams return
    /// null.
    /// </summary>
    public KeyInfo2(ExpressionContext parameters) : this(parameters, (ContextRef2)null) {
    }
    public KeyInfo2(ExpressionContext parameters, byte[] seed) : this(parameters, ContextRef2.FromBytes(seed)) {
    }
    /// <summary>
    /// A null parameters throws ArgumentNullException. The field type is derived from the curve's
    /// field, and a field that is neither prime nor binary throws ArgumentException.
    /// </summary>
    public KeyInfo2(ExpressionContext parameters, ContextRef2 seed) {
        this.parameters = parameters ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077982451));
        this.seed = seed;
        ICipherInfo field = parameters.GetField();
        if (FieldOperations.IsPrimeField(field)) {
            fieldType = ArrayKind.PrimeField;
            return;
        }
        if (FieldOperations.IsBinaryField(field)) {
            fieldType = ArrayKind.CharacteristicTwoField;
            return;
        }
        throw new System.ArgumentException(StringTable2.Lookup(-2077982406));
    }
    /// <summary>
    /// Rebuilds the curve from a decoded structure. items[0] and items[1] are the coefficients a
    /// and b, each read as a BigNumber with sign 1 from its bytes. A null field or items throws
    /// before any decoding.
    /// </summary>
    public KeyInfo2(FieldDescriptor field, BigNumber order, BigNumber cofactor, ArgumentList items) {
        if (field == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077982380));
        }
        if (items == null) {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077982399));
        }
        fieldType = field.GetFieldType();
        if (ArrayKind.PrimeField.IsSame(fieldType)) {
            BigNumber prime = HeaderBlock.FromObject(field.GetParameters()).GetValue();
            BigNumber a = new BigNumber(1, ByteSource2.FromObject(items[0]).GetBytes());
            BigNumber b = new BigNumber(1, ByteSource2.FromObject(items[1]).GetBytes());
            parameters = new PrimeCurve(prime, a, b, order, cofactor);
        } else if (ArrayKind.CharacteristicTwoField.IsSame(fieldType)) {
            // For a binary field, the parameters hold the degree, a basis identifier and the basis
            // terms. The basis decides whether one term or three are read.
            ArgumentList fieldParameters = ArgumentList.FromObject(field.GetParameters());
            int degree = HeaderBlock.FromObject(fieldParameters[0]).GetIntValue();
            ResourceKey2 basis = ResourceKey2.FromObject(fieldParameters[1]);
            int k1, k2, k3;
            // A trinomial has one middle term, so k2 and k3 are zero. A pentanomial lists three
            // terms in a nested list. Any other basis throws ArgumentException.
            if (ArrayKind.TrinomialBasis.IsSame(basis)) {
                k1 = HeaderBlock.FromObject(fieldParameters[2]).GetIntValue();
                k2 = 0;
                k3 = 0;
            } else if (ArrayKind.PentanomialBasis.IsSame(basis)) {
                ArgumentList terms = ArgumentList.FromObject(fieldParameters[2]);
                k1 = HeaderBlock.FromObject(terms[0]).GetIntValue();
                k2 = HeaderBlock.FromObject(terms[1]).GetIntValue();
                k3 = HeaderBlock.FromObject(terms[2]).GetIntValue();
            } else {
                throw new System.ArgumentException(StringTable2.Lookup(-2077982338));
            }
            BigNumber a = new BigNumber(1, ByteSource2.FromObject(items[0]).GetBytes());
            BigNumber b = new BigNumber(1, ByteSource2.FromObject(items[1]).GetBytes());
            parameters = new BinaryCurve(degree, k1, k2, k3, a, b, order, cofactor);
        } else {
            throw new System.ArgumentException(StringTable2.Lookup(-2077982406));
        }
        // The seed is read only when exactly three items are present. With two items, or with more
        // than three, seed stays null.
        if (items.Count == 3) {
            seed = ContextRef2.FromObject(items[2]);
        }
    }
    public ExpressionContext GetKey() {
        return parameters;
    }
    /// <summary>
    /// Returns null when there is no seed instead of an empty array.
    /// </summary>
    public byte[] GetEncodedParams() {
        return seed?.GetBytesTrimmed();
    }
    public ContextRef2 GetParams() {
        return seed;
    }
    /// <summary>
    /// Writes a and b, followed by the seed only when one is present. This matches the item order
    /// the decoding constructor reads.
    /// </summary>
    public override AsnObject ToPrimitive() {
        ShapeBoundsProvider a = new ShapeBoundsProvider(parameters.GetCoefficientA());
        ShapeBoundsProvider b = new ShapeBoundsProvider(parameters.GetCoefficientB());
        if (seed != null) {
            return new ValueCollection2(new NodeBase2[]{a, b, seed});
        }
        return new ValueCollection2((NodeBase2)a, (NodeBase2)b);
    }
}
internal sealed class ResourceRegistry2 {
    private readonly ResourceSource source;
    private readonly PageOptions options;
    private ResourceWriter writer;
    private int nextId;
    /// <summary>
    /// Maps a pair of data bytes and crop to the key already registered for it, so a repeated pair
    /// is not registered again.
    /// </summary>
    private readonly HashKeyedCache<string> keyCache = new HashKeyedCache<string>();
    private readonly System.Collections.Generic.Dictionary<string, ResourceEntry> entries = new System.Collections.Generic.Dictionary<string, ResourceEntry>();
    internal ResourceRegistry2(ResourceSource source, PageOptions options) {
        this.source = source;
        this.options = options;
    }
    /// <summary>
    /// Writes the entries in sorted key order, so the output order depends on the keys rather than
    /// on insertion order. Array.Sort uses the default string comparer, which is culture-sensitive.
    /// </summary>
    public void SaveTo(System.IO.Stream stream) {
        string[] keys = new string[entries.Count];
        entries.Keys.CopyTo(keys, 0);
        System.Array.Sort<string>(keys);
        foreach (string key in keys) {
            entries[key].WriteTo(stream);
        }
    }
    /// <summary>
    /// On a cache hit the stored key is returned. Otherwise a header is built, registered with the
    /// lazily created writer, and its key is cached for the same data and crop.
    /// </summary>
    internal string ComputeKey(byte[] data, CropRectangle crop) {
        string key = keyCache.Get(data, crop);
        if (!StringHelper.IsValid(key)) {
            HeaderInfo header = HeaderInfo.Create(this, data, crop);
            key = GetWriter().Register(header);
            keyCache.Set(data, crop, key);
        }
        return key;
    }
    /// <summary>
    /// Post-increment: the first call returns 0, then 1, 2 and so on.
    /// </summary>
    internal int NextId() {
        return nextId++;
    }
    /// <summary>
    /// Creates the writer on first use and reuses it afterwards.
    /// </summary>
    private ResourceWriter GetWriter() {
        if (writer == null) {
            writer = new ResourceWriter(this);
        }
        return writer;
    }
    internal ResourceSource GetSource() {
        return source;
    }
    internal PageOptions GetOptions() {
        return options;
    }
}
internal sealed class IndexedTextBuffer {
    private readonly ITextContext context;
    /// <summary>
    /// Editable copy of the context's text. Flush writes it back with the offsets.
    /// </summary>
    private readonly System.Collections.Generic.List<char> chars;
    /// <summary>
    /// One entry per segment of the context, updated as characters are written and read back by
    /// TrimTail and Flush.
    /// </summary>
    private readonly int[] offsets;
    private int currentSegment;
    internal IndexedTextBuffer(ITextContext context) {
        this.context = context;
        offsets = new int[this.context.GetSegmentCount()];
        currentSegment = 0;
        chars = new System.Collections.Generic.List<char>(context.GetText());
    }
    /// <summary>
    /// Offsets are updated from the character count before the insert, not from index. Position
    /// only selects the segment.
    /// </summary>
    internal void InsertAt(int index, char value, int position) {
        UpdateOffsets(position);
        chars.Insert(index, value);
    }
    internal void Append(char value, int position) {
        UpdateOffsets(position);
        chars.Add(value);
    }
    internal int Length() {
        return chars.Count;
    }
    internal char this[int index] {
        get {
            return chars[index];
        }
        set {
            chars[index] = value;
        }
    }
    /// <summary>
    /// After the character at removedIndex is deleted, every offset strictly greater than it moves
    /// down by one. Example: offsets {2,5} with removedIndex 3 become {2,4}; an offset equal to
    /// removedIndex is not changed.
    /// </summary>
    internal void ShiftOffsets(int removedIndex) {
        for (int i = 0; i < offsets.Length; i++) {
            if (removedIndex < offsets[i]) {
                offsets[i]--;
            }
        }
    }
    /// <summary>
    /// Trims unused tail characters before handing the text and offsets back to the context.
    /// </summary>
    internal void Flush() {
        TrimTail();
        context.SetText(ToString(), offsets);
    }
    public override string ToString() {
        System.Text.StringBuilder builder = new System.Text.StringBuilder(chars.Count);
        for (int i = 0; i < chars.Count; i++) {
            builder.Append(chars[i]);
        }
        return builder.ToString();
    }
    /// <summary>
    /// Stores the current length in the segment of position. On a segment change, the previous
    /// segment also gets that length. Example: appending two characters in segment 0 to an empty
    /// buffer, then one in segment 1, ends with offsets {2,2}.
    /// </summary>
    private void UpdateOffsets(int position) {
        int count = chars.Count;
        int segment = context.GetSegmentIndex(position);
        offsets[segment] = count;
        if (segment != currentSegment) {
            offsets[currentSegment] = count;
            currentSegment = segment;
        }
    }
    /// <summary>
    /// If the last segment was never written and there are at least two segments, it takes the
    /// previous segment's offset. Characters past that offset plus one are then dropped. Example:
    /// 10 characters with offsets {4,0} become {4,4}, and characters 5 to 9 are removed.
    /// </summary>
    private void TrimTail() {
        int segmentCount = offsets.Length;
        if (segmentCount > 1 && offsets[segmentCount - 1] == 0) {
            offsets[segmentCount - 1] = offsets[segmentCount - 2];
        }
        int end = offsets[segmentCount - 1] + 1;
        if (chars.Count > end) {
            chars.RemoveRange(end, chars.Count - end);
        }
    }
}
internal abstract partial class TextEncoderBase {
    [System.CLSCompliant(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract unsafe bool TryEncodeRune(int unicodeScalar, char* buffer, int bufferLength, out int numberOfCharactersWritten);
    [System.CLSCompliant(false)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract unsafe int MeasureUnsafe(char* text, int textLength);
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public abstract bool CanEncodeRune(int unicodeScalar);
    public abstract int GetMaxOutputLength();
    protected TextEncoderBase() {
    }
    /// <summary>
    /// First escapes the scalar into UTF-16 in scratch, then decodes each resulting rune and writes
    /// its UTF-8 bytes, lowest byte first, until the shifted value is zero. The do-while writes at
    /// least one byte, so U+0000 yields a single zero byte. If destination runs out, it returns
    /// false with bytesWritten 0 even when some bytes were already stored.
    /// </summary>
    private bool TryEncodeScalarUtf8(uint scalar, SpanView<char> scratch, SpanView<byte> destination, out int bytesWritten) {
        int charsWritten;
        if (!TryEncodeScalar(scalar, scratch, out charsWritten)) {
            ThrowInvalidData();
        }
        scratch = scratch.Slice(0, charsWritten);
        int written = 0;
        while (!scratch.IsEmpty()) {
            int runeLength;
            CodePoint rune;
            if (CodePoint.DecodeFromBytes((ItemList<char>)scratch, out rune, out runeLength) != DecodeStatus.Done) {
                ThrowInvalidData();
            }
            uint packed = (uint)Utf8Helper.ToUtf8Packed((uint)rune.AsInt());
            do {
                if (!RangeChecks.IsIndexInBuffer(destination, written)) {
                    bytesWritten = 0;
                    return false;
                }
                destination[written++] = (byte)packed;
                packed >>= 8;
            } while (packed != 0u);
            scratch = scratch.Slice(runeLength);
        }
        bytesWritten = written;
        return true;
    }
    /// <summary>
    /// A null value throws. A safe-prefix result of -1 means nothing needs escaping, and the same
    /// string instance is returned. Otherwise encoding starts at the first index that needs it.
    /// </summary>
    public virtual string Encode(string value) {
        if (value == null) {
            ThrowHelper4.ThrowArgumentNull(ArgumentInfo.value);
        }
        int firstIndex = GetLengthOfSafePrefix(FontResolver.AsSpan(value));
        if (firstIndex < 0) {
            return value;
        }
        return EncodeFromIndex(FontResolver.AsSpan(value), firstIndex);
    }
    public void EncodeTo(System.IO.TextWriter output, string value) {
        EncodeTextRange(output, value, 0, value.Length);
    }
    /// <summary>
    /// After argument checks, the leading run that needs no escaping is written directly, and only
    /// the rest goes through EncodeRemainder. Example: for a range "ab&lt;c" where only '&lt;'
    /// needs escaping, "ab" is written as is and "&lt;c" is encoded.
    /// </summary>
    public virtual void EncodeTextRange(System.IO.TextWriter output, string value, int startIndex, int characterCount) {
        if (output == null) {
            ThrowHelper4.ThrowArgumentNull(ArgumentInfo.output);
        }
        if (value == null) {
            ThrowHelper4.ThrowArgumentNull(ArgumentInfo.value);
        }
        ValidateRange(startIndex, characterCount, value.Length);
        int safeLength = GetLengthOfSafePrefix(FontResolver.AsSpan(value, startIndex, characterCount));
        if (safeLength < 0) {
            safeLength = characterCount;
        }
        TextWriterExtensions.WriteSubstring(output, value, startIndex, safeLength);
        if (safeLength != characterCount) {
            EncodeRemainder(output, FontResolver.AsSpan(value, startIndex + safeLength, characterCount - safeLength));
        }
    }
    /// <summary>
    /// Inspects no more of the source than the destination can hold, so the copied prefix always
    /// fits. Example: with 10 source bytes and 6 destination bytes, all safe, the -1 result becomes
    /// 6. Six bytes are copied, and EncodeCore then gets the last 4 bytes and an empty destination.
    /// The reported counts include the copied prefix.
    /// </summary>
    public virtual DecodeStatus EncodeBytes(ItemList<byte> source, SpanView<byte> destination, out int bytesConsumed, out int bytesWritten, bool isFinalBlock) {
        ItemList<byte> inspected = source;
        if (destination.Length() < source.GetLength()) {
            inspected = source.Slice(0, destination.Length());
        }
        int safeLength = GetLengthOfSafePrefix(inspected);
        if (safeLength < 0) {
            safeLength = inspected.GetLength();
        }
        ItemList<byte> safePrefix = source.Slice(0, safeLength);
        safePrefix.CopyTo(destination);
        if (safeLength == source.GetLength()) {
            bytesConsumed = source.GetLength();
            bytesWritten = source.GetLength();
            return DecodeStatus.Done;
        }
        int consumed, written;
        DecodeStatus status = EncodeCore(source.Slice(safeLength), destination.Slice(safeLength), out consumed, out written, isFinalBlock);
        bytesConsumed = safeLength + consumed;
        bytesWritten = safeLength + written;
        return status;
    }
    /// <summary>
    /// The char counterpart of the byte overload, with the same prefix limit and the same
    /// accounting.
    /// </summary>
    public virtual DecodeStatus EncodeBytes(ItemList<char> source, SpanView<char> destination, out int charsConsumed, out int charsWritten, bool isFinalBlock) {
        ItemList<char> inspected = source;
        if (destination.Length() < source.GetLength()) {
            inspected = source.Slice(0, destination.Length());
        }
        int safeLength = GetLengthOfSafePrefix(inspected);
        if (safeLength < 0) {
            safeLength = inspected.GetLength();
        }
        ItemList<char> safePrefix = source.Slice(0, safeLength);
        safePrefix.CopyTo(destination);
        if (safeLength == source.GetLength()) {
            charsConsumed = source.GetLength();
            charsWritten = source.GetLength();
            return DecodeStatus.Done;
        }
        int consumed, written;
        DecodeStatus status = EncodeCore(source.Slice(safeLength), destination.Slice(safeLength), out consumed, out written, isFinalBlock);
        charsConsumed = safeLength + consumed;
        charsWritten = safeLength + written;
        return status;
    }
    /// <summary>
    /// Walks the source one rune at a time. Runes for which CanEncodeRune is false are copied as
    /// UTF-16, and the others go to TryEncodeScalar. Stops with DestinationTooSmall when either
    /// write fails.
    /// </summary>
    private protected virtual DecodeStatus EncodeCore(ItemList<char> source, SpanView<char> destination, out int charsConsumed, out int charsWritten, bool isFinalBlock) {
        int sourceLength = source.GetLength();
        int destinationLength = destination.Length();
        DecodeStatus result = DecodeStatus.Done;
        while (!source.IsEmpty()) {
            int runeLength;
            CodePoint rune;
            DecodeStatus status = CodePoint.DecodeFromBytes(source, out rune, out runeLength);
            // An incomplete rune in a non-final block stops with NeedMoreData and leaves it
            // unconsumed. Any other decode failure falls through to TryEncodeScalar with the rune
            // the decoder reported.
            if (status != DecodeStatus.Done) {
                if (!isFinalBlock && status == DecodeStatus.NeedMoreData) {
                    result = DecodeStatus.NeedMoreData;
                    break;
                }
            } else if (!CanEncodeRune(rune.AsInt())) {
                int copied;
                if (!rune.TryEncodeUtf16(destination, out copied)) {
                    result = DecodeStatus.DestinationTooSmall;
                    break;
                }
                source = source.Slice(runeLength);
                destination = destination.Slice(runeLength);
                continue;
            }
            int encodedLength;
            if (!TryEncodeScalar((uint)rune.AsInt(), destination, out encodedLength)) {
                result = DecodeStatus.DestinationTooSmall;
                break;
            }
            source = source.Slice(runeLength);
            destination = destination.Slice(encodedLength);
        }
        // Consumed and written counts are the amounts by which source and destination shrank
        // through slicing.
        charsConsumed = sourceLength - source.GetLength();
        charsWritten = destinationLength - destination.Length();
        return result;
    }
    /// <summary>
    /// The buffer is at least as large as the input, GetMaxOutputLength() and 1024. It is obtained
    /// through BufferPool3's clya and handed to clyb after the loop. Each pass writes from the
    /// start of the buffer. A pass that writes nothing, or reports more than the buffer holds,
    /// throws, so the loop cannot spin without progress.
    /// </summary>
    private void EncodeRemainder(System.IO.TextWriter output, ItemList<char> value) {
        int minimumLength = System.Math.Max(GetMaxOutputLength(), 1024);
        char[] buffer = BufferPool3<char>.Shared().clya(System.Math.Max(value.GetLength(), minimumLength));
        SpanView<char> destination = (SpanView<char>)buffer;
        do {
            int consumed;
            int written;
            EncodeCore(value, destination, out consumed, out written, true);
            if (written == 0 || (uint)written > (uint)destination.Length()) {
                ThrowInvalidData();
            }
            output.Write(buffer, 0, written);
            value = value.Slice(consumed);
        } while (!value.IsEmpty());
        BufferPool3<char>.Shared().clyb(buffer, false);
    }
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public virtual int GetLengthOfSafePrefix(ItemList<byte> value) {
        int length = value.GetLength();
        while (!value.IsEmpty()) {
            CodePoint rune;
            int runeLength;
            if (CodePoint.DecodeFromBytes(value, out rune, out runeLength) != DecodeStatus.Done || CanEncodeRune(rune.AsInt())) {
                break;
            }
            value = value.Slice(runeLength);
        }
        if (!value.IsEmpty()) {
            return length - value.GetLength();
        }
        return -1;
    }
    /// <summary>
    /// All or nothing: when the destination is shorter than the string, nothing is copied and the
    /// result is false with 0 written.
    /// </summary>
    internal static bool TryCopyString(string value, SpanView<char> destination, out int charsWritten) {
        if (destination.Length() < value.Length) {
            charsWritten = 0;
            return false;
        }
        for (int i = 0; i < value.Length; i++) {
            destination[i] = value[i];
        }
        charsWritten = value.Length;
        return true;
    }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    internal static bool TryWriteChar(int value, SpanView<char> destination, out int charsWritten) {
        if (destination.IsEmpty()) {
            charsWritten = 0;
            return false;
        }
        destination[0] = (char)value;
        charsWritten = 1;
        return true;
    }
    /// <summary>
    /// Allows startIndex equal to length together with a count of 0. For length 5, start 5 with
    /// count 0 passes, while start 3 with count 3 throws for the count.
    /// </summary>
    private static void ValidateRange(int startIndex, int characterCount, int length) {
        if (startIndex < 0 || startIndex > length) {
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077857953));
        }
        if (characterCount < 0 || characterCount > length - startIndex) {
            throw new System.ArgumentOutOfRangeException(StringTable2.Lookup(-2077857964));
        }
    }
    /// <summary>
    /// Always throws ArgumentException. NoReturn marks it for callers that continue after the call.
    /// </summary>
    [NoReturn]
    private static void ThrowInvalidData() {
        throw new System.ArgumentException(LocalizedStrings3.GetLocalizedDefault());
    }
}
internal sealed class TaskRunner : ITaskRunner {
    public TaskRunner() {
    }
    public void RunAction(string name, System.Action action, System.Collections.Generic.IDictionary<string, string> properties = null) {
    }
    public T RunFunction<T>(string name, System.Func<T> function, System.Collections.Generic.IDictionary<string, string> properties = null) {
        return default(T);
    }
}
