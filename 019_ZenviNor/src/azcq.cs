    /// <summary>
    /// Reads and writes binary records and converts small values for a document and CAD file
    /// library. A page-settings frame is parsed from a stream, field by field, into a PrintSettings
    /// object. Several DWG-style entity codecs read and write flagged fields, handle references and
    /// mesh counts. There are also text converters for small enums, a registry that caches one
    /// DirtyRegionTracker per bounded object, a bit-packed header struct, a 2D point and a 3D
    /// origin point, and factories that return a new IFC or CAD entity on each call.
    /// </summary>
    internal sealed class BinaryEntityReader : FrameReader
    {
        internal override bool TryReadFrame(ref FileCacheKey key, System.IO.Stream stream)
        {
            // Offset 8 bytes before the current stream position; it is handed to DibImageBlock as
            // the block start.
            long start = stream.Position - 8L;
            System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
            PrintSettings settings = new PrintSettings(key);
            // Each read advances the stream, so the order of these setters must match the stored
            // layout exactly. A truncated stream makes BinaryReader throw EndOfStreamException,
            // which propagates out of this method.
            settings.SetLayout((GridBox)new QuadIntReader().ReadEntity(reader));
            settings.SetLeftMargin(reader.ReadInt32());
            settings.SetRightMargin(reader.ReadInt32());
            settings.SetTopMargin(reader.ReadInt32());
            settings.SetBottomMargin(reader.ReadInt32());
            settings.SetHeader((PackedColor5)new RecordReader4().ReadEntity(reader));
            settings.SetColumns(reader.ReadInt32());
            settings.SetRows(reader.ReadInt32());
            settings.SetFooter((AffineMatrix2)new Vector4Reader().ReadEntry(reader));
            settings.SetBackground((PackedColor5)new RecordReader4().ReadEntity(reader));
            // The orientation is read as a raw uint and cast to the enum, so values outside the
            // defined members are kept as they are.
            settings.SetOrientation((DibColorUsage)reader.ReadUInt32());
            settings.SetDpiX(reader.ReadUInt32());
            settings.SetDpiY(reader.ReadUInt32());
            settings.SetPageWidth(reader.ReadUInt32());
            settings.SetPageHeight(reader.ReadUInt32());
            settings.SetCopies(reader.ReadInt32());
            settings.SetZoom(reader.ReadInt32());
            // Built only after the revision, DPI, page size and orientation are set, because it
            // takes them as arguments; the orientation is narrowed to ushort before the cast to
            // ParameterMode, which keeps only its low 16 bits.
            DibImageBlock block = new DibImageBlock(start, settings.GetRevision(), settings.GetDpiX(), settings.GetDpiY(), settings.GetPageWidth(), settings.GetPageHeight(), (ParameterMode)(ushort)settings.GetOrientation());
            // The variable-length payload comes last and is read by the block, using the
            // parameters passed in above.
            settings.SetStyle(block.ReadPayload(reader));
            // Replaces the caller's key through the ref parameter. The method returns true on
            // every path that does not throw.
            key = settings;
            return true;
        }
    }

internal sealed class PlaceholderWriter : ForwardingHandler
    {
    }

internal sealed class NoOpSerializer : ValueSerializer3
    {
        /// <summary>
        /// Writes nothing, so the stream is left unchanged.
        /// </summary>
        internal override void Write2(PacketHeader3 header, System.IO.Stream stream)
        {
        }
    }

