/*
 * Reads one association payload from a binary stream into the one of twelve fields that matches
 * the given root type. ReadAssociation switches on AssocPointRootType and calls that payload
 * struct's own reader on a default instance. The payload readers are named Read, ReadFrom or
 * ReadHeader depending on the type. It stores the result and returns a copy of this struct, while
 * the other eleven fields keep whatever they held before.
 */
using System.IO;
using ZenviNor.FileFormats.Dgn.V8.Model.Structs;

/// <summary>
/// No tag is stored, so the caller must keep the root type to know which field holds real data.
/// </summary>
internal struct AssociationSet {
    public WideKey UnknownAssociation;
    public LinearAssociationData LinearAssociation;
    public RecordHeader15 IntersectAssociation;
    public ArcKeyRecord ArcAssociation;
    public ChunkHeader4 MultilineAssociation;
    public CoordinateRecord3 BSplineCurveAssociation;
    public BigTiffValueEntry ProjectionAssociation;
    public OriginAssocRecord OriginAssociation;
    public HeaderRecord4 Intersect2Association;
    public FileHeader11 MeshVertexAssociation;
    public BinaryRecord14 MeshEdgeAssociation;
    public RawRecord2 BSplineSurfaceAssociation;
    /// <summary>
    /// Being a struct method, it changes the receiver and returns a copy of it. Called on
    /// default(AssociationSet), it yields a struct with only the matched field filled.
    /// </summary>
    public AssociationSet ReadAssociation(BinaryReader reader, AssocPointRootType rootType) {
        switch (rootType) {
            // Each case reads exactly one payload, so the stream advances by that payload's size
            // only.
            case AssocPointRootType.UnknownAssociation:
                this.UnknownAssociation = default(WideKey).Read(reader);
                break;
            case AssocPointRootType.LinearAssociation:
                this.LinearAssociation = default(LinearAssociationData).Read(reader);
                break;
            case AssocPointRootType.IntersectAssociation:
                this.IntersectAssociation = default(RecordHeader15).Read(reader);
                break;
            case AssocPointRootType.ArcAssociation:
                this.ArcAssociation = default(ArcKeyRecord).Read(reader);
                break;
            case AssocPointRootType.MultilineAssociation:
                this.MultilineAssociation = default(ChunkHeader4).ReadFrom(reader);
                break;
            case AssocPointRootType.BSplineCurveAssociation:
                this.BSplineCurveAssociation = default(CoordinateRecord3).ReadFrom(reader);
                break;
            case AssocPointRootType.ProjectionAssociation:
                this.ProjectionAssociation = default(BigTiffValueEntry).ReadFrom(reader);
                break;
            case AssocPointRootType.OriginAssociation:
                this.OriginAssociation = default(OriginAssocRecord).ReadFrom(reader);
                break;
            case AssocPointRootType.Intersect2Association:
                this.Intersect2Association = default(HeaderRecord4).ReadHeader(reader);
                break;
            case AssocPointRootType.MeshVertexAssociation:
                this.MeshVertexAssociation = default(FileHeader11).ReadFrom(reader);
                break;
            case AssocPointRootType.MeshEdgeAssociation:
                this.MeshEdgeAssociation = default(BinaryRecord14).Read(reader);
                break;
            case AssocPointRootType.BSplineSurfaceAssociation:
                this.BSplineSurfaceAssociation = default(RawRecord2).Read(reader);
                break;
        }
        return this;
    }
}
