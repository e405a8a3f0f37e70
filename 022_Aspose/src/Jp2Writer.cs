/*
 * Writes a JP2 file around a codestream: a fixed signature box, a file type box, a header box
 * built from child boxes, then the codestream box. Calls follow a set order. Create sets up the
 * header object, and Initialize copies image size, per-component depth and sign, and colour
 * settings into the fields. WriteCodestream emits the leading boxes and an 8-byte placeholder,
 * then hands image and stream to ih.hrh. Finish calls ih.hrr, then seeks back to fill in the
 * codestream box length, so the stream must support Seek and Position.
 */
using System;
using System.IO;

using Aspose.PSD;

internal sealed class Jp2Writer
{
    /// <summary>
    /// Held per instance: ReserveCodestreamBox records the offset here and Finish reads it
    /// back.
    /// </summary>
    private long codestreamBoxPosition = 0L;

    // BEGIN File Type Box
    private uint brand; // 'jp2 '

    private uint minorVersion;

    private uint compatibilityCount;

    private uint[] compatibilityList;

    // END File Type Box

    // BEGIN Colour Specification
    private alq.alu colorSpec;

    // END Colour Specification

    private bool useSop = false;

    private EncoderParameters2 sourceInfo;

    private ih header;

    // BEGIN Image Header Box
    private uint width;

    private uint height;

    private uint componentCount;

    private uint bitDepth;

    private ChannelMasks[] components;

    // END Image Header Box

    private uint colorMethod;

    private uint colorPrecedence;

    private uint colorApproximation;

    private uint enumeratedColorSpace;

    /// <summary>
    /// Holds the depth-and-sign value set in Initialize, or 255 when components differ in depth;
    /// WriteHeaderBox picks its child boxes from it.
    /// </summary>
    private uint progressionOrder;

    private uint transformMode;

    private uint subsamplingMode;

    /// <summary>
    /// Initializes a new instance of the <see cref="Jp2Writer" /> class.
    /// </summary>
    public Jp2Writer()
    {
    }

    /// <summary>
    /// Gets and sets the header.
    /// </summary>
    public ih Header()
    {
        return this.header;
    }

    public void Header(ih value)
    {
        this.header = value;
    }

    /// <summary>
    /// Gets and sets the width.
    /// </summary>
    public uint Width()
    {
        return this.width;
    }

    public void Width(uint value)
    {
        this.width = value;
    }

    /// <summary>
    /// Gets and sets the height.
    /// </summary>
    public uint Height()
    {
        return this.height;
    }

    public void Height(uint value)
    {
        this.height = value;
    }

    /// <summary>
    /// Gets and sets the component count.
    /// </summary>
    public uint ComponentCount()
    {
        return this.componentCount;
    }

    public void ComponentCount(uint value)
    {
        this.componentCount = value;
    }

    /// <summary>
    /// Gets and sets the bit depth.
    /// </summary>
    public uint BitDepth()
    {
        return this.bitDepth;
    }

    public void BitDepth(uint value)
    {
        this.bitDepth = value;
    }

    /// <summary>
    /// Gets and sets the components.
    /// </summary>
    public ChannelMasks[] Components()
    {
        return this.components;
    }

    public void Components(ChannelMasks[] value)
    {
        this.components = value;
    }

    public EncoderParameters2 SourceInfo()
    {
        return this.sourceInfo;
    }

    public void SourceInfo(EncoderParameters2 value)
    {
        this.sourceInfo = value;
    }

    public alq.alu ColorSpec()
    {
        return this.colorSpec;
    }

    /// <summary>
    /// Gets and sets the colour method.
    /// </summary>
    public uint ColorMethod()
    {
        return this.colorMethod;
    }

    /// <summary>
    /// These setters are private, so only Initialize assigns the colour and coding fields.
    /// </summary>
    private void ColorMethod(uint value)
    {
        this.colorMethod = value;
    }

    /// <summary>
    /// Gets and sets the colour precedence.
    /// </summary>
    public uint ColorPrecedence()
    {
        return this.colorPrecedence;
    }

    private void ColorPrecedence(uint value)
    {
        this.colorPrecedence = value;
    }

    /// <summary>
    /// Gets the colour approximation.
    /// </summary>
    public uint ColorApproximation()
    {
        return this.colorApproximation;
    }

    private void ColorApproximation(uint value)
    {
        this.colorApproximation = value;
    }

    /// <summary>
    /// Gets and sets the enumerated colour space.
    /// </summary>
    public uint EnumeratedColorSpace()
    {
        return this.enumeratedColorSpace;
    }

    private void EnumeratedColorSpace(uint value)
    {
        this.enumeratedColorSpace = value;
    }

    /// <summary>
    /// Gets the progression order.
    /// </summary>
    public uint ProgressionOrder()
    {
        return this.progressionOrder;
    }

    private void ProgressionOrder(uint value)
    {
        this.progressionOrder = value;
    }

    /// <summary>
    /// Gets and sets the transform mode.
    /// </summary>
    public uint TransformMode()
    {
        return this.transformMode;
    }