internal sealed class Point2DValue : NumericFormatBase
    {
        /// <summary>
        /// Both coordinates start at this very negative value; Accept treats a point still at this
        /// value as unset.
        /// </summary>
        private float x = -1.0737418E+09F;
        private float y = -1.0737418E+09F;

        public Point2DValue()
        {
        }

        public override string GetName()
        {
            return ResourceStrings2.GetString(-922801242);
        }

        public float GetX()
        {
            return x;
        }

        public void SetX(float value)
        {
            x = value;
        }

        public float GetY()
        {
            return y;
        }

        public void SetY(float value)
        {
            y = value;
        }

        /// <summary>
        /// Parses the text from index 2 onward, splitting it with the tokenizer into an x token and
        /// then a y token. Text of length 2 or less leaves both fields unchanged. A token that
        /// cannot be parsed makes float.Parse throw, and the method returns 0 on every path that
        /// does not throw.
        /// </summary>
        public override int IndexOf(string text)
        {
            if (text.Length > 2)
            {
                StringTokenizer tokenizer = new StringTokenizer(text.Substring(2), ResourceStrings2.GetString(-922801540));
                x = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
                y = float.Parse(tokenizer.NextToken(), NumericFormatBase.DefaultFormat);
            }
            return 0;
        }

        public override void Accept(IDocumentState state)
        {
            // Strictly greater than the initial value, so the body point is set only once both
            // coordinates have been assigned a real value.
            if (x > -1.0737418E+09F && y > -1.0737418E+09F)
            {
                state.GetBody().SetPoint(x, y, true, false);
            }
        }

        public override string ToString()
        {
            // Output is the name string followed by "x,y;", with each coordinate formatted by
            // FormatSingle.
            System.Text.StringBuilder builder = new System.Text.StringBuilder(ResourceStrings2.GetString(-922801242));
            builder.Append(FormatSingle(x, null));
            builder.Append(',');
            builder.Append(FormatSingle(y, null));
            builder.Append(';');
            return builder.ToString();
        }
    }

internal sealed class OriginPoint3D : RgbColorSource
    {
        private float x;
        private float y;
        private float z;

        public OriginPoint3D(float x, float y, float z, Color2 color) : base(color)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public override bool IsClosed()
        {
            return false;
        }

        public float GetX()
        {
            return x;
        }

        public float GetY()
        {
            return y;
        }

        public float GetZ()
        {
            return z;
        }

        /// <summary>
        /// Writes into result the unit vector pointing from the given point to this point. For
        /// example, this point at (3,4,0) seen from (0,0,0) has length 5 and gives (0.6,0.8,0). A
        /// zero-length difference skips the division and yields (0,0,0). result needs at least
        /// three elements.
        /// </summary>
        public void GetDirectionTo(float fromX, float fromY, float fromZ, float[] result)
        {
            float dx = x - fromX;
            float dy = y - fromY;
            float dz = z - fromZ;
            float scale;
            float length = (float)System.Math.Sqrt((double)(dx * dx + dy * dy + dz * dz));
            if (length > 0f)
            {
                scale = 1f / length;
                dx *= scale;
                dy *= scale;
                dz *= scale;
            }
            result[0] = dx;
            result[1] = dy;
            result[2] = dz;
        }
    }

