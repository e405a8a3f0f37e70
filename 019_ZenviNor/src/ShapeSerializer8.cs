/*
 * Converts a Brush5 to and from a byte format and rebuilds geometry from it. The format is an
 * 8-byte length-and-CRC header, then a marker-and-count header, then nodes stored in preorder.
 * Writing always emits one leaf node. Reading also accepts trees in which each combine node comes
 * before its two subtrees: ReadNodes fills in the child indices, and BuildBrush or BuildGeometry
 * evaluate the tree from index 0, merging child geometries through RegionGeometry.Combine. When
 * the marker does not match, reading yields a default object instead of failing.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal static partial class ShapeSerializer8 {
    /// <summary>
    /// Rounds the float rectangle into a fresh IntRect through ToRounded; BuildBrush uses it for
    /// both rectangle leaves and path bounds.
    /// </summary>
    public static IntRect ExtractPayload(FloatRect2 rect) {
        IntRect result = default(IntRect);
        rect.ToRounded(ref result);
        return result;
    }

    /// <summary>
    /// A null from ParseNodes means only that the marker was not recognised, so a default Brush5
    /// comes back; the length, CRC and count errors still throw.
    /// </summary>
    public static Brush5 DeserializeBrush(ByteBuffer buffer) {
        SerializedNode[] nodes = ParseNodes(buffer);
        if (nodes == null) {
            return new Brush5();
        }
        return BuildBrush(nodes, 0);
    }

    /// <summary>
    /// Works like DeserializeBrush but stops at geometry, so Empty and Infinite roots become path
    /// geometry rather than special brushes.
    /// </summary>
    public static PathGeometry2 DeserializeExpression(ByteBuffer buffer) {
        SerializedNode[] nodes = ParseNodes(buffer);
        if (nodes == null) {
            return new PathGeometry2();
        }
        return BuildGeometry(nodes, 0);
    }

    /// <summary>
    /// Output layout is body length and CRC (8 bytes), marker and count (8 bytes), then one node.
    /// The checksum must be taken over the finished body, which is why the body is buffered before
    /// the header is written.
    /// </summary>
    public static byte[] SerializeBrush(Brush5 brush) {
        if (brush == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923577138));
        }
        using (MemoryStream body = new MemoryStream()) {
            // Count 0 makes the reader allocate count + 1 = 1 slot, which is exactly room for the
            // single leaf written next.
            new NodeCountHeader(0).WriteMarker(body);
            SerializedNode node = new SerializedNode(brush);
            node.WriteNode(body);
            byte[] data = body.ToArray();
            // The CRC covers the marker, count and node bytes, and starts from 0, matching the
            // check in ParseNodes.
            ChecksumHeader header = new ChecksumHeader(data);
            using (MemoryStream output = new MemoryStream()) {
                header.WriteHeader(output);
                output.Write(data, 0, data.Length);
                return output.ToArray();
            }
        }
    }

    /// <summary>
    /// Rebuilds the child links of a preorder tree. A non-leaf takes the next index as its first
    /// child and waits on the stack. A leaf closes a subtree, so the waiting parent on top takes
    /// the next index as its second child. Reading stops at the leaf that finds the stack empty.
    /// Example: Union, Rect, Rect gives Union links 1 and 2, and index ends at 2.
    /// </summary>
    private static void ReadNodes(byte[] data, ref int offset, SerializedNode[] nodes, ref int index) {
        Stack<SerializedNode> awaitingSecond = new Stack<SerializedNode>();
        while (true) {
            // Stops more nodes from being read than the count header allowed room for.
            if (index < 0 || index >= nodes.Length) {
                throw new ArgumentException();
            }
            SerializedNode node = new SerializedNode(data, ref offset);
            nodes[index] = node;
            // A leaf with nobody waiting is the last node of the whole tree.
            if (node.HasPayload()) {
                if (awaitingSecond.Count == 0) {
                    break;
                }
                index = index + 1;
                awaitingSecond.Pop().GetLinks().SetSecond(index);
                continue;
            }
            index = index + 1;
            node.GetLinks().SetFirst(index);
            awaitingSecond.Push(node);
        }
    }

    /// <summary>
    /// The root kind picks the brush form. Empty and Infinite get dedicated brushes, and Rect
    /// becomes a rounded rectangle brush. Any other kind, including combine nodes, is evaluated to
    /// geometry, and its rounded bounds go in beside it.
    /// </summary>
    private static Brush5 BuildBrush(SerializedNode[] nodes, int index) {
        Brush5 brush = new Brush5();
        switch (nodes[index].GetKind()) {
        case NodeKind.Empty:
            brush = new Brush5();
            brush.MakeEmpty();
            break;
        case NodeKind.Infinite:
            StoreHandle handle = new StoreHandle();
            handle.Flush();
            brush = handle.GetNative();
            break;
        case NodeKind.Rect:
            brush = new Brush5(ExtractPayload(GeometryConverters2.ToIntRect(nodes[index].GetColor())));
            break;
        default:
            PathGeometry2 geometry = BuildGeometry(nodes, index);
            Brush5 bounds = new Brush5(ExtractPayload(geometry.GetBounds()));
            brush.SetPath(geometry, bounds);
            break;
        }
        return brush;
    }

    /// <summary>
    /// Builds each child with its own BuildGeometry call, so nodes shared through the links would
    /// be rebuilt once per call.
    /// </summary>
    private static PathGeometry2 CombineChildren(SerializedNode[] nodes, int index, PathGeometry2.ClassifyRule rule) {
        SerializedNode.ChildLinks links = nodes[index].GetLinks();
        return RegionGeometry.Combine(BuildGeometry(nodes, links.GetFirst()), BuildGeometry(nodes, links.GetSecond()), rule);
    }

    /// <summary>
    /// Evaluates the subtree under index bottom-up with an explicit stack rather than recursion, so
    /// deep trees do not consume call-stack depth. A combine node stays on the stack until both
    /// children are done, then merges them. Example: Union(1,2) pushes 1, builds it, pushes 2,
    /// builds it, then combines both into slot 0.
    /// </summary>
    private static PathGeometry2 BuildGeometry(SerializedNode[] nodes, int index) {
        PathGeometry2[] built = new PathGeometry2[nodes.Length];
        bool[] done = new bool[nodes.Length];
        Stack<int> pending = new Stack<int>();
        pending.Push(index);
        while (pending.Count > 0) {
            int current = pending.Peek();
            PathGeometry2.ClassifyRule rule;
            // Kinds without a combine rule are built as leaves.
            if (TryGetCombineRule(nodes[current].GetKind(), out rule)) {
                SerializedNode.ChildLinks links = nodes[current].GetLinks();
                if (!done[links.GetFirst()]) {
                    pending.Push(links.GetFirst());
                    continue;
                }
                if (!done[links.GetSecond()]) {
                    pending.Push(links.GetSecond());
                    continue;
                }
                pending.Pop();
                built[current] = RegionGeometry.Combine(built[links.GetFirst()], built[links.GetSecond()], rule);
                done[current] = true;
                continue;
            }
            pending.Pop();
            built[current] = BuildLeafGeometry(nodes[current]);
            done[current] = true;
        }
        return built[index];
    }

    /// <summary>
    /// Maps the five combine kinds to classify rules; note that Complement maps to
    /// ReverseDifference and Exclude to Difference. Every other kind reports false.
    /// </summary>
    private static bool TryGetCombineRule(NodeKind kind, out PathGeometry2.ClassifyRule rule) {
        switch (kind) {
        case NodeKind.Intersect:
            rule = PathGeometry2.ClassifyRule.Intersection;
            return true;
        case NodeKind.Complement:
            rule = PathGeometry2.ClassifyRule.ReverseDifference;
            return true;
        case NodeKind.Exclude:
            rule = PathGeometry2.ClassifyRule.Difference;
            return true;
        case NodeKind.Union:
            rule = PathGeometry2.ClassifyRule.Union;
            return true;
        case NodeKind.Xor:
            rule = PathGeometry2.ClassifyRule.Xor;
            return true;
        }
        rule = default(PathGeometry2.ClassifyRule);
        return false;
    }

    /// <summary>
    /// Infinite becomes the largest region bounds as a rectangle. Path replaces the new geometry
    /// with the node's own path. Kinds with no case, such as Empty, return an empty geometry.
    /// </summary>
    private static PathGeometry2 BuildLeafGeometry(SerializedNode node) {
        PathGeometry2 geometry = new PathGeometry2();
        switch (node.GetKind()) {
        case NodeKind.Infinite:
            geometry.AddRect(GeometryConverters2.ToIntRect((FloatRect)GeometryRegion.GetMaxBounds()));
            break;
        case NodeKind.Rect:
            geometry.AddRect(GeometryConverters2.ToIntRect(node.GetColor()));
            break;
        case NodeKind.Path:
            geometry = node.GetShape().GetPath();
            break;
        }
        return geometry;
    }

    /// <summary>
    /// Validates the buffer before any node is decoded. Short or length-mismatched data throws
    /// OutOfMemoryException, while a CRC mismatch or out-of-range count throws ArgumentException. A
    /// wrong marker returns null instead.
    /// </summary>
    private static SerializedNode[] ParseNodes(ByteBuffer buffer) {
        if (buffer == null || buffer.GetData() == null) {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923577133));
        }
        // 16 bytes is the minimum: 8 for length and CRC, plus 8 for marker and count.
        if (buffer.GetData().Length < ChecksumHeader.GetHeaderSize() + NodeCountHeader.GetCountSize()) {
            throw new OutOfMemoryException();
        }
        int offset = 0;
        ChecksumHeader header = new ChecksumHeader(buffer.GetData(), ref offset);
        uint length = header.GetDataLength();
        // The stored length must cover exactly the bytes after the checksum header. Comparing as
        // long keeps the full uint range from wrapping.
        if ((long)length != buffer.GetData().Length - ChecksumHeader.GetHeaderSize()) {
            throw new OutOfMemoryException();
        }
        if (ChecksumHeader.UpdateCrc(buffer.GetData(), offset, length, 0u) != header.GetDataCrc()) {
            throw new ArgumentException();
        }
        NodeCountHeader countHeader = new NodeCountHeader(buffer.GetData(), ref offset);
        if (!countHeader.HasValidMarker()) {
            return null;
        }
        // Every node is at least its 4-byte kind, so the count is capped by the remaining bytes
        // divided by 4. Example: 36 bytes leaves 20 after the headers, allowing at most 5.
        if (countHeader.GetNodeCount() < 0 || countHeader.GetNodeCount() > (buffer.GetData().Length - offset) / 4) {
            throw new ArgumentException();
        }
        // One slot more than the count is allocated; a count of 0 still holds a single leaf.
        SerializedNode[] nodes = new SerializedNode[countHeader.GetNodeCount() + 1];
        int index = 0;
        ReadNodes(buffer.GetData(), ref offset, nodes, ref index);
        return nodes;
    }

    /// <summary>
    /// Holds the body length and CRC that prefix every serialized brush. The length is written
    /// first, then the CRC, each as 4 bytes in BitConverter's platform byte order.
    /// </summary>
    private sealed class ChecksumHeader {
        private static readonly uint[] CrcTable;
        private readonly uint dataLength;
        private readonly uint dataCrc;

        public ChecksumHeader(byte[] data) {
            dataLength = (uint)data.Length;
            dataCrc = UpdateCrc(data, 0, GetDataLength(), 0u);
        }

        public ChecksumHeader(byte[] data, ref int offset) {
            dataLength = BitConverter.ToUInt32(data, offset);
            offset = offset + 4;
            dataCrc = BitConverter.ToUInt32(data, offset);
            offset = offset + 4;
        }

        public uint GetDataLength() {
            return dataLength;
        }

        public uint GetDataCrc() {
            return dataCrc;
        }

        /// <summary>
        /// Table-driven CRC over count bytes from offset. Each byte indexes the table with the low
        /// 8 bits of crc XOR the byte, and the entry is XORed with crc shifted right 8. No final
        /// inversion is applied, so callers compare raw results.
        /// </summary>
        public static uint UpdateCrc(byte[] data, int offset, uint count, uint crc) {
            while (count-- != 0u) {
                crc = CrcTable[((int)crc ^ data[offset++]) & 255] ^ crc >> 8;
            }
            return crc;
        }

        public static int GetHeaderSize() {
            return 8;
        }

        public void WriteHeader(Stream stream) {
            byte[] lengthBytes = BitConverter.GetBytes(GetDataLength());
            stream.Write(lengthBytes, 0, lengthBytes.Length);
            byte[] crcBytes = BitConverter.GetBytes(GetDataCrc());
            stream.Write(crcBytes, 0, crcBytes.Length);
        }
    }

    /// <summary>
    /// Adds a 4-byte node count after the marker. The count constructor takes the current marker
    /// from MagicHeader's parameterless constructor.
    /// </summary>
    private sealed class NodeCountHeader : MagicHeader {
        private readonly int nodeCount;

        public NodeCountHeader(int count) {
            nodeCount = count;
        }

        public NodeCountHeader(byte[] data, ref int offset) : base(data, ref offset) {
            nodeCount = BitConverter.ToInt32(data, offset);
            offset = offset + 4;
        }

        public int GetNodeCount() {
            return nodeCount;
        }

        /// <summary>
        /// 8 bytes, covering the inherited 4-byte marker plus the 4-byte count.
        /// </summary>
        public static int GetCountSize() {
            return 8;
        }

        /// <summary>
        /// Writes the current marker and then the count, and returns the bytes written (8).
        /// </summary>
        public override int WriteMarker(Stream stream) {
            int written = base.WriteMarker(stream);
            byte[] bytes = BitConverter.GetBytes(GetNodeCount());
            stream.Write(bytes, 0, bytes.Length);
            return written + bytes.Length;
        }
    }

    /// <summary>
    /// 4-byte marker shared by the count and mesh headers. Writing always emits CurrentMarker,
    /// while reading keeps whatever value was found so it can be checked.
    /// </summary>
    private class MagicHeader {
        private const int CurrentMarker = -608169982;
        private readonly int marker;

        public MagicHeader() {
            marker = CurrentMarker;
        }

        public MagicHeader(byte[] data, ref int offset) {
            marker = BitConverter.ToInt32(data, offset);
            offset = offset + 4;
        }

        public int GetMarker() {
            return marker;
        }

        /// <summary>
        /// Only the top 20 bits are compared; masking with -4096 clears the low 12. Example:
        /// CurrentMarker -608169982 masks to -608169984, so it passes, and so does any value
        /// differing only in those low bits.
        /// </summary>
        public static bool IsValidMarker(int value) {
            return (value & -4096) == -608169984;
        }

        public bool HasValidMarker() {
            return IsValidMarker(GetMarker());
        }

        public virtual int WriteMarker(Stream stream) {
            byte[] bytes = BitConverter.GetBytes(CurrentMarker);
            stream.Write(bytes, 0, bytes.Length);
            return bytes.Length;
        }
    }

    /// <summary>
    /// One tree node. Leaves carry a kind plus a rectangle or path. Combine nodes carry ChildLinks
    /// indices into the node array instead.
    /// </summary>
    private sealed class SerializedNode {
        private NodeKind kind;
        private FloatRect color;
        private PathBuilder5 shape;
        private ChildLinks links;

        /// <summary>
        /// Checks run in a fixed order: empty, then StoreHandle-valid (Infinite), then rectangular,
        /// then path. A brush that matches none of them and yields no path throws.
        /// </summary>
        public SerializedNode(Brush5 brush) {
            if (brush.IsEmpty()) {
                SetKind(NodeKind.Empty);
                return;
            }
            if (StoreHandle.IsValid(brush)) {
                SetKind(NodeKind.Infinite);
                return;
            }
            if (brush.IsRectangular()) {
                SetKind(NodeKind.Rect);
                SetColor(GeometryConverters2.ToFloatRect(brush.GetBounds()));
                return;
            }
            SetKind(NodeKind.Path);
            PathGeometry2 geometry = new PathGeometry2();
            if (brush.TryGetPath(ref geometry)) {
                SetShape(new PathBuilder5(geometry));
                return;
            }
            throw new ArgumentException(ResourceStrings2.GetString(-923577585));
        }

        /// <summary>
        /// Reads a 4-byte kind and then its payload. Rect takes 16 bytes of floats. Path takes a
        /// 4-byte size and then that many bytes. Other leaf kinds have no payload. Non-leaves get
        /// links set to -1 until ReadNodes assigns them.
        /// </summary>
        public SerializedNode(byte[] data, ref int offset) {
            SetKind((NodeKind)BitConverter.ToInt32(data, offset));
            offset = offset + 4;
            if (HasPayload()) {
                switch (GetKind()) {
                case NodeKind.Rect:
                    float left = BitConverter.ToSingle(data, offset);
                    offset = offset + 4;
                    float top = BitConverter.ToSingle(data, offset);
                    offset = offset + 4;
                    float width = BitConverter.ToSingle(data, offset);
                    offset = offset + 4;
                    float height = BitConverter.ToSingle(data, offset);
                    offset = offset + 4;
                    SetColor(new FloatRect(left, top, width, height));
                    return;
                case NodeKind.Path:
                    int size = BitConverter.ToInt32(data, offset);
                    offset = offset + 4;
                    // ReadShape receives a copy of the offset, so the stored size alone decides
                    // where the next node starts.
                    PathBuilder5 path = ReadShape(data, offset);
                    offset = offset + size;
                    if (path == null) {
                        throw new ArgumentException();
                    }
                    SetShape(path);
                    return;
                default:
                    return;
                }
            }
            ChildLinks children = new ChildLinks();
            children.SetFirst(-1);
            children.SetSecond(-1);
            SetLinks(children);
        }

        public NodeKind GetKind() {
            return kind;
        }

        public void SetKind(NodeKind value) {
            kind = value;
        }

        public FloatRect GetColor() {
            return color;
        }

        public void SetColor(FloatRect value) {
            color = value;
        }

        public PathBuilder5 GetShape() {
            return shape;
        }

        public void SetShape(PathBuilder5 value) {
            shape = value;
        }

        public ChildLinks GetLinks() {
            return links;
        }

        public void SetLinks(ChildLinks value) {
            links = value;
        }

        /// <summary>
        /// A kind counts as a leaf when it contains every bit of NodeKind.Rect.
        /// </summary>
        public bool HasPayload() {
            return (GetKind() & NodeKind.Rect) == NodeKind.Rect;
        }

        /// <summary>
        /// Only leaf nodes can be written. The return value counts the kind, rectangle, mesh
        /// header, point and raw bytes, but not the 4-byte path size field.
        /// </summary>
        public int WriteNode(Stream stream) {
            if (!HasPayload()) {
                throw new NotSupportedException(ResourceStrings2.GetString(-923577120));
            }
            byte[] kindBytes = BitConverter.GetBytes((int)GetKind());
            stream.Write(kindBytes, 0, kindBytes.Length);
            int written = kindBytes.Length;
            switch (GetKind()) {
            case NodeKind.Rect:
                byte[] leftBytes = BitConverter.GetBytes((float)GetColor().GetLeft());
                stream.Write(leftBytes, 0, leftBytes.Length);
                written += leftBytes.Length;
                byte[] topBytes = BitConverter.GetBytes((float)GetColor().GetTop());
                stream.Write(topBytes, 0, topBytes.Length);
                written += topBytes.Length;
                byte[] widthBytes = BitConverter.GetBytes((float)GetColor().GetWidth());
                stream.Write(widthBytes, 0, widthBytes.Length);
                written += widthBytes.Length;
                byte[] heightBytes = BitConverter.GetBytes((float)GetColor().GetHeight());
                stream.Write(heightBytes, 0, heightBytes.Length);
                written += heightBytes.Length;
                break;
            case NodeKind.Path:
                RecordBuffer record = GetShape().ToPathData();
                // Flag 8192 marks a Winding fill; it stays clear for Alternate. The 16384
                // short-coordinate flag is never set here, so written points are always floats.
                int flags = GetShape().GetFillMode() == PolygonFillMode.Alternate ? 0 : 8192;
                // The size covers the 12-byte mesh header, 8 bytes per point and the raw bytes,
                // but not the size field itself. Example: 3 points and 3 raw bytes give 12 + 24 +
                // 3 = 39.
                byte[] sizeBytes = BitConverter.GetBytes(MeshHeader.GetMeshHeaderSize() + 8 * record.GetEntries().Length + record.GetRawBytes().Length);
                stream.Write(sizeBytes, 0, sizeBytes.Length);
                MeshHeader header = new MeshHeader((uint)record.GetEntries().Length, flags);
                written += header.WriteMarker(stream);
                for (int i = 0; i < record.GetEntries().Length; i++) {
                    byte[] xBytes = BitConverter.GetBytes((float)record.GetEntries()[i].GetX());
                    stream.Write(xBytes, 0, xBytes.Length);
                    written += xBytes.Length;
                    byte[] yBytes = BitConverter.GetBytes((float)record.GetEntries()[i].GetY());
                    stream.Write(yBytes, 0, yBytes.Length);
                    written += yBytes.Length;
                }
                stream.Write(record.GetRawBytes(), 0, record.GetRawBytes().Length);
                written += record.GetRawBytes().Length;
                break;
            }
            return written;
        }

        /// <summary>
        /// Reads a mesh header, then all coordinates, then one type byte per vertex. Flag 16384
        /// selects 16-bit integer coordinates; otherwise 32-bit floats are read. A zero count
        /// yields an empty builder that keeps only the fill mode.
        /// </summary>
        private static PathBuilder5 ReadShape(byte[] data, int offset) {
            MeshHeader header = new MeshHeader(data, ref offset);
            PolygonFillMode fillMode = (header.GetFlags() & 8192) == 0 ? PolygonFillMode.Alternate : PolygonFillMode.Winding;
            PathBuilder5 result;
            if (header.GetVertexCount() > 0u) {
                // Each vertex needs at least 5 bytes (two shorts and a type), so the count is
                // capped by the remaining bytes over 5. Example: 50 remaining bytes allow 10
                // vertices.
                if (header.GetVertexCount() > (uint)((data.Length - offset) / 5)) {
                    throw new ArgumentException();
                }
                if ((header.GetFlags() & 16384) != 0) {
                    IntPoint[] points = new IntPoint[(int)header.GetVertexCount()];
                    byte[] types = new byte[(int)header.GetVertexCount()];
                    for (int i = 0; i < points.Length; i++) {
                        short x = BitConverter.ToInt16(data, offset);
                        offset += 2;
                        short y = BitConverter.ToInt16(data, offset);
                        offset += 2;
                        points[i] = new IntPoint(x, y);
                    }
                    for (int i = 0; i < types.Length; i++) {
                        types[i] = data[offset++];
                    }
                    result = new PathBuilder5(points, types, fillMode);
                } else {
                    Offset2D[] points = new Offset2D[(int)header.GetVertexCount()];
                    byte[] types = new byte[(int)header.GetVertexCount()];
                    for (int i = 0; i < points.Length; i++) {
                        float x = BitConverter.ToSingle(data, offset);
                        offset += 4;
                        float y = BitConverter.ToSingle(data, offset);
                        offset += 4;
                        points[i] = new Offset2D(x, y);
                    }
                    for (int i = 0; i < types.Length; i++) {
                        types[i] = data[offset++];
                    }
                    result = new PathBuilder5(points, types, fillMode);
                }
            } else {
                result = new PathBuilder5(fillMode);
            }
            return result;
        }

        /// <summary>
        /// Indices into the node array for a combine node's two operands; both are -1 until
        /// ReadNodes fills them.
        /// </summary>
        public sealed class ChildLinks {
            private int first;
            private int second;

            public int GetFirst() {
                return first;
            }

            public void SetFirst(int value) {
                first = value;
            }

            public int GetSecond() {
                return second;
            }

            public void SetSecond(int value) {
                second = value;
            }
        }
    }

    /// <summary>
    /// Mesh header of a path payload: marker, vertex count and flags.
    /// </summary>
    private sealed class MeshHeader : MagicHeader {
        private readonly uint vertexCount;
        private readonly int flags;

        public MeshHeader(uint count, int flagValue) {
            vertexCount = count;
            flags = flagValue;
        }

        public MeshHeader(byte[] data, ref int offset) : base(data, ref offset) {
            vertexCount = BitConverter.ToUInt32(data, offset);
            offset = offset + 4;
            flags = BitConverter.ToInt32(data, offset);
            offset = offset + 4;
        }

        public uint GetVertexCount() {
            return vertexCount;
        }

        public int GetFlags() {
            return flags;
        }

        /// <summary>
        /// 4 bytes each for marker, vertex count and flags.
        /// </summary>
        public static int GetMeshHeaderSize() {
            return 12;
        }

        public override int WriteMarker(Stream stream) {
            int written = base.WriteMarker(stream);
            byte[] countBytes = BitConverter.GetBytes(GetVertexCount());
            stream.Write(countBytes, 0, countBytes.Length);
            written += countBytes.Length;
            byte[] flagBytes = BitConverter.GetBytes(GetFlags());
            stream.Write(flagBytes, 0, flagBytes.Length);
            return written + flagBytes.Length;
        }
    }
}