    private void TransformMode(uint value)
    {
        this.transformMode = value;
    }

    /// <summary>
    /// Gets the subsampling mode.
    /// </summary>
    public uint SubsamplingMode()
    {
        return this.subsamplingMode;
    }

    private void SubsamplingMode(uint value)
    {
        this.subsamplingMode = value;
    }

    #region main skeleton

    public static Jp2Writer Create(bool flag)
    {
        // The header comes from ih.apdu() and every colorSpec member is cleared; fields not
        // touched here stay zero or null until Initialize.
        Jp2Writer result = new Jp2Writer();

        result.Header(ih.apdu());

        result.colorSpec.mzf = null;
        result.colorSpec.mzg = 0;
        result.colorSpec.mzh = null;
        result.colorSpec.mzi = null;
        result.colorSpec.mzj = false;

        return result;
    }
    #endregion main skeleton

    public static void Initialize(Jp2Writer writer, EncoderParameters2 parameters, cyo image)
    {
        // Bad arguments make it return without any change or error, so the writer keeps its Create
        // state.
        if (writer == null || parameters == null || image == null)
        {
            return;
        }

        // Component count must lie in 1 to 16384.
        if (image.xmw() < 1 || image.xmw() > 16384)
        {
            return;
        }

        ih.hrh(writer.Header(), parameters, image);

        #region File Type Box

        writer.brand = 1785737760; // 'jp2 '
        writer.minorVersion = 0;
        writer.compatibilityCount = 1;

        writer.compatibilityList = new uint[writer.compatibilityCount];
        writer.compatibilityList[0] = 1785737760; // 'jp2 '

        #endregion

        #region Image Header Box

        writer.ComponentCount(image.xmw());
        writer.Components(new ChannelMasks[writer.ComponentCount()]);

        // Size comes from the image extents: with xmu 640 and xms 0 the width is 640.
        writer.Height(image.xmv() - image.xmt());
        writer.Width(image.xmu() - image.xms());

        uint firstDepth = image.asfb()[0].tpk() - 1;
        uint sign = image.asfb()[0].tpm();


        // Depth is stored minus one, with the sign in bit 7: 8-bit unsigned gives 7, and 8-bit
        // signed gives 7 + 128 = 135.
        writer.ProgressionOrder(firstDepth + (sign << 7));
        // Only depths are compared; if any component's depth differs from the first, the value
        // becomes 255.
        for (int i = 0; i < image.xmw(); i++)
        {
            uint depth = image.asfb()[i].tpk() - 1;
            sign = image.asfb()[i].tpm();
            if (firstDepth != depth)
            {
                writer.ProgressionOrder(255);
            }
        }

        // These three are fixed for every image.
        writer.BitDepth(7);
        writer.TransformMode(0);
        writer.SubsamplingMode(0);

        for (int i = 0; i < image.xmw(); i++)
        {
            writer.Components()[i] = new ChannelMasks();
            // The sign bit is taken from component i, like the bit depth.
            writer.Components()[i].BlueMask(image.asfb()[i].tpk() - 1 + (image.asfb()[i].tpm() << 7));
        }

        #endregion

        #region Colour Specification
        // A positive xmx() selects colour method 2 with enumerated space 0. Otherwise it selects
        // method 1 with 16, 17 or 18 for sRGB, gray or sYCC; any other space leaves
        // EnumeratedColorSpace as it was.
        if (image.xmx() > 0)
        {
            writer.ColorMethod(2);
            writer.EnumeratedColorSpace(0);
        }
        else
        {
            writer.ColorMethod(1);

            if (image.asfa() == dnk.Srgb)
            {
                writer.EnumeratedColorSpace(16);
            }
            else if (image.asfa() == dnk.Gray)
            {
                writer.EnumeratedColorSpace(17);
            }
            else if (image.asfa() == dnk.Sycc)
            {
                writer.EnumeratedColorSpace(18);
            }
        }
        #endregion

        writer.ColorPrecedence(0);
        writer.ColorApproximation(0);

        writer.useSop = parameters.UseSop();

        writer.SourceInfo(parameters);
    }

    public static bool WriteCodestream(Jp2Writer writer, cyo image, System.IO.Stream stream, BlockKind kind)
    {
        // Returns false only for a null writer or image. Otherwise the stream gets the signature,
        // file type and header boxes and the placeholder, then ih.hrh with the image and kind.
        if (writer == null || image == null)
        {
            return false;
        }

        WritePreamble(writer, stream);

        ih.hrh(writer.Header(), image, stream, kind);

        return true;
    }

    /// <summary>
    /// Finishes the file and sets the length of the codestream box.
    /// </summary>
    /// <param name="writer"></param>
    /// <param name="stream"></param>
    public static void Finish(Jp2Writer writer, System.IO.Stream stream)
    {
        // ih.hrr runs before the length patch so that the measured end position includes
        // everything it writes.
        ih.hrr(writer.Header(), stream);

        WriteCodestreamBoxHeader(writer, stream);
    }