internal sealed class KindTextConverter : EnumConverterBase<TextKind>
    {
        public override string Encode(TextKind kind)
        {
            // Any value other than the three listed members throws, so a new enum member needs its
            // own case here.
            switch (kind)
            {
            case TextKind.Primary:
                return ResourceStrings2.GetString(-923524185);
            case TextKind.Secondary:
                return ResourceStrings2.GetString(-923519384);
            case TextKind.Tertiary:
                return ResourceStrings2.GetString(-923519367);
            default:
                throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
            }
        }

        /// <summary>
        /// Never returns false; an unrecognised string throws ArgumentException. The input is
        /// lowercased with the current culture and then compared with == against each stored
        /// string, so it matches only a stored string that equals the lowercased input exactly.
        /// Null text throws before any comparison.
        /// </summary>
        public override bool TryParse(string text, out TextKind kind)
        {
            string lower = text.ToLower();
            if (lower == ResourceStrings2.GetString(-923524185))
            {
                kind = TextKind.Primary;
                return true;
            }
            if (lower == ResourceStrings2.GetString(-923519384))
            {
                kind = TextKind.Secondary;
                return true;
            }
            if (lower == ResourceStrings2.GetString(-923519367))
            {
                kind = TextKind.Tertiary;
                return true;
            }
            throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

internal sealed class ToggleTextConverter : EnumConverterBase<ToggleState>
    {
        public override string Encode(ToggleState state)
        {
            if (state == ToggleState.Off)
            {
                return ResourceStrings2.GetString(-923391462);
            }
            if (state == ToggleState.On)
            {
                return ResourceStrings2.GetString(-923518726);
            }
            throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }

        /// <summary>
        /// Same scheme as the converter above: the input is lowercased, compared with each stored
        /// string, and an unknown value throws rather than returning false.
        /// </summary>
        public override bool TryParse(string text, out ToggleState state)
        {
            string lower = text.ToLower();
            if (lower == ResourceStrings2.GetString(-923518726))
            {
                state = ToggleState.On;
                return true;
            }
            if (lower == ResourceStrings2.GetString(-923391462))
            {
                state = ToggleState.Off;
                return true;
            }
            throw new System.ArgumentException(ResourceStrings2.GetString(-923334613));
        }
    }

internal static class WrapperRegistry
    {
        /// <summary>
        /// Holds one tracker per target, keyed by the target's own equality, until ReleaseWrapper
        /// removes it.
        /// </summary>
        private static readonly System.Collections.Generic.Dictionary<ZenviNor.IObjectWithBounds, DirtyRegionTracker> wrappers = new System.Collections.Generic.Dictionary<ZenviNor.IObjectWithBounds, DirtyRegionTracker>();

        /// <summary>
        /// Returns null in two cases: when the caller is in another assembly, and when the target
        /// is a MemoryRasterImage2. Otherwise, repeated calls with an equal target return the same
        /// cached tracker, and the first call creates and stores it.
        /// </summary>
        public static DirtyRegionTracker GetWrapper(ZenviNor.IObjectWithBounds target)
        {
            DirtyRegionTracker tracker = null;
            if (System.Reflection.Assembly.GetCallingAssembly().Equals(System.Reflection.Assembly.GetExecutingAssembly()))
            {
                if (!(target is MemoryRasterImage2))
                {
                    if (wrappers.ContainsKey(target))
                    {
                        tracker = wrappers[target];
                    }
                    else
                    {
                        tracker = new DirtyRegionTracker(target);
                        wrappers[target] = tracker;
                    }
                }
            }
            return tracker;
        }

        /// <summary>
        /// After removal, the next GetWrapper call for the same target builds a fresh tracker, so
        /// any regions recorded in the old one are no longer reachable through the registry.
        /// </summary>
        public static void ReleaseWrapper(ZenviNor.IObjectWithBounds target)
        {
            if (wrappers.ContainsKey(target))
            {
                wrappers.Remove(target);
            }
        }
    }

internal sealed class MechanicalFastenerType2X3Factory : IEntityProvider2
    {
        /// <summary>
        /// Each call returns a new, separate entity; the factories below follow the same pattern
        /// for their own types.
        /// </summary>
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMechanicalFastenerType2X3();
        }
    }

internal sealed class DistributionChamberElement2X3Factory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDistributionChamberElement2X3();
        }
    }

internal sealed class ProductDefinitionShape2X3Factory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcProductDefinitionShape2X3();
        }
    }

internal sealed class TubeBundle4Factory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTubeBundle4();
        }
    }

internal sealed class AdvancedBrepWithVoids4Factory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAdvancedBrepWithVoids4();
        }
    }

internal sealed class TaskType4Factory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTaskType4();
        }
    }

internal sealed class Path4Factory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPath4();
        }
    }

internal sealed class TextureVertexList4X3Factory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTextureVertexList4X3();
        }
    }

internal sealed class TranslationalStiffnessSelect4X3Factory : IIfcTypeProvider
    {
        /// <summary>
        /// Unlike the entity factories, this one returns an IFC type rather than an entity.
        /// </summary>
        public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcTranslationalStiffnessSelect4X3();
        }
    }

internal sealed class ChillerType4X3Factory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcChillerType4X3();
        }
    }

internal sealed class ExtrudedAreaSolid4X3Factory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcExtrudedAreaSolid4X3();
        }
    }

internal sealed class StructuralSurfaceMemberVarying4X3Factory : IEntityProvider2
    {
        public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
        {
            return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStructuralSurfaceMemberVarying4X3();
        }
    }

