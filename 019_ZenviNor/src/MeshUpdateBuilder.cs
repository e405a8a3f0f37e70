/*
 * Decodes a progressive-mesh continuation block into an author mesh that stays in the Writer's
 * AuthorMeshes table between calls. After reading the mesh ID and the start and end resolution,
 * each resolution step splits one existing vertex. A step decodes the new faces around the split,
 * decides which neighbouring faces move to the new vertex, and records those moves as face
 * updates. It then updates a vertex-to-face map and stores the new vertex position relative to the
 * split vertex. Colour, texture and normal data are decoded in a fixed order so that the
 * arithmetic bit stream stays aligned.
 */
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.U3d.Elements;

internal sealed class MeshUpdateBuilder
    : TreeNode9
{
    /// <summary>
    /// Rebuilt from the author mesh on every WriteCore call and kept in step with each split, so
    /// later steps find the faces around both old and new vertices.
    /// </summary>
    private U3dVertexFaceMap vertexFaceMap;

    public MeshUpdateBuilder(U3dScene scene)
        : base(scene)
    {
        this.SetInfo(U3dBlockType.GeneratorCLODProgressiveMeshContinuationU3D);
    }

    protected override void WriteCore(ArithmeticBitReader reader)
    {
        reader.ReadString(out this.MeshID);
        // The description is looked up, not created, for this mesh ID; it supplies the position
        // quantisation factor and the normals flag used later.
        U3dAuthorMeshDescription meshDescription = this.Writer.MeshDescriptions[this.MeshID];

        // The first continuation for an ID creates the author mesh; later calls with the same ID
        // keep extending the stored one.
        if (!this.Writer.AuthorMeshes.ContainsKey(this.MeshID))
        {
            this.Writer.AuthorMeshes.Add(this.MeshID, new U3dAuthorMesh(meshDescription));
        }

        U3dAuthorMesh authorMesh = this.Writer.AuthorMeshes[this.MeshID];
        // A fresh map is built from the author mesh for each block, and every split below both
        // reads it and updates it.
        this.vertexFaceMap = new U3dVertexFaceMap(authorMesh);
        uint minimumPositions = authorMesh.GetMinimumPositions();
        uint newResolution = authorMesh.ResizePositions(minimumPositions);

        // The chain index, start resolution and end resolution follow the mesh ID in this fixed
        // order.
        reader.ReadUInt32(out uint chainIndex);
        reader.ReadUInt32(out uint startResolution);
        reader.ReadUInt32(out uint endResolution);
        // newResolution, the index at which the next new vertex position will be stored, now comes
        // from resizing to startResolution; this replaces the value from the minimum resize.
        newResolution = authorMesh.ResizePositions(startResolution);

        // Runs one iteration per vertex split, from startResolution up to but not including
        // endResolution. With 10 and 13, three vertices are added at consecutive newResolution
        // indices.
        for (uint resolution = startResolution; resolution < endResolution; resolution++)
        {
            U3dAuthorVertexUpdate vertexUpdate = default(U3dAuthorVertexUpdate);
            // vertex0 is the existing vertex being split; its decode argument grows with the
            // current resolution.
            reader.DecodeValue(1024 + resolution, out uint vertex0);

            // The faces around vertex0, all their corners and vertex0 itself form the candidate
            // set from which new-face corners can be picked by local index.
            this.vertexFaceMap.GetVertexFaces(vertex0, out IndexSet baseMeshFaces);
            this.vertexFaceMap.GetFaceVertices(baseMeshFaces, out IndexSet baseMeshFaceVertexCorners);
            baseMeshFaceVertexCorners.AddUnique(vertex0);

            // Each of the three update lists is a count followed by that many groups of values.
            // All of them are consumed so that later decodes stay aligned with the stream.
            reader.DecodeValue(99, out ushort updateFields);
            byte cQCode = 0;
            uint newN = 0;
            uint newC1 = 0;
            uint newC2 = 0;
            uint newC3 = 0;
            uint fraqX = 0;
            uint fraqY = 0;
            uint fraqZ = 0;
            uint fraqW = 0;

            for (uint j = 0; j < updateFields; j++)
            {
                reader.DecodeValue(100, out cQCode);
                reader.DecodeValue(60, out newN);
                reader.DecodeValue(61, out newC1);
                reader.DecodeValue(62, out newC2);
                reader.DecodeValue(63, out newC3);
            }

            reader.DecodeValue(101, out ushort updateShadingFields);
            for (uint j = 0; j < updateShadingFields; j++)
            {
                reader.DecodeValue(102, out cQCode);
                reader.DecodeValue(60, out newN);
                reader.DecodeValue(61, out newC1);
                reader.DecodeValue(62, out newC2);
                reader.DecodeValue(63, out newC3);
            }

            reader.DecodeValue(123, out ushort updateTextureFields);
            for (uint j = 0; j < updateTextureFields; j++)
            {
                reader.DecodeValue(103, out cQCode);
                reader.DecodeValue(33, out fraqX);
                reader.DecodeValue(34, out fraqY);
                reader.DecodeValue(35, out fraqZ);
                reader.DecodeValue(36, out fraqW);
            }

            uint currentResolution = 0;
            uint vertex1 = 0;
            reader.DecodeValue(1, out uint newFacesNum);
            vertexUpdate.NumNewFaces = (ushort)newFacesNum;
            IndexSet baseFace = new IndexSet();
            IndexSet baseFaceWeakA = new IndexSet();
            byte q = 0;
            byte cQCode0 = 0;
            // New faces are appended after the faces the current description holds, at NumFaces +
            // j.
            currentResolution = authorMesh.GetCurrentDescription().NumFaces;

            for (uint j = 0; j < newFacesNum; j++)
            {
                // nextFlags is decoded for every new face to keep the stream aligned.
                reader.DecodeValue(65, out uint nextFlags);

                reader.DecodeValue(2, out q);
                reader.DecodeValue(3, out cQCode0);
                // A cQCode0 of 1 selects a corner from the candidate set by index. Any other value
                // decodes a global vertex index and appends it to the set, so later new faces in
                // this step can reuse it locally.
                if (cQCode0 == 1)
                {
                    int cornerCount = baseMeshFaceVertexCorners.GetCount();
                    reader.DecodeValue(4, out uint encodingBits);
                    // An empty set, or an index past the end such as 3 with three corners, throws
                    // InvalidDataException instead of reading outside the set.
                    if (cornerCount <= 0 || encodingBits >= (uint)cornerCount)
                    {
                        throw new InvalidDataException("Vertex corner index is out of range.");
                    }

                    vertex1 = baseMeshFaceVertexCorners.GetAt((int)encodingBits);
                }
                else
                {
                    uint nextVertex = newResolution;
                    reader.DecodeValue(1024 + nextVertex, out vertex1);
                    baseMeshFaceVertexCorners.Add(vertex1);
                }

                // q decides orientation. A q of 1 builds (vertex0, new vertex, vertex1) and marks
                // vertex1 in baseFace, while 2 swaps the first two corners and marks vertex1 in
                // baseFaceWeakA. Any other q stores a default face.
                if (q == 1)
                {
                    baseFace.Add(vertex1);
                }
                else if (q == 2)
                {
                    baseFaceWeakA.Add(vertex1);
                }

                U3dAuthorFace newFace = default(U3dAuthorFace);
                if (q == 1)
                {
                    newFace.FirstIndex = vertex0;
                    newFace.SecondIndex = newResolution;
                    newFace.ThirdIndex = vertex1;
                }
                else if (q == 2)
                {
                    newFace.SecondIndex = vertex0;
                    newFace.FirstIndex = newResolution;
                    newFace.ThirdIndex = vertex1;
                }

                authorMesh.SetFace(currentResolution + j, newFace);
            }

            //Patch faces

            IndexSet patchFaces = new IndexSet();
            IndexSet patchVertices = new IndexSet();
            IndexSet patchWeakVertices = new IndexSet();

            int numPatchFaces = 0;
            uint faceVertex = 0;
            numPatchFaces = baseMeshFaces.GetCount();
            // Each face around vertex0 gets a prediction cutB from 0 to 4 before its move flag is
            // decoded.
            for (uint index = 0; index < numPatchFaces; index++)
            {
                U3dAuthorFace patchFace;
                faceVertex = baseMeshFaces.GetAt((int)index);
                authorMesh.GetFace(faceVertex, out patchFace);
                uint cutB = 0;
                // The two corners following vertex0 in face order are tested, with baseFaceWeakA
                // checked before baseFace, and the corner's position decides between 1 and 2. For
                // example, with vertex0 first, a SecondIndex in baseFaceWeakA gives 1, while a
                // SecondIndex found only in baseFace gives 2.
                if (vertex0 == patchFace.FirstIndex)
                {
                    if (baseFaceWeakA.Contains(patchFace.SecondIndex))
                    {
                        cutB = 1;
                    }
                    else if (baseFaceWeakA.Contains(patchFace.ThirdIndex))
                    {
                        cutB = 2;
                    }
                    else if (baseFace.Contains(patchFace.SecondIndex))
                    {
                        cutB = 2;
                    }
                    else if (baseFace.Contains(patchFace.ThirdIndex))
                    {
                        cutB = 1;
                    }
                }
                else if (vertex0 == patchFace.SecondIndex)
                {
                    if (baseFaceWeakA.Contains(patchFace.ThirdIndex))
                    {
                        cutB = 1;
                    }
                    else if (baseFaceWeakA.Contains(patchFace.FirstIndex))
                    {
                        cutB = 2;
                    }
                    else if (baseFace.Contains(patchFace.ThirdIndex))
                    {
                        cutB = 2;
                    }
                    else if (baseFace.Contains(patchFace.FirstIndex))
                    {
                        cutB = 1;
                    }
                }
                else if (vertex0 == patchFace.ThirdIndex)
                {
                    if (baseFaceWeakA.Contains(patchFace.FirstIndex))
                    {
                        cutB = 1;
                    }
                    else if (baseFaceWeakA.Contains(patchFace.SecondIndex))
                    {
                        cutB = 2;
                    }
                    else if (baseFace.Contains(patchFace.FirstIndex))
                    {
                        cutB = 2;
                    }
                    else if (baseFace.Contains(patchFace.SecondIndex))
                    {
                        cutB = 1;
                    }
                }
                // When no new-face corner matched, the sets filled by earlier faces in this loop
                // decide. Any corner among the moved-face corners gives 3, otherwise any corner
                // among the kept-face corners gives 4, so the order of baseMeshFaces affects the
                // predictions.
                if (cutB == 0 && patchWeakVertices.Contains(patchFace.FirstIndex))
                {
                    cutB = 3;
                }
                if (cutB == 0 && patchWeakVertices.Contains(patchFace.SecondIndex))
                {
                    cutB = 3;
                }
                if (cutB == 0 && patchWeakVertices.Contains(patchFace.ThirdIndex))
                {
                    cutB = 3;
                }
                if (cutB == 0 && patchVertices.Contains(patchFace.FirstIndex))
                {
                    cutB = 4;
                }
                if (cutB == 0 && patchVertices.Contains(patchFace.SecondIndex))
                {
                    cutB = 4;
                }
                if (cutB == 0 && patchVertices.Contains(patchFace.ThirdIndex))
                {
                    cutB = 4;
                }

                // The decode argument ranges from 15 to 19 depending on cutB; for example, a
                // prediction of 1 uses 16.
                reader.DecodeValue(15 + cutB, out byte patchCompType);
                // A patchCompType of 1 moves the face to the new vertex and adds its corners to
                // the weak set. Anything else keeps the face on vertex0 and adds its corners to
                // patchVertices.
                if (patchCompType == 1)
                {
                    patchFaces.Add(faceVertex);
                    patchWeakVertices.Add(patchFace.FirstIndex);
                    patchWeakVertices.Add(patchFace.SecondIndex);
                    patchWeakVertices.Add(patchFace.ThirdIndex);
                    patchWeakVertices.AddUnique(vertex0);
                }
                else
                {
                    patchVertices.Add(patchFace.FirstIndex);
                    patchVertices.Add(patchFace.SecondIndex);
                    patchVertices.Add(patchFace.ThirdIndex);
                    patchVertices.AddUnique(vertex0);
                }
            }

            int num1 = 0;
            num1 = patchFaces.GetCount();
            // faceUpdates is sized to the number of moved faces and stays null when none move.
            TileHeader[] faceUpdates = null;
            int num2 = num1;
            if (num2 > 0)
            {
                faceUpdates = new TileHeader[num2];
            }
            uint newMeshFacesNums = 0;

            for (uint j = 0; j < num1; j++)
            {
                uint vertexN = 0;
                vertexN = patchFaces.GetAt((int)j);
                // whichParentVertex records which corner, 0 to 2, holds vertex0, and stays 3 if
                // none does; a face whose SecondIndex equals vertex0 gets 1.
                uint whichParentVertex = 3;
                authorMesh.GetFace(vertexN, out U3dAuthorFace newFace);
                if (newFace.FirstIndex == vertex0)
                {
                    whichParentVertex = 0;
                }
                else if (newFace.SecondIndex == vertex0)
                {
                    whichParentVertex = 1;
                }
                else if (newFace.ThirdIndex == vertex0)
                {
                    whichParentVertex = 2;
                }

                if (newMeshFacesNums >= num2)
                {
                    TileHeader[] temp = faceUpdates;
                    num2 = (int)newMeshFacesNums + 10;
                    faceUpdates = new TileHeader[num2];
                    if (temp != null)
                    {
                        temp.CopyTo(faceUpdates, 0);
                    }
                }
                // Each record stores the face index in Width, the corner in Height, the new vertex
                // in OffsetX and vertex0 in OffsetY.
                faceUpdates[newMeshFacesNums].Mode = TileHeader.FaceUpdateKind.Position;
                faceUpdates[newMeshFacesNums].Width = vertexN;
                faceUpdates[newMeshFacesNums].Height = whichParentVertex;
                faceUpdates[newMeshFacesNums].OffsetX = newResolution;
                faceUpdates[newMeshFacesNums].OffsetY = vertex0;
                newMeshFacesNums++;
                // The colour and texture fields that follow depend on the flags of a newly
                // constructed U3dAuthorMaterial. Each present field is a selector followed by a
                // value whose decode argument depends on that selector.
                U3dAuthorMaterial material = new U3dAuthorMaterial();
                bool isDiffuse = material.HasDiffuseColors;
                bool isSpecular = material.HasSpecularColors;
                byte numShaderLayers = (byte)material.NumTextureLayers;
                if (isDiffuse)
                {
                    reader.DecodeValue(104, out byte diffuseInformation);
                    if (1 == diffuseInformation)
                    {
                        reader.DecodeValue(105, out byte diffuseCount);
                        if (1 == diffuseCount)
                        {
                            reader.DecodeValue(106, out uint diffuseWhichDefault);
                        }
                        else if (2 == diffuseCount)
                        {
                            reader.DecodeValue(107, out uint diffuseWhichDefault);
                        }
                        else
                        {
                            reader.DecodeValue(108, out uint diffuseWhichDefault);
                        }
                    }
                }
                if (isSpecular)
                {
                    reader.DecodeValue(109, out byte specularInformation);
                    if (1 == specularInformation)
                    {
                        reader.DecodeValue(110, out byte specularCount);
                        if (1 == specularCount)
                        {
                            reader.DecodeValue(111, out uint specularWhichDefault);
                        }
                        else if (2 == specularCount)
                        {
                            reader.DecodeValue(112, out uint specularWhichDefault);
                        }
                        else
                        {
                            reader.DecodeValue(113, out uint specularWhichDefault);
                        }
                    }
                }
                for (uint k0 = 0; k0 < numShaderLayers; k0++)
                {
                    reader.DecodeValue(114, out byte textureInfo);
                    if (1 == textureInfo)
                    {
                        reader.DecodeValue(115, out byte textureHasAlpha);
                        if (1 == textureHasAlpha)
                        {
                            reader.DecodeValue(116, out uint textureEntry);
                        }
                        else if (2 == textureHasAlpha)
                        {
                            reader.DecodeValue(117, out uint textureEntry);
                        }
                        else
                        {
                            reader.DecodeValue(118, out uint textureEntry);
                        }
                    }
                }
            }

            // The face updates gathered above are stored at index resolution; the same record is
            // stored again at newResolution after the normals step.
            vertexUpdate.FaceUpdates = faceUpdates;
            vertexUpdate.NumFaceUpdates = (ushort)newMeshFacesNums;
            authorMesh.SetVertexUpdate(resolution, vertexUpdate);

            // Reads the new faces back at NumFaces + j, the offsets used when they were stored, to
            // work out each face's corner roles for attribute decoding.
            currentResolution = authorMesh.GetCurrentDescription().NumFaces;
            for (uint j = 0; j < newFacesNum; j++)
            {
                byte wedgeDifference = 0;
                byte faceWedgeComposite = 0;
                byte unknownByte = 0;
                uint tempU32 = 0;

                U3dAuthorFace addFace = default(U3dAuthorFace);
                authorMesh.GetFace(currentResolution + j, out addFace);

                // faceWedgeComposite is the corner holding the new vertex, wedgeDifference the
                // corner holding vertex0, and unknownByte the third corner. For a face built with
                // q of 1, (vertex0, new, vertex1), these are 1, 0 and 2, so tempU32 is vertex1.
                if (newResolution == addFace.FirstIndex)
                {
                    faceWedgeComposite = 0;
                    if (vertex0 == addFace.SecondIndex)
                    {
                        wedgeDifference = 1;
                        unknownByte = 2;
                    }
                    else
                    {
                        wedgeDifference = 2;
                        unknownByte = 1;
                    }
                }
                else if (newResolution == addFace.SecondIndex)
                {
                    faceWedgeComposite = 1;
                    if (vertex0 == addFace.FirstIndex)
                    {
                        wedgeDifference = 0;
                        unknownByte = 2;
                    }
                    else
                    {
                        wedgeDifference = 2;
                        unknownByte = 0;
                    }
                }
                else if (newResolution == addFace.ThirdIndex)
                {
                    faceWedgeComposite = 2;
                    if (vertex0 == addFace.SecondIndex)
                    {
                        wedgeDifference = 1;
                        unknownByte = 0;
                    }
                    else
                    {
                        wedgeDifference = 0;
                        unknownByte = 1;
                    }
                }

                tempU32 = addFace[(int)unknownByte];
                // As in the face-update loop, the attribute layout comes from a newly constructed
                // U3dAuthorMaterial.
                U3dAuthorMaterial material = new U3dAuthorMaterial();
                bool isDiffuse = material.HasDiffuseColors;
                bool isSpecular = material.HasSpecularColors;
                byte numShaderLayers = (byte)material.NumTextureLayers;
                if (isDiffuse)
                {
                    U3dAuthorFace diffuseFace = default(U3dAuthorFace);
                    uint previousDiffuse = 0;
                    uint nextDiffuse = 0;
                    uint newDiffuse = 0;

                    reader.DecodeValue(56, out byte diffuseFlags);
                    // Each set flag bit skips one value and leaves it at 0: bit 0 for the previous
                    // value, bit 1 for the next and bit 2 for the new. Flags of 5 decode only the
                    // next value. A selector of 2 reads a difference instead of a value.
                    if ((diffuseFlags & (1 << 0)) == 0)
                    {
                        reader.DecodeValue(55, out byte isPNZero);
                        if (2 == isPNZero)
                        {
                            reader.DecodeValue(119, out uint unusedDifference);
                        }
                        else
                        {
                            reader.DecodeValue(120, out previousDiffuse);
                        }
                    }
                    if ((diffuseFlags & (1 << 1)) == 0)
                    {
                        reader.DecodeValue(55, out byte isNZero);
                        if (2 == isNZero)
                        {
                            reader.DecodeValue(119, out uint unusedDifference);
                        }
                        else
                        {
                            reader.DecodeValue(120, out nextDiffuse);
                        }
                    }
                    if ((diffuseFlags & (1 << 2)) == 0)
                    {
                        reader.DecodeValue(55, out byte isNPZero);
                        if (2 == isNPZero)
                        {
                            reader.DecodeValue(119, out uint unusedDifference);
                        }
                        else
                        {
                            reader.DecodeValue(120, out newDiffuse);
                        }
                    }

                    // The three decoded values are placed into a local face by corner role:
                    // previous at wedgeDifference, next at faceWedgeComposite and new at
                    // unknownByte.
                    diffuseFace[(int)wedgeDifference] = previousDiffuse;
                    diffuseFace[(int)faceWedgeComposite] = nextDiffuse;
                    diffuseFace[(int)unknownByte] = newDiffuse;
                }
                if (isSpecular)
                {
                    U3dAuthorFace specularFace = default(U3dAuthorFace);
                    uint previousSpecular = 0;
                    uint nextSpecular = 0;
                    uint newSpecular = 0;

                    reader.DecodeValue(56, out byte specularFlags);
                    if ((specularFlags & (1 << 0)) == 0)
                    {
                        reader.DecodeValue(55, out byte isPNZero);
                        if (2 == isPNZero)
                        {
                            reader.DecodeValue(119, out uint unusedDifference);
                        }
                        else
                        {
                            reader.DecodeValue(120, out previousSpecular);
                        }
                    }
                    if ((specularFlags & (1 << 1)) == 0)
                    {
                        reader.DecodeValue(55, out byte isNZero);
                        if (2 == isNZero)
                        {
                            reader.DecodeValue(119, out uint unusedDifference);
                        }
                        else
                        {
                            reader.DecodeValue(120, out nextSpecular);
                        }
                    }
                    if ((specularFlags & (1 << 2)) == 0)
                    {
                        reader.DecodeValue(55, out byte isNPZero);
                        if (2 == isNPZero)
                        {
                            reader.DecodeValue(119, out uint unusedDifference);
                        }
                        else
                        {
                            reader.DecodeValue(120, out newSpecular);
                        }
                    }

                    specularFace[(int)wedgeDifference] = previousSpecular;
                    specularFace[(int)faceWedgeComposite] = nextSpecular;
                    specularFace[(int)unknownByte] = newSpecular;
                }
                for (uint k0 = 0; k0 < numShaderLayers; k0++)
                {
                    U3dAuthorFace tempFace = default(U3dAuthorFace);
                    uint previousWedgeDifference = 0;
                    uint nextWedgeDifference = 0;
                    uint newWedgeDifference = 0;

                    // Texture layers follow the same flag-bit and selector pattern as the colours,
                    // but with their own decode arguments.
                    reader.DecodeValue(39, out byte textureHasAlpha);
                    if ((textureHasAlpha & (1 << 0)) == 0)
                    {
                        reader.DecodeValue(29, out byte isPNZero);
                        if (2 == isPNZero)
                        {
                            reader.DecodeValue(121, out uint unusedDifference);
                        }
                        else
                        {
                            reader.DecodeValue(122, out previousWedgeDifference);
                        }
                    }
                    if ((textureHasAlpha & (1 << 1)) == 0)
                    {
                        reader.DecodeValue(29, out byte isNZero);
                        if (2 == isNZero)
                        {
                            reader.DecodeValue(121, out uint unusedDifference);
                        }
                        else
                        {
                            reader.DecodeValue(122, out nextWedgeDifference);
                        }
                    }
                    if ((textureHasAlpha & (1 << 2)) == 0)
                    {
                        reader.DecodeValue(29, out byte isNPZero);
                        if (2 == isNPZero)
                        {
                            reader.DecodeValue(121, out uint unusedDifference);
                        }
                        else
                        {
                            reader.DecodeValue(122, out newWedgeDifference);
                        }
                    }

                    tempFace[(int)wedgeDifference] = previousWedgeDifference;
                    tempFace[(int)faceWedgeComposite] = nextWedgeDifference;
                    tempFace[(int)unknownByte] = newWedgeDifference;
                }
            }

            num1 = patchFaces.GetCount();
            for (uint j = 0; j < num1; j++)
            {
                faceVertex = 0;
                faceVertex = patchFaces.GetAt((int)j);
                // Moved faces are transferred from vertex0 to the new vertex in the map, and every
                // new face is registered at each of its three corners. Both happen before the new
                // vertex's neighbourhood is gathered below.
                this.vertexFaceMap.RemoveFaceFromVertex(vertex0, faceVertex);
                this.vertexFaceMap.AddFaceToVertex(newResolution, faceVertex);
            }

            currentResolution = authorMesh.GetCurrentDescription().NumFaces;
            for (uint j = 0; j < newFacesNum; j++)
            {
                U3dAuthorFace newFace = default(U3dAuthorFace);
                authorMesh.GetFace(currentResolution + j, out newFace);

                this.vertexFaceMap.AddFaceToVertex(newFace.FirstIndex, currentResolution + j);
                this.vertexFaceMap.AddFaceToVertex(newFace.SecondIndex, currentResolution + j);
                this.vertexFaceMap.AddFaceToVertex(newFace.ThirdIndex, currentResolution + j);
            }

            // references holds every corner of every face now touching the new vertex; the normals
            // section decodes one group per entry.
            this.vertexFaceMap.GetVertexFaces(newResolution, out IndexSet newVertexFaces);
            this.vertexFaceMap.GetFaceVertices(newVertexFaces, out IndexSet references);

            Vector3F baseMeshPosition;
            if (newResolution > 0)
            {
                authorMesh.GetPosition(vertex0, out baseMeshPosition);
            }
            else
            {
                // the first vertex is 0,0,0.  The remainder are parent vertex position + new vertex calculation
                baseMeshPosition = new Vector3F(0.0f, 0.0f, 0.0f);
            }

            // cQCode is reused here for the sign bits of the position offset and is decoded before
            // the three magnitudes.
            reader.DecodeValue(20, out cQCode);

            reader.DecodeValue(21, out fraqX);
            reader.DecodeValue(22, out fraqY);
            reader.DecodeValue(23, out fraqZ);
            // Each set bit of cQCode negates one axis. With InverseQuantPosition 0.5, cQCode 5 and
            // fractions 4, 6 and 8, the offset is (-2, 3, -4), which is then added to vertex0's
            // position.
            Vector3F position = new Vector3F
            {
                X = (cQCode & 0x1) > 0 ? -meshDescription.InverseQuantPosition * fraqX : meshDescription.InverseQuantPosition * fraqX,
                Y = (cQCode & 0x2) > 0 ? -meshDescription.InverseQuantPosition * fraqY : meshDescription.InverseQuantPosition * fraqY,
                Z = (cQCode & 0x4) > 0 ? -meshDescription.InverseQuantPosition * fraqZ : meshDescription.InverseQuantPosition * fraqZ
            };

            position += baseMeshPosition;
            // The position is written at newResolution, the index that the face updates and new
            // faces already refer to.
            authorMesh.SetPosition(newResolution, position);
            // Raises the maximum position count to one past the vertex just stored.
            authorMesh.SetMaximumPositions(newResolution + 1);

            if (!meshDescription.ExcludeNormals)
            {
                uint newNormalCount = 0;
                uint addedFaceUpdates = 0;

                // newResolution is raised by one and the positions are resized for the duration of
                // normal decoding; both changes are undone before the update is stored.
                newResolution++;
                authorMesh.ResizePositions(newResolution);
                int num_normals = 0;
                num_normals = references.GetCount();

                for (uint j = 0; j < num_normals; j++)
                {
                    uint tempu = 0;
                    tempu = references.GetAt((int)j);
                    this.vertexFaceMap.GetVertexFaces(tempu, out IndexSet baseMeshFaceUnknown);

                    int tempCount = 0;
                    tempCount = baseMeshFaceUnknown.GetCount();
                    // Each reference vertex carries a shading count with four values per entry,
                    // followed by one value per face around that vertex.
                    reader.DecodeValue(40, out uint NewShadingCount);

                    for (uint l = 0; l < NewShadingCount; l++)
                    {
                        reader.DecodeValue(41, out cQCode);
                        reader.DecodeValue(42, out fraqX);
                        reader.DecodeValue(43, out fraqY);
                        reader.DecodeValue(44, out fraqZ);
                    }
                    // tempCount comes from the map as already updated for this split.
                    for (uint l = 0; l < tempCount; l++)
                    {
                        reader.DecodeValue(45, out uint zero);
                    }
                }

                vertexUpdate.NumNewNormals = (ushort)newNormalCount;
                uint updateCount = vertexUpdate.NumFaceUpdates;

                if (addedFaceUpdates + updateCount > 0)
                {
                    // When there are any updates, FaceUpdates is replaced by a new array of
                    // addedFaceUpdates + updateCount entries. The old records are copied to its
                    // front, and the count is raised by addedFaceUpdates.
                    TileHeader[] temp2 = vertexUpdate.FaceUpdates;
                    vertexUpdate.FaceUpdates = new TileHeader[addedFaceUpdates + updateCount];

                    if (temp2 != null)
                    {
                        temp2.CopyTo(vertexUpdate.FaceUpdates, 0);
                    }
                    vertexUpdate.NumFaceUpdates += (ushort)addedFaceUpdates;
                }

                newResolution--;
                // Restores newResolution and the position count to their values before the normals
                // step, so the store below uses the split's own index.
                authorMesh.ResizePositions(newResolution);
            }

            authorMesh.SetVertexUpdate(newResolution, vertexUpdate);

            // Advancing newResolution by one per split gives each step's new vertex its own
            // position index.
            newResolution++;
            authorMesh.ResizePositions(newResolution);
        }
    }
}
