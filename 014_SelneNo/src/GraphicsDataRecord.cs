/*
 * An entity record whose width, height, angle and flags are columns registered with ColumnFactory,
 * plus a binary payload that starts empty. ParseRecords reads the current payload into blocks with
 * a BlockReader. When written, the record does not write itself: it copies its state into a
 * ProxyEntity, gives the proxy another mode and a decoded name, moves height, flags and angle into
 * the proxy's own fields and the payload into its primary blob, and lets the proxy write.
 */
using SelneNo;

[TagAttribute]
internal sealed partial class GraphicsDataRecord : StyledElement
    {
        public GraphicsDataRecord()
        {
            // Each column is created and registered against this record under its own group code;
            // all four pass the same decoded string.
            width = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312963313));
            height = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad091, this, StringDecoder.DecodeString(312963313));
            angle = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad095, this, StringDecoder.DecodeString(312963313));
            flags = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312963313));
            // An empty array rather than null, so GetPayload and ParseRecords see data even before
            // SetPayload is called.
            payload = new BinaryAttribute(CadGroupCode.Cad310, AttributeFlag.Optional)
            {
                Data = new byte[0]
            };
            SetMode(DxfEntityType.GRAPHICSDATACONTAINER);
        }

        /// <summary>
        /// Reads the payload as it is at call time, passing the given state on to the BlockReader.
        /// </summary>
        internal System.Collections.Generic.List<BinaryBufferReader> ParseRecords(SurfaceState state)
        {
            BlockReader reader = new BlockReader(payload.Data, state);
            return reader.ReadBlocks();
        }

        internal int GetWidth()
        {
            return width.Value;
        }

        internal int GetHeight()
        {
            return height.Value;
        }

        internal void SetHeight(int value)
        {
            height.Value = value;
        }

        internal byte[] GetPayload()
        {
            return payload.Data;
        }

        internal void SetPayload(byte[] value)
        {
            payload.Data = value;
        }

        internal short GetFlags()
        {
            return flags.Value;
        }

        internal void SetFlags(short value)
        {
            flags.Value = value;
        }

        internal int GetAngle()
        {
            return angle.Value;
        }

        internal void SetAngle(int value)
        {
            angle.Value = value;
        }

        internal override void WriteContent(DocumentWriter writer, StreamContainer stream)
        {
            ProxyEntity proxy = new ProxyEntity();
            proxy.CopyFrom(this);
            // Set after CopyFrom so this mode replaces whatever mode was copied.
            proxy.SetMode(DxfEntityType.LIGHT);
            proxy.SetSecondCount(GetHeight());
            proxy.SetShortFlag(GetFlags());
            proxy.SetCounter(GetAngle());
            proxy.GetPrimaryBlob().Data = Payload();
            proxy.SetName(StringDecoder.DecodeString(312963221));
            proxy.WriteContent(writer, stream);
        }
    }
