/*
 * Pairs a start and an end path symbol with a GraphicsContext built from them, and exposes the
 * context's settings under this class's own accessor names. Clone gives the copy clones of all
 * three parts. Dispose releases all three. Equality compares them through their own Equals.
 */
using System;
using ZenviNor.FileFormats.Cad;

internal partial class LineStyleContainer : ICloneable, IDisposable {
    /// <summary>
    /// Every constructor creates this from the same two symbols; the style, scale, offset and width
    /// accessors read and write it rather than fields here.
    /// </summary>
    protected GraphicsContext geometry;
    private PathBuilder5 startSymbol;
    private PathBuilder5 endSymbol;

    public LineStyleContainer(PathBuilder5 start, PathBuilder5 end) {
        this.startSymbol = start;
        this.endSymbol = end;
        this.geometry = new GraphicsContext(start, end);
    }

    public LineStyleContainer(PathBuilder5 start, PathBuilder5 end, LineCap3 normal) {
        this.startSymbol = start;
        this.endSymbol = end;
        this.geometry = new GraphicsContext(start, end, normal);
    }

    public LineStyleContainer(PathBuilder5 start, PathBuilder5 end, LineCap3 normal, float bulgeFactor) {
        this.startSymbol = start;
        this.endSymbol = end;
        this.geometry = new GraphicsContext(start, end, normal, bulgeFactor);
    }

    internal GraphicsContext GetGeometry() {
        return this.geometry;
    }

    /// <summary>
    /// Style maps to the context's anchor.
    /// </summary>
    public LineCap3 GetStyle() {
        return this.geometry.GetAnchor();
    }

    public void SetStyle(LineCap3 value) {
        this.geometry.SetAnchor(value);
    }

    /// <summary>
    /// Scale maps to the context's width, not to GetWidth below.
    /// </summary>
    public float GetScale() {
        return this.geometry.GetWidth();
    }

    public void SetScale(float value) {
        this.geometry.SetWidth(value);
    }

    /// <summary>
    /// Offset maps to the context's fill setting.
    /// </summary>
    public LineJoinStyle GetOffset() {
        return this.geometry.GetFill();
    }

    public void SetOffset(LineJoinStyle value) {
        this.geometry.SetFill(value);
    }

    /// <summary>
    /// Width maps to the context's height.
    /// </summary>
    public float GetWidth() {
        return this.geometry.GetHeight();
    }

    public void SetWidth(float value) {
        this.geometry.SetHeight(value);
    }

    public PathBuilder5 GetStartSymbol() {
        return this.startSymbol;
    }

    public PathBuilder5 GetEndSymbol() {
        return this.endSymbol;
    }

    /// <summary>
    /// Both anchors come from the context in one call.
    /// </summary>
    public void GetPoints(out LineCap3 min, out LineCap3 max) {
        this.geometry.GetAnchors(out min, out max);
    }

    public void SetPoints(LineCap3 min, LineCap3 max) {
        this.geometry.SetAnchors(min, max);
    }

    /// <summary>
    /// The copy gets its own clones of the context and both symbols. A null symbol throws here.
    /// </summary>
    public object Clone() {
        LineStyleContainer result = new LineStyleContainer();
        result.geometry = (GraphicsContext)this.geometry.Clone();
        result.startSymbol = (PathBuilder5) this.startSymbol.Clone();
        result.endSymbol = (PathBuilder5) this.endSymbol.Clone();
        return result;
    }

    /// <summary>
    /// Also disposes the symbols passed to the constructor, so the container owns them and callers
    /// must not use them after this call.
    /// </summary>
    public void Dispose() {
        this.geometry.Dispose();
        this.startSymbol.Dispose();
        this.endSymbol.Dispose();
    }

    protected bool IsEqualTo(LineStyleContainer other) {
        // object.Equals tolerates null parts and otherwise defers to each part's Equals.
        return object.Equals(this.geometry, other.geometry) && object.Equals(this.startSymbol, other.startSymbol) && object.Equals(this.endSymbol, other.endSymbol);
    }

    public override bool Equals(object obj) {
        if (obj == null) {
            return false;
        }

        if (this == obj) {
            return true;
        }

        // The exact runtime type is required, so a subclass instance never equals a base one.
        if (obj.GetType() != this.GetType()) {
            return false;
        }

        return this.IsEqualTo((LineStyleContainer)obj);
    }

    public override int GetHashCode() {
        unchecked {
            // Null parts hash as 0 and are combined with a multiply-by-397 XOR, in line with the
            // null-tolerant equality.
            int hashCode = (this.geometry != null ? this.geometry.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (this.startSymbol != null ? this.startSymbol.GetHashCode() : 0);
            hashCode = (hashCode * 397) ^ (this.endSymbol != null ? this.endSymbol.GetHashCode() : 0);
            return hashCode;
        }
    }
}