internal struct PackedHeader5
    {
        /// <summary>
        /// Bit layout: bits 0 to 15 form the low word, 16 to 19 a 4-bit field, 20, 21 and 22 single
        /// flags, 23 to 24 a 2-bit field and 27 to 31 a 5-bit field. Bits 25 and 26 have no
        /// accessor, and every setter keeps them unchanged.
        /// </summary>
        private uint bits;
        public uint handle;
        public double extraValue;

        public uint GetLowWord()
        {
            return bits & 65535u;
        }

        public void SetLowWord(uint value)
        {
            bits = bits & 4294901760u | value & 65535u;
        }

        public uint GetBits16To19()
        {
            return (bits & 983040u) >> 16;
        }

        public void SetBits16To19(uint value)
        {
            // The value is shifted and then masked, so any excess bits are dropped rather than
            // spilling into nearby fields. For example, 19 (0x13) shifted by 16 gives 0x130000,
            // which the mask cuts to 0x30000, so the getter returns 3.
            bits = bits & 4293984255u | value << 16 & 983040u;
        }

        public uint GetFlagBit20()
        {
            return (bits & 1048576u) >> 20;
        }

        public void SetFlagBit20(uint value)
        {
            bits = bits & 4293918719u | value << 20 & 1048576u;
        }

        public uint GetFlagBit21()
        {
            return (bits & 2097152u) >> 21;
        }

        public void SetFlagBit21(uint value)
        {
            bits = bits & 4292870143u | value << 21 & 2097152u;
        }

        public uint GetFlagBit22()
        {
            return (bits & 4194304u) >> 22;
        }

        public void SetFlagBit22(uint value)
        {
            bits = bits & 4290772991u | value << 22 & 4194304u;
        }

        public uint GetBits23To24()
        {
            return (bits & 25165824u) >> 23;
        }

        public void SetBits23To24(uint value)
        {
            bits = bits & 4269801471u | value << 23 & 25165824u;
        }

        public uint GetBits27Up()
        {
            return (bits & 4160749568u) >> 27;
        }

        public void SetBits27Up(uint value)
        {
            // The clearing mask 0x07FFFFFF clears only bits 27 to 31, so bits 25 and 26 survive
            // this setter too.
            bits = bits & 134217727u | value << 27 & 4160749568u;
        }

        /// <summary>
        /// Reads 16 bytes in this order: the packed uint, the handle uint, then the double. Because
        /// this is a struct, it fills the variable it is called on and returns a copy of the
        /// result.
        /// </summary>
        public PackedHeader5 Read(System.IO.BinaryReader reader)
        {
            bits = reader.ReadUInt32();
            handle = reader.ReadUInt32();
            extraValue = reader.ReadDouble();
            return this;
        }
    }

internal sealed class DimensionTypeNameProvider : ResolverBase
    {
        internal override string GetAttributeName()
        {
            return ResourceStrings2.GetString(-923395227);
        }
    }

internal abstract class ChildElementNode
    {
        private System.Collections.Generic.List<ChildElementNode> children;

        internal abstract void Apply(ObjectVisitor visitor);

        /// <summary>
        /// The children list is created before the loop runs, so GetChildren is never null after
        /// construction, even when no child element has a handler.
        /// </summary>
        protected ChildElementNode(System.Xml.XmlElement element)
        {
            SetChildren(new System.Collections.Generic.List<ChildElementNode>());
            // Child nodes that are not elements are skipped in this loop. Elements whose
            // local name has no handler are skipped.
            foreach (System.Xml.XmlElement child in System.Linq.Enumerable.OfType<System.Xml.XmlElement>(element.ChildNodes))
            {
                XmlElementHandler2 handler;
                if (!XmlElementHandler2.TryGetHandler(child.LocalName, out handler))
                {
                    continue;
                }
                // One handler may produce several nodes, or none; they are appended in document
                // order.
                foreach (ChildElementNode node in handler.CreateNodes(child))
                {
                    GetChildren().Add(node);
                }
            }
        }

        internal System.Collections.Generic.List<ChildElementNode> GetChildren()
        {
            return children;
        }

        private void SetChildren(System.Collections.Generic.List<ChildElementNode> value)
        {
            children = value;
        }
    }

internal sealed class CodeLookup : IndexedItem5
    {
        /// <summary>
        /// Tags are compared with ==, so matching is ordinal and case-sensitive. A tag matching
        /// none of the three strings, including a null tag, gives 0.
        /// </summary>
        public override int GetCode()
        {
            string tag = GetTag();
            if (tag == ResourceStrings2.GetString(-923368750))
            {
                return 1;
            }
            if (tag == ResourceStrings2.GetString(-923368799))
            {
                return 2;
            }
            if (tag == ResourceStrings2.GetString(-923368769))
            {
                return 3;
            }
            return 0;
        }
    }

internal sealed class CadDimensionOrdinateFactory : ICadEntityProvider
    {
        public ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase GetCadEntity()
        {
            return new ZenviNor.FileFormats.Cad.CadObjects.CadDimensionOrdinate();
        }
    }

