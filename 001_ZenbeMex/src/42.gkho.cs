/*
 * Exposes a CompositeNode target and drawing operations on it: path building through MoveTo,
 * AddSegment and ClosePath, the parameterless Stroke, Fill, Clip, Apply and Transform, and text,
 * image and marked-content output bracketed by Begin and End. Many overloads take a PropertyBag4
 * text state.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Tables;

internal interface IPathBuilder
{
    CompositeNode Target();

    void MoveTo();

    void ClosePath();

    void AddSegment(DocumentProperties value);

    void AddSegment(float x, float y);

    void AddSegment(float x, float y, PropertyBag4 textState);

    /// <summary>
    /// The x and y coordinates arrive as separate read-only lists instead of point pairs.
    /// </summary>
    void AddSegment(IReadOnlyList<float> xCoordinates, IReadOnlyList<float> yCoordinates);

    void Stroke();

    void AddSegment(PropertyBag4 textState);

    void Fill();

    void AddSegment(OpaqueStage matrix);

    void Reset();

    void MoveTo(PropertyBag4 textState);

    void Apply();

    /// <summary>
    /// Overloads are chosen by argument type: AddSegment(2f, state) binds here to the inset
    /// version, while AddSegment(2, state) with an int binds to the glyph version below.
    /// </summary>
    void AddSegment(float inset, PropertyBag4 textState);

    void Transform();

    void AddSegment(PropertyBag4 textState, bool preprocessTransformation);

    void Clip();

    void AddSegment(int glyph, PropertyBag4 textState);

    void AddText(string text, FontSpec operation);

    void MoveTo(string text, FontSpec operation);

    void ClosePath(string text, FontSpec operation);

    /// <summary>
    /// One call carries position, size, raw image bytes, a mask flag, text state, a link URL and a
    /// bookmark name.
    /// </summary>
    void AddImage(System.Drawing.PointF position, System.Drawing.SizeF imageSize, byte[] imageData, bool isMask, PropertyBag4 textState, string linkUrl, string pageLinkBookmarkName);

    void AddText(string operatorEx, bool encodeText, PropertyBag4 textState);

    void Begin();

    void AddSegment(int dashArray);

    void AddSegment(ZenbeMex.HeaderFooterType headerFooterType);

    void Write();

    void AddText(string tag);

    void End();

    void MoveTo(string markedContentEntry);

    void ClosePath(string markedContentEntry);
}
