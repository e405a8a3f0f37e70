/*
 * Walks a triangle mesh by corners, where a corner is a face plus a position 0, 1 or 2. Each face
 * holds three parallel arrays: anchors give the corner across the edge in the neighbouring face,
 * samples give the vertex at each position, and handles give a payload link. Next and previous
 * stay in one face through fixed cycle tables, while opposite crosses to the neighbour through the
 * anchor. Most steps check that the needed array exists and is long enough, and they do nothing or
 * return null when it does not. The visited mark is stored on the face itself.
 */
using System;
using System.Linq;

internal struct MeshCorner
{
    internal Curve2 Face;
    internal int Index;
    private static readonly int[] NextIndices;
    private static readonly int[] PreviousIndices;
    static MeshCorner()
    {
        // These are the cycle tables: the next corners of 0, 1 and 2 are 1, 2 and 0, and the
        // previous corners are 2, 0 and 1. A next step followed by a previous step returns to the
        // start.
        NextIndices = new int[] { 1, 2, 0 };
        PreviousIndices = new int[] {2, 0, 1};
    }
    /// <summary>
    /// Only anchor 0 is tested, and no validity check runs here, so the caller must pass a face
    /// whose anchor array is present and non-empty.
    /// </summary>
    internal static bool IsUnlinked(Curve2 face)
    {
        return face.GetAnchors()[0].Face == null;
    }
    /// <summary>
    /// This clears the neighbour face of anchors 0 and 2; their stored indices and anchor 1 keep
    /// their values.
    /// </summary>
    internal static void UnlinkCorners(Curve2 face)
    {
        face.GetAnchors()[0].Face = null;
        face.GetAnchors()[2].Face = null;
    }
    /// <summary>
    /// The anchor at Index gives the corner across this corner's edge. When that anchor is missing,
    /// edgeAdapter keeps whatever the caller put in it.
    /// </summary>
    internal void GetOpposite(ref MeshCorner edgeAdapter)
    {
        if (!IsValidCornerIndex(Face, Index))
        {
            return;
        }
        edgeAdapter.Face = Face.GetAnchors()[Index].Face;
        edgeAdapter.Index = Face.GetAnchors()[Index].Index;
    }