internal sealed class PolyFaceMeshWriter : EntityHandlerBase
    {
        private readonly ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyFaceMesh mesh;

        public PolyFaceMeshWriter(BitWriter5 writer, ZenviNor.FileFormats.Cad.CadObjects.Polylines.CadPolyFaceMesh mesh, DimensionData data) : base(writer, mesh, ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType.POLYLINE_PFACE, data)
        {
            this.mesh = mesh;
        }

        /// <summary>
        /// Writes the M vertex count and then the N vertex count as small ints, and reports that
        /// extra data was written; a reader must take them in that same order.
        /// </summary>
        protected override bool HasExtraData()
        {
            WriteSmallInt(mesh.MeshMVertexCount);
            WriteSmallInt(mesh.MeshNVertexCount);
            return true;
        }

        public override void CollectReferences(ItemCollection12 items)
        {
            base.CollectReferences(items);
            foreach (ZenviNor.FileFormats.Cad.CadObjects.CadEntityBase child in mesh.ChildObjects)
            {
                // ObjectHandle holds a hexadecimal string; for example "1A" parses to 26.
                int handle = System.Convert.ToInt32(child.ObjectHandle, 16);
                HandleEntry entry = new HandleEntry();
                // Each child is added with code 3, after the references the base method has
                // already collected.
                entry.SetCode(3);
                entry.SetIndex(CountSignificantBytes(handle));
                entry.SetHandle(handle);
                handleEntries.Add(entry);
            }
        }

        protected override void OnInitialize()
        {
            // The update step runs before the base initialization, so the base sees the state it
            // produces.
            OnUpdate();
            base.OnInitialize();
        }
    }

internal sealed class VisibilityChecker : StringTableReader
    {
        protected override void CheckVisibility()
        {
            // The bit's value is discarded; it is read only to move the stream past it.
            ReadBit();
        }
    }

