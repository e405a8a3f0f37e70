/*
 * Get/set pairs over four base interfaces: short codes, kind, flags, weight, style and layer;
 * double scale, offset and gamma; an int depth; Vector3D owner and target; and Vector3D or double
 * lists for entries, items, values and samples.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Psd.Layers.LayerResources;

[TagAttribute]
internal interface ISegmentSettings : ITextStyleNode,IDwgObject,DatabaseObject,ICadHandleOwner
{
    short GetCodes();

    void SetCodes(short p0);
        /// <summary>
        /// The contract does not say whether list setters copy the given list or keep its
        /// reference, so callers should assume neither.
        /// </summary>
        System.Collections.Generic.List<Vector3D> GetEntries();
    void SetEntries(System.Collections.Generic.List<Vector3D> p0);

    short GetKind();

    void SetKind(short p0);
        System.Collections.Generic.List<double> GetValues();
    void SetValues(System.Collections.Generic.List<double> p0);

    double GetScale();

    void SetScale(double p0);

    double GetOffset();

    void SetOffset(double p0);

    short GetFlags();

    void SetFlags(short p0);

    int GetDepth();

    void SetDepth(int p0);
    Vector3D GetOwner();
    void SetOwner(Vector3D p0);
        System.Collections.Generic.List<Vector3D> GetItems();
    void SetItems(System.Collections.Generic.List<Vector3D> p0);

    short GetWeight();

    void SetWeight(short p0);

    double GetGamma();

    void SetGamma(double p0);

    short GetStyle();

    void SetStyle(short p0);

    short GetLayer();

    void SetLayer(short p0);
    Vector3D GetTarget();
    void SetTarget(Vector3D p0);
        System.Collections.Generic.List<double> GetSamples();
    void SetSamples(System.Collections.Generic.List<double> p0);
}