    /// <summary>
    /// Writes the boxes that precede the codestream.
    /// </summary>
    /// <param name="writer">The writer.</param>
    /// <param name="stream">The stream.</param>
    private static void WritePreamble(Jp2Writer writer, System.IO.Stream stream)
    {
        if (writer == null)
        {
            return;
        }

        // Order follows the file layout, and ReserveCodestreamBox must come last so the recorded
        // position sits just before the codestream bytes.
        WriteSignatureBox(writer, stream);

        #region File Type Box

        WriteFileTypeBox(writer, stream);

        #endregion

        #region Header Box

        WriteHeaderBox(writer, stream);

        #endregion

        #region Codestream Box

        ReserveCodestreamBox(writer, stream);

        #endregion
    }

    private static void WriteFileTypeBox(Jp2Writer writer, System.IO.Stream stream)
    {
        // Four 4-byte words come before the list (size, type code, brand, minor version), plus
        // four bytes per entry; with one entry this is 20.
        uint boxSize = (uint)(16 + 4 * writer.compatibilityCount);

        // Each box uses its own BinaryDataWriter from ByteConverter2.arjv(), and the stream stays
        // in use after that writer is disposed.
        using (var dataWriter = new BinaryDataWriter((ByteConverter2)ByteConverter2.arjv(), stream, false))
        {

            dataWriter.Write(boxSize);
            dataWriter.Write(1718909296);
            dataWriter.Write(writer.brand);

            dataWriter.Write(writer.minorVersion);

            for (int i = 0; i < writer.compatibilityCount; i++)
            {
                dataWriter.Write(writer.compatibilityList[i]);
            }
        }
    }

    private static void WriteHeaderBox(Jp2Writer writer, Stream stream)
    {

        // There are two child boxes normally and three when component depths differ
        // (ProgressionOrder 255), plus one more when SourceInfo is enabled.
        var channelCount = writer.ProgressionOrder() == 255 ? 3 : 2;
        if (writer.SourceInfo().IsEnabled())
            channelCount += 1;

        var boxes = new ResourceBlockBase[channelCount];
        // With mixed depths a DataBlock goes between the HeaderChunkWriter and the LayerInfoBlock.
        if (writer.ProgressionOrder() == 255)
        {
            boxes[0] = new HeaderChunkWriter(writer);
            boxes[1] = new DataBlock(writer);
            boxes[2] = new LayerInfoBlock(writer);
        }
        else
        {
            boxes[0] = new HeaderChunkWriter(writer);
            boxes[1] = new LayerInfoBlock(writer);
        }

        if (writer.SourceInfo().IsEnabled())
        {
            // The cqo box always takes the last slot, index 2 or 3.
            boxes[channelCount - 1] = new cqo(writer);
        }


        // The header box length counts its own 8-byte size and type prefix plus each child's hka()
        // size, so all children are sized before any byte is written; children of 22 and 15 bytes
        // give 45.
        uint layerInfoSectionSize = 8;

        using (var dataWriter = new BinaryDataWriter((ByteConverter2)ByteConverter2.arjv(), stream, false))
        {
            for (int i = 0; i < channelCount; i++)
            {
                layerInfoSectionSize += boxes[i].hka();
            }
            dataWriter.Write(layerInfoSectionSize);
            dataWriter.Write(1785737832);

            // Children are written in the same order in which they were sized.
            for (int i = 0; i < channelCount; i++)
                boxes[i].hka(dataWriter);
        }
    }

    private static void WriteCodestreamBoxHeader(Jp2Writer writer, Stream stream)
    {
        // The current position marks the end of the codestream; it is restored after patching so
        // later writes append.
        long endPosition = stream.Position;
        stream.Seek(writer.codestreamBoxPosition, SeekOrigin.Begin);
        using (var dataWriter = new BinaryDataWriter((ByteConverter2)ByteConverter2.arjv(), stream, false))
        {
            // The length spans from the box start with its 8-byte header included: a box at 100
            // that ends at 5100 gets 5000.
            dataWriter.Write((uint)(endPosition - writer.codestreamBoxPosition));
            dataWriter.Write(1785737827);
        }
        stream.Seek(endPosition, SeekOrigin.Begin);
    }

    private static void ReserveCodestreamBox(Jp2Writer writer, Stream stream)
    {
        // Eight zero bytes hold the place of the length and type that WriteCodestreamBoxHeader
        // fills in later.
        byte[] levelData = new byte[8];
        for (int i = 0; i < levelData.Length; ++i)
        {
            levelData[i] = 0;
        }
        // If Finish runs before this has run, the position is still 0 and the patch overwrites the
        // start of the stream.
        writer.codestreamBoxPosition = stream.Position;
        stream.Write(levelData, 0, levelData.Length);
    }

    private static void WriteSignatureBox(Jp2Writer writer, Stream stream)
    {
        using (var dataWriter = new BinaryDataWriter((ByteConverter2)ByteConverter2.arjv(), stream, false))
        {
            // Length 12 covers this box's three 4-byte words, and the two fixed codes follow.
            dataWriter.Write(12);
            dataWriter.Write(1783636000);
            dataWriter.Write(218793738);
        }
    }
}