internal class AttributeTextCodec : AttribEntityHandler
    {
        protected override void OnReadBody()
        {
            // Each set bit in this byte means the matching field was left out of the data. When
            // that happens the entity keeps whatever value it already had, because these reads do
            // not assign it.
            byte flags = ReadByteValue();
            if ((flags & 1) == 0)
            {
                // When present, this leading double is read and then discarded.
                ReadDouble();
            }
            GetAttribEntity().TextStartPoint.X = ReadDouble();
            GetAttribEntity().TextStartPoint.Y = ReadDouble();
            if ((flags & 2) == 0)
            {
                // Each alignment coordinate is read through ReadThickness, with the matching text
                // start coordinate passed as its argument.
                GetAttribEntity().AttribAlignmentPoint.X = ReadThickness(GetAttribEntity().TextStartPoint.X);
                GetAttribEntity().AttribAlignmentPoint.Y = ReadThickness(GetAttribEntity().TextStartPoint.Y);
            }
            ReadBitExtrusion(GetAttribEntity().ExtrusionDirection);
            GetAttribEntity().Thickness = ReadBitThickness();
            if ((flags & 4) == 0)
            {
                // Angles are stored in radians and kept on the entity in degrees; the write path
                // converts them back.
                GetAttribEntity().ObliqueAngle = AngleConverter.RadiansToDegrees(ReadDouble());
            }
            if ((flags & 8) == 0)
            {
                GetAttribEntity().TextRotation = AngleConverter.RadiansToDegrees(ReadDouble());
            }
            GetAttribEntity().TextHeight = ReadDouble();
            if ((flags & 16) == 0)
            {
                GetAttribEntity().RelativeScale = ReadDouble();
            }
            GetAttribEntity().DefaultText = ReadText();
            if ((flags & 32) == 0)
            {
                GetAttribEntity().TextFlags = ReadShort();
            }
            if ((flags & 64) == 0)
            {
                GetAttribEntity().TextJustH = ReadShort();
            }
            if ((flags & 128) == 0)
            {
                GetAttribEntity().TextJustV = ReadShort();
            }
        }

        protected override void OnWriteBody()
        {
            // Elevation is fixed at zero, so bit 1 is always set and no elevation value is ever
            // written.
            double elevation = 0.0;
            byte flags = 0;
            if (elevation == 0.0)
            {
                flags |= 1;
            }
            // The alignment point is left out only when both coordinates are exactly 0.0.
            if (GetAttribEntity().AttribAlignmentPoint.X == 0.0 && GetAttribEntity().AttribAlignmentPoint.Y == 0.0)
            {
                flags |= 2;
            }
            if (GetAttribEntity().ObliqueAngle == 0.0)
            {
                flags |= 4;
            }
            if (GetAttribEntity().TextRotation == 0.0)
            {
                flags |= 8;
            }
            // A RelativeScale of exactly 0.0 is left out, and on read it does not reset the
            // entity's existing value.
            if (GetAttribEntity().RelativeScale == 0.0)
            {
                flags |= 16;
            }
            if (GetAttribEntity().TextFlags == 0)
            {
                flags |= 32;
            }
            if (GetAttribEntity().TextJustH == 0)
            {
                flags |= 64;
            }
            if (GetAttribEntity().TextJustV == 0)
            {
                flags |= 128;
            }
            // Writes the flag byte first, then only the fields whose bits are clear, in the same
            // order OnReadBody reads them. For example, an ObliqueAngle of 0 with a TextRotation
            // of 15 degrees sets bit 4, clears bit 8, and writes the rotation as about 0.2618
            // radians.
            reader.WriteByte(flags);
            if ((flags & 1) == 0)
            {
                reader.WriteReal(elevation);
            }
            reader.WriteReal(GetAttribEntity().TextStartPoint.X);
            reader.WriteReal(GetAttribEntity().TextStartPoint.Y);
            if ((flags & 2) == 0)
            {
                // Alignment coordinates are written with WriteDouble, while the start point above
                // uses WriteReal.
                reader.WriteDouble(GetAttribEntity().AttribAlignmentPoint.X);
                reader.WriteDouble(GetAttribEntity().AttribAlignmentPoint.Y);
            }
            reader.WriteExtrusion(GetAttribEntity().ExtrusionDirection);
            reader.WriteThickness(GetAttribEntity().Thickness);
            if ((flags & 4) == 0)
            {
                reader.WriteReal(AngleConverter.DegreesToRadians(GetAttribEntity().ObliqueAngle));
            }
            if ((flags & 8) == 0)
            {
                reader.WriteReal(AngleConverter.DegreesToRadians(GetAttribEntity().TextRotation));
            }
            reader.WriteReal(GetAttribEntity().TextHeight);
            if ((flags & 16) == 0)
            {
                reader.WriteReal(GetAttribEntity().RelativeScale);
            }
            WriteText(GetAttribEntity().DefaultText);
            if ((flags & 32) == 0)
            {
                reader.WriteSmallInt(GetAttribEntity().TextFlags);
            }
            if ((flags & 64) == 0)
            {
                reader.WriteSmallInt(GetAttribEntity().TextJustH);
            }
            if ((flags & 128) == 0)
            {
                reader.WriteSmallInt(GetAttribEntity().TextJustV);
            }
        }

        public override void ReadExtraData(EntityCollection entities)
        {
            base.ReadExtraData(entities);
            // Only references with code 5 are looked up. Each one that resolves to a
            // TextStyleRecord2 sets StyleType, so when several match, the last one wins.
            foreach (HandleEntry entry in GetReferences())
            {
                if (entry.GetCode() != 5)
                {
                    continue;
                }
                TextStyleRecord2 style = entities.FindByHandle(entry.GetHandle()) as TextStyleRecord2;
                if (style != null)
                {
                    GetAttribEntity().StyleType = style.GetStyle().StyleName;
                }
            }
        }
    }

internal sealed class HeaderEntityCodec : AngularDimContextReader
    {
        public override void ReadBody()
        {
            // The buffer is cleared first so that data from an earlier read cannot leak into this
            // body.
            ClearBuffer();
            base.ReadBody();
        }

        protected override void ReadTail()
        {
            // Moves to the owner handle before the base tail read, which depends on that position.
            SeekToOwnerHandle();
            base.ReadTail();
        }
    }

internal sealed class ByteBufferReader : CadSolidData
    {
        private CodePageSettings codePage;

        /// <summary>
        /// The code page is stored so that Reset can decode the ANSI text.
        /// </summary>
        public ByteBufferReader(byte[] data, CodePageSettings codePage) : base(data)
        {
            this.codePage = codePage;
            SetOwner(RecordKind2.ShapeText);
        }

        /// <summary>
        /// After the base reset, the fields are read again in a fixed order: scale, offset and
        /// thickness as doubles, then the ANSI string decoded with the stored code page. This order
        /// must match the layout of the byte data.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            SetScale(ReadDouble());
            SetOffset(ReadDouble());
            SetThickness(ReadDouble());
            SetText(ReadAnsiString(codePage));
        }
    }