    internal void MoveToOpposite()
    {
        int edgeIndex = Index;
        if (!IsValidCornerIndex(Face, edgeIndex))
        {
            return;
        }
        // Index is read before Face is replaced, so both values come from the current face's
        // anchor. Swapping the two lines would read the index from the neighbour instead.
        Index = Face.GetAnchors()[edgeIndex].Index;
        Face = Face.GetAnchors()[edgeIndex].Face;
    }
    /// <summary>
    /// The result stays on the same face. Index must be 0, 1 or 2, or the table lookup throws.
    /// </summary>
    internal void GetNext(ref MeshCorner edgeAdapter)
    {
        edgeAdapter.Face = Face;
        edgeAdapter.Index = NextIndices[Index];
    }
    internal void MoveNext()
    {
        Index = NextIndices[Index];
    }
    internal void GetPrevious(ref MeshCorner edgeAdapter)
    {
        edgeAdapter.Face = Face;
        edgeAdapter.Index = PreviousIndices[Index];
    }
    internal void MovePrevious()
    {
        Index = PreviousIndices[Index];
    }
    /// <summary>
    /// This steps to the previous corner and then crosses its edge. If that anchor is missing,
    /// edgeAdapter is left at the previous corner of this face.
    /// </summary>
    internal void GetPreviousOpposite(ref MeshCorner edgeAdapter)
    {
        edgeAdapter.Face = Face;
        edgeAdapter.Index = PreviousIndices[Index];
        int edgeIndex = edgeAdapter.Index;
        if (!IsValidCornerIndex(Face, edgeIndex))
        {
            return;
        }
        // The index is taken while edgeAdapter.Face is still this face, in the same order as in
        // MoveToOpposite.
        edgeAdapter.Index = edgeAdapter.Face.GetAnchors()[edgeIndex].Index;
        edgeAdapter.Face = edgeAdapter.Face.GetAnchors()[edgeIndex].Face;
    }
    internal void MovePreviousOpposite()
    {
        // Index changes before the check, so a failed check leaves this corner at its previous
        // position in the same face.
        Index = PreviousIndices[Index];
        int edgeIndex = Index;
        if (!IsValidCornerIndex(Face, edgeIndex))
        {
            return;
        }
        Index = Face.GetAnchors()[edgeIndex].Index;
        Face = Face.GetAnchors()[edgeIndex].Face;
    }
    /// <summary>
    /// The method crosses the edge first and then advances in the neighbour, so an anchor holding
    /// index 2 gives index 0 in the neighbouring face.
    /// </summary>
    internal void GetOppositeNext(ref MeshCorner edgeAdapter)
    {
        if (!IsValidCornerIndex(Face, Index))
        {
            return;
        }
        edgeAdapter.Face = Face.GetAnchors()[Index].Face;
        edgeAdapter.Index = Face.GetAnchors()[Index].Index;
        edgeAdapter.Index = NextIndices[edgeAdapter.Index];
    }
    internal void MoveOppositeNext()
    {
        int edgeIndex = Index;
        if (!IsValidCornerIndex(Face, edgeIndex))
        {
            return;
        }
        Index = Face.GetAnchors()[edgeIndex].Index;
        Face = Face.GetAnchors()[edgeIndex].Face;
        Index = NextIndices[Index];
    }
    /// <summary>
    /// The method crosses the edge first and then steps back in the neighbour, so an anchor holding
    /// index 0 gives index 2 there.
    /// </summary>
    internal void GetOppositePrevious(ref MeshCorner edgeAdapter)
    {
        if (!IsValidCornerIndex(Face, Index))
        {
            return;
        }
        edgeAdapter.Face = Face.GetAnchors()[Index].Face;
        edgeAdapter.Index = Face.GetAnchors()[Index].Index;
        edgeAdapter.Index = PreviousIndices[edgeAdapter.Index];
    }
    internal void MoveOppositePrevious()
    {
        int edgeIndex = Index;
        if (!IsValidCornerIndex(Face, edgeIndex))
        {
            return;
        }
        Index = Face.GetAnchors()[edgeIndex].Index;
        Face = Face.GetAnchors()[edgeIndex].Face;
        Index = PreviousIndices[Index];
    }
    /// <summary>
    /// Mirror of GetPreviousOpposite using the next corner; a missing anchor leaves edgeAdapter at
    /// the next corner of this face.
    /// </summary>
    internal void GetNextOpposite(ref MeshCorner edgeAdapter)
    {
        edgeAdapter.Face = Face;
        edgeAdapter.Index = NextIndices[Index];
        int edgeIndex = edgeAdapter.Index;
        if (!IsValidCornerIndex(Face, edgeIndex))
        {
            return;
        }
        edgeAdapter.Index = edgeAdapter.Face.GetAnchors()[edgeIndex].Index;
        edgeAdapter.Face = edgeAdapter.Face.GetAnchors()[edgeIndex].Face;
    }
    /// <summary>
    /// Vertices are stored in the face's sample array at corner positions. The result is null when
    /// the face or its samples are missing, or when the array is too short for the position.
    /// </summary>
    internal RoundedPoint2D GetNextVertex()
    {
        if (!IsValidVertexIndex(Face, NextIndices[Index]))
        {
            return null;
        }
        return Face.GetSamples()[NextIndices[Index]];
    }
    internal RoundedPoint2D GetPreviousVertex()
    {
        if (!IsValidVertexIndex(Face, PreviousIndices[Index]))
        {
            return null;
        }
        return Face.GetSamples()[PreviousIndices[Index]];
    }
    internal RoundedPoint2D GetVertex()
    {
        if (!IsValidVertexIndex(Face, Index))
        {
            return null;
        }
        return Face.GetSamples()[Index];
    }
    /// <summary>
    /// The setters do nothing in the same cases where the matching getters return null.
    /// </summary>
    internal void SetNextVertex(RoundedPoint2D vertex)
    {
        if (!IsValidVertexIndex(Face, NextIndices[Index]))
        {
            return;
        }
        Face.GetSamples()[NextIndices[Index]] = vertex;
    }
    internal void SetPreviousVertex(RoundedPoint2D vertex)
    {
        if (!IsValidVertexIndex(Face, PreviousIndices[Index]))
        {
            return;
        }
        Face.GetSamples()[PreviousIndices[Index]] = vertex;
    }
    internal void SetVertex(RoundedPoint2D vertex)
    {
        if (!IsValidVertexIndex(Face, Index))
        {
            return;
        }
        Face.GetSamples()[Index] = vertex;
    }
    /// <summary>
    /// Both sides are checked before anything is written, so a bad side leaves both faces
    /// unchanged. The link is then written both ways, so taking the opposite of the opposite
    /// returns to this corner.
    /// </summary>
    internal void LinkOpposite(ref MeshCorner edgeAdapter)
    {
        if (!IsValidCornerIndex(Face, Index))
        {
            return;
        }
        if (!IsValidCornerIndex(edgeAdapter.Face, edgeAdapter.Index))
        {
            return;
        }
        Face.GetAnchors()[Index].Face = edgeAdapter.Face;
        Face.GetAnchors()[Index].Index = edgeAdapter.Index;
        edgeAdapter.Face.GetAnchors()[edgeAdapter.Index].Face = Face;
        edgeAdapter.Face.GetAnchors()[edgeAdapter.Index].Index = Index;
    }
    /// <summary>
    /// The neighbour becomes the face returned by CadModel.cxyv with index 0, rather than null, so
    /// IsUnlinked does not treat it as unlinked.
    /// </summary>
    internal void Detach()
    {
        if (!IsValidCornerIndex(Face, Index))
        {
            return;
        }
        Face.GetAnchors()[Index].Face = CadModel.cxyv();
        Face.GetAnchors()[Index].Index = 0;
    }
    internal void CopyTo(ref MeshCorner edgeAdapter)
    {
        edgeAdapter.Face = Face;
        edgeAdapter.Index = Index;
    }
    /// <summary>
    /// Faces are compared with == together with the corner index, so two positions on one face are
    /// different corners.
    /// </summary>
    internal bool IsSameCorner(MeshCorner edgeAdapter)
    {
        return Face == edgeAdapter.Face && Index == edgeAdapter.Index;
    }
    /// <summary>
    /// The visited mark is the face's closed flag, so marking one corner marks all three corners of
    /// that face.
    /// </summary>
    internal void MarkVisited()
    {
        if (Face == null)
        {
            return;
        }
        Face.SetClosed(true);
    }
    internal void ClearVisited()
    {
        if (Face == null)
        {
            return;
        }
        Face.SetClosed(false);
    }
    /// <summary>
    /// A corner with no face reads as not visited.
    /// </summary>
    internal bool IsVisited()
    {
        if (Face == null)
        {
            return false;
        }
        return Face.IsClosed();
    }
    internal void GetPayload(out TreeLink link)
    {
        // link is assigned default first so the out parameter is set on every return path, and
        // callers get default when the face has no handle at Index.
        link = default(TreeLink);
        if (!IsValidPayloadIndex(Face, Index))
        {
            return;
        }
        link = Face.GetHandles()[Index];
    }
    /// <summary>
    /// Both checks run before any write. The link is then stored on the face, and this corner is
    /// stored in the owner's item slot, which gives a reference in each direction.
    /// </summary>
    internal void SetPayload(ref TreeLink  link)
    {
        if (!IsValidPayloadIndex(Face, Index))
        {
            return;
        }
        if (!IsValidItemIndex(link.GetOwner(), link.GetIndex()))
        {
            return;
        }
        Face.GetHandles()[Index] = link;
        link.GetOwner().GetItems()[link.GetIndex()] = this;
    }
    /// <summary>
    /// Only the owner of the stored handle changes; it becomes the value of CadModel.cxyx().
    /// </summary>
    internal void ClearPayload()
    {
        if (!IsValidPayloadIndex(Face, Index))
        {
            return;
        }
        Face.GetHandles()[Index].SetOwner(CadModel.cxyx());
    }
    /// <summary>
    /// edgeIndex is accepted up to Length - 1 of the anchor array: with three anchors, 2 passes and
    /// 3 fails. The vertex, payload and item checks below apply the same test to their own arrays.
    /// </summary>
    private bool IsValidCornerIndex(Curve2 face,int edgeIndex)
    {
        if (face == null)
        {
            return false;
        }
        if (face.GetAnchors() == null)
        {
            return false;
        }
        if (face.GetAnchors().Length - 1 < edgeIndex)
        {
            return false;
        }
        return true;
    }
    private bool IsValidVertexIndex(Curve2 face, int vertexIndex)
    {
        if (face == null)
        {
            return false;
        }
        if (face.GetSamples() == null)
        {
            return false;
        }
        if (face.GetSamples().Length - 1 < vertexIndex)
        {
            return false;
        }
        return true;
    }
    private bool IsValidPayloadIndex(Curve2 face, int faceIndex)
    {
        if (face == null)
        {
            return false;
        }
        if (face.GetHandles() == null)
        {
            return false;
        }
        if (face.GetHandles().Length - 1 < faceIndex)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// This check is made on the link's owner node and its items array, not on a face.
    /// </summary>
    private bool IsValidItemIndex(TreeNode6 node, int faceIndex)
    {
        if (node == null)
        {
            return false;
        }
        if (node.GetItems() == null)
        {
            return false;
        }
        if (node.GetItems().Length - 1 < faceIndex)
        {
            return false;
        }
        return true;
    }
}
