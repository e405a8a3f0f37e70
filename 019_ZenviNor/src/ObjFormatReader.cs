/*
 * Parses OBJ text into an ObjRoot. The entry point rewinds the stream, finds a file path for
 * resolving material libraries, returns an empty root for content that looks binary, and then
 * reads line by line. Vertex, normal and texture-coordinate records go straight into the root.
 * Index, face and material records build up the current ObjShape, which FinishShape moves into the
 * root whenever a material, group or object change starts a new shape. In header-only mode reading
 * stops at the first positioned vertex or the first unrecognised keyword, and material libraries
 * are never loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor;
using ZenviNor.FileFormats.Obj.Elements;
using ZenviNor.FileFormats.Obj.VertexData;
using ZenviNor.FileFormats.Obj.VertexData.Index;

internal sealed class ObjFormatReader : MaterialReaderBase
{
    internal ObjRoot ReadObj(StreamContainer container, bool headerOnly)
    {
        // The stream is rewound before the binary probe, which reads up to 100 bytes.
        container.SeekBegin();
        // The path stays empty in header-only mode or when no file name can be found; an empty
        // path makes material names resolve against the current directory.
        string filePath = string.Empty;
        if (!headerOnly)
        {
            FileStreamContainer fileStreamContainer = container as FileStreamContainer;
            if (fileStreamContainer != null)
            {
                filePath = fileStreamContainer.FilePath;
            }
            else
            {
                // When the container is not file-based, this looks one level into a SharedStream
                // for an underlying FileStream and takes its name.
                SharedStream sharedStream = container.Stream as SharedStream;
                if (sharedStream != null && sharedStream.GetInnerStream() is FileStream fileStream)
                {
                    filePath = fileStream.Name;
                }
            }
        }

        // Content that looks binary yields an empty ObjRoot rather than an error.
        if (ContainsBinaryData(container.Stream))
        {
            return new ObjRoot();
        }

        // A second rewind is needed because the probe advanced the stream.
        container.SeekBegin();
        return ReadObj(new StreamReader(container.Stream), filePath, headerOnly);
    }

    private static bool ContainsBinaryData(Stream stream)
    {
        // At most the first 100 bytes are checked; a shorter stream is checked in full. ReadByte
        // gives -1 at the end, and IsControlCharacter treats -1 as text.
        for (int i = 0; i < Math.Min(100L, stream.Length); i++)
        {
            if (IsControlCharacter(stream.ReadByte()))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Values 1 to 7 and 14 to 25 count as binary. Values 0 and 8 to 13, including tab, line feed
    /// and carriage return, count as text, as does every value from 26 up. For example, 5 is
    /// binary, 10 is text, 20 is binary and 0 is text.
    /// </summary>
    private static bool IsControlCharacter(int value)
    {
        if (value > 0 && value < 8)
        {
            return true;
        }

        if (value <= 13)
        {
            return false;
        }

        return value < 26;
    }

    private ObjRoot ReadObj(StreamReader reader, string filePath, bool headerOnly)
    {
        // The current shape gathers index and face data until FinishShape moves it into the root.
        ObjRoot objRoot = new ObjRoot();
        ObjShape objShape = new ObjShape();
        string shapeName = null;
        // This map is filled only by loaded material libraries, so without them every material
        // name maps to -1.
        Dictionary<string, int> materialIds = new Dictionary<string, int>();
        // -1 means no material, and a shape finished before any material change carries it.
        int materialId = -1;
        string rawLine;
        while ((rawLine = reader.ReadLine()) != null)
        {
            string line = rawLine.Trim();
            // When a line contains the continuation marker, the marker is removed and the next
            // line is appended untrimmed. Only one following line is joined, and a null at the end
            // of input adds nothing.
            if (line.Contains(ResourceStrings2.GetString(-923277056)))
            {
                string nextLine = reader.ReadLine();
                line = line.Replace(ResourceStrings2.GetString(-923277056), string.Empty) + nextLine;
            }

            // Empty lines and lines that start with the comment marker are skipped.
            if (string.IsNullOrEmpty(line) || line.StartsWith(ResourceStrings2.GetString(-923331296)))
            {
                continue;
            }

            // ParseToken takes the line by reference, and the branches below read the remaining
            // text from it.
            string keyword = ParseToken(ref line);
            if (string.IsNullOrEmpty(keyword))
            {
                continue;
            }

            if (keyword == ResourceStrings2.GetString(-923394507))
            {
                // A vertex is kept only if all three coordinates parse. ParseFloat sits before the
                // &&, so every later call still runs after a failure and keeps consuming the line.
                bool hasPosition = ParseFloat(ref line, out float x);
                hasPosition = ParseFloat(ref line, out float y) && hasPosition;
                hasPosition = ParseFloat(ref line, out float z) && hasPosition;
                // Three more numbers make a colored vertex; if any of them is missing, a plain
                // vertex is stored.
                bool hasColor = ParseFloat(ref line, out float red);
                hasColor = ParseFloat(ref line, out float green) && hasColor;
                hasColor = ParseFloat(ref line, out float blue) && hasColor;
                if (hasPosition)
                {
                    if (hasColor)
                    {
                        objRoot.Vertices.Add(new ObjVertexColor(x, y, z, red, green, blue));
                    }
                    else
                    {
                        objRoot.Vertices.Add(new ObjVertex(x, y, z));
                    }

                    // In header-only mode the first stored vertex ends parsing.
                    if (headerOnly)
                    {
                        return objRoot;
                    }
                }

                // A vertex line whose coordinates fail to parse adds nothing.
                continue;
            }

            if (keyword == ResourceStrings2.GetString(-923460049))
            {
                // Parse results are ignored here, so every normal line adds a vector even when
                // numbers are missing.
                ParseFloat(ref line, out float normalX);
                ParseFloat(ref line, out float normalY);
                ParseFloat(ref line, out float normalZ);
                objRoot.GetNormalVectors().Add(new Vector32(normalX, normalY, normalZ));
                continue;
            }

            if (keyword == ResourceStrings2.GetString(-923460042))
            {
                // As with normals, every texture line adds a coordinate pair whether or not both
                // numbers parsed.
                ParseFloat(ref line, out float textureU);
                ParseFloat(ref line, out float textureV);
                objRoot.GetTextureCoordinates().Add(new ElementWriterBase3(textureU, textureV));
                continue;
            }

            if (keyword == ResourceStrings2.GetString(-923305508))
            {
                TextureIndexStore textureIndexStore = new TextureIndexStore();
                // Splitting on single spaces keeps empty entries. Each part, empty or not, becomes
                // an index resolved against objRoot.
                string[] array = line.Split(new char[1] { ' ' });
                foreach (string part in array)
                {
                    textureIndexStore.GetTextureIndices().Add(new ObjVertexTextureIndex(part, objRoot));
                }

                objShape.GetTextureIndexLists().Add(textureIndexStore);
                continue;
            }

            if (keyword == ResourceStrings2.GetString(-923300901))
            {
                VertexIndexList vertexIndexList = new VertexIndexList();
                string[] array = line.Split(new char[1] { ' ' });
                foreach (string part in array)
                {
                    vertexIndexList.GetItems().Add(new ObjVertexIndex(part, objRoot));
                }

                objShape.GetVertexIndexLists().Add(vertexIndexList);
                continue;
            }

            if (keyword == ResourceStrings2.GetString(-923399063))
            {
                // Each space-separated part becomes one combined vertex, texture and normal index
                // of the face.
                ObjFace objFace = new ObjFace();
                string[] array = line.Split(new char[1] { ' ' });
                foreach (string part in array)
                {
                    objFace.VertexTextureNormals.Add(new ObjVertexTextureNormalIndex(part, objRoot));
                }

                objShape.Faces.Add(objFace);
                continue;
            }

            if (keyword == ResourceStrings2.GetString(-923460035))
            {
                // A material name not in the map gives -1.
                int newMaterialId = -1;
                if (materialIds.ContainsKey(line))
                {
                    newMaterialId = materialIds[line];
                }

                // A new shape starts only when the id actually changes, so repeating the current
                // material extends the same shape. Two unknown names in a row both map to -1 and
                // start nothing.
                if (newMaterialId != materialId)
                {
                    FinishShape(ref objRoot, ref objShape, materialId, shapeName);
                    materialId = newMaterialId;
                }

                continue;
            }

            if (keyword == ResourceStrings2.GetString(-923460096))
            {
                // Material libraries are read only in full mode.
                if (!headerOnly)
                {
                    MtlReader mtlReader = new MtlReader();
                    char[] separator = new char[1] { ' ' };
                    // Empty parts are dropped here, so several spaces between file names are
                    // accepted.
                    string[] array = line.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string fileName in array)
                    {
                        // Each name resolves relative to the OBJ file's folder, or against the
                        // current directory when no path is known.
                        string materialPath = ResolveMaterialPath((filePath.Length > 0) ? Path.GetDirectoryName(filePath) : string.Empty, fileName);
                        if (materialPath != null && File.Exists(materialPath))
                        {
                            // The reader fills both the name-to-id map and objRoot.Materials, so
                            // material lines after this one can find their ids.
                            mtlReader.ReadMaterials(new StreamReader(new FileStream(materialPath, FileMode.Open, FileAccess.Read)), materialIds, objRoot.Materials);
                        }
                    }
                }

                continue;
            }

            // This keyword is recognised and ignored.
            if (keyword == ResourceStrings2.GetString(-923460077))
            {
                continue;
            }

            // Matching the keyword, or remaining text equal to that string, closes the current
            // shape. The rest of the line then names the next shape.
            if (keyword == ResourceStrings2.GetString(-923336163) || line == ResourceStrings2.GetString(-923336163))
            {
                FinishShape(ref objRoot, ref objShape, materialId, shapeName);
                shapeName = line;
                continue;
            }

            // This keyword also closes the current shape and names the next one.
            if (keyword == ResourceStrings2.GetString(-923459616))
            {
                FinishShape(ref objRoot, ref objShape, materialId, shapeName);
                shapeName = line;
                continue;
            }

            // This keyword is recognised and ignored.
            if (keyword == ResourceStrings2.GetString(-923338919))
            {
                continue;
            }

            // An unrecognised keyword ends a header-only read; in full mode it is skipped.
            if (headerOnly)
            {
                return objRoot;
            }
        }

        // The last shape is closed here. FinishShape adds shapes even when they are empty, so a
        // known material on the first line leaves an empty shape at the front.
        FinishShape(ref objRoot, ref objShape, materialId, shapeName);
        return objRoot;
    }

    /// <summary>
    /// Returns the full path only when it lies inside the base directory, and null otherwise. With
    /// base /models/ and name ../x.mtl, the result /x.mtl lacks the prefix and gives null.
    /// </summary>
    private static string ResolveMaterialPath(string baseDirectory, string fileName)
    {
        string root = Path.GetFullPath(baseDirectory.Length > 0 ? baseDirectory : ".");
        // The trailing separator stops a sibling folder such as /models2 from passing the prefix
        // test for /models.
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
        {
            root += Path.DirectorySeparatorChar;
        }

        string fullPath = Path.GetFullPath(Path.Combine(root, fileName));
        // The prefix test ignores case.
        return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase) ? fullPath : null;
    }

    /// <summary>
    /// Stamps the name and material id onto the shape, adds it to the root, and through ref hands
    /// the caller a fresh empty shape.
    /// </summary>
    private static void FinishShape(ref ObjRoot root, ref ObjShape shape, int materialId, string name)
    {
        shape.Name = name;
        shape.MaterialId = materialId;
        root.AddShape(shape);
        shape = new ObjShape();
    }
}
