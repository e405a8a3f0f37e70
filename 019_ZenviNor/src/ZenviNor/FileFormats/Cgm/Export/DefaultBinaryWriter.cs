/*
 * Encodes CGM commands in binary form. Each command writes its parameters through the Write
 * methods into an in-memory buffer. WriteCommand then sends a 16-bit header straight to the
 * stream, followed by the padded buffer. Integer widths and real, VDC and colour formats are
 * looked up on the CgmFile at each call. Long strings, structured data records and parameter lists
 * are split into partitions by inserting 16-bit length words into data already buffered. Values of
 * 1, 2 or 4 bits share bytes, tracked by basewidthBits, which every whole-byte write resets.
 */
using ZenviNor.FileFormats.Cgm.Classes;
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

namespace ZenviNor.FileFormats.Cgm.Export
{
    public partial class DefaultBinaryWriter : IBinaryWriter, IDisposable
    {
        /// <summary>
        /// Precisions and colour settings are read from cgm at each write call rather than captured
        /// here, so settings in force when a command is written apply to it.
        /// </summary>
        public DefaultBinaryWriter(Stream stream, CgmFile cgm)
        {
            this.stream = stream;
            this.cgm = cgm;
        }

        /// <summary>
        /// Receives headers and finished command bytes; Dispose only drops this reference and
        /// leaves the stream open.
        /// </summary>
        private Stream stream;

        private readonly CgmFile cgm;

        public IEnumerable<Message> Messages => this.messages;

        /// <summary>
        /// Parameter bytes of the command being written; WriteHeader needs their full length before
        /// anything is emitted, and WriteSDR swaps in a fresh buffer for each nested record.
        /// </summary>
        private ByteBuffer7 buffer = new ByteBuffer7();

        private readonly List<Message> messages = new List<Message>();

        /// <summary>
        /// Tags Unsupported messages; WriteCommand saves and restores it, so a nested WriteCommand
        /// leaves the outer command in place afterwards.
        /// </summary>
        private Command currentCommand;

        /// <summary>
        /// Bits already used in the last buffer byte by packed 1-, 2- or 4-bit values; 0 means the
        /// next packed value starts a fresh byte.
        /// </summary>
        private int basewidthBits = 0;
        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only clears the stream reference, so the stream is neither flushed nor closed and stays
        /// with the caller; repeated calls return early.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
                return;

            if (disposing)
            {
                this.stream = null;
            }

            disposed = true;
        }

        /// <summary>
        /// An empty string is a single zero length byte. Otherwise the length prefix counts
        /// data.Length, the text is appended, and partition words are inserted afterwards; 300
        /// characters give 255, the word 300, then the text.
        /// </summary>
        public void WriteString(string data)
        {
            if (data.Length > 0)
            {
                WriteLongIntOrInt(data.Length);
                var start = buffer.Count;
                buffer.AddText(data);
                InsertPartitionWords(start, data.Length);
            }
            else
            {
                buffer.Add(0);
            }
        }

        /// <summary>
        /// Lengths below 255 take one byte; longer ones get the 255 marker followed by one 16-bit
        /// word of at most 32767, with bit 15 set when more partitions follow.
        /// </summary>
        private void WriteLongIntOrInt(int num)
        {
            if (num >= 255)
            {
                WriteUInt8(255);
                // A length above 32767 gets the continuation flag on its first word; the further
                // partition words are inserted into the data by InsertPartitionWords.
                WriteUInt16(num > short.MaxValue ? short.MaxValue | 0x8000 : num);
            }
            else
            {
                WriteUInt8(num);
            }
        }

        /// <summary>
        /// Walks data already in the buffer and inserts a 16-bit word after each 32767-byte
        /// partition, advancing at by 32767 + 2 to step over the word just inserted. For length
        /// 40000, WriteLongIntOrInt wrote 32767 | 0x8000; here left is 7233, so the word 7233,
        /// without the flag, lands at start + 32767. Lengths up to 32767 insert nothing.
        /// </summary>
        private void InsertPartitionWords(int start, int length)
        {
            int at = start + short.MaxValue;
            for (int left = length - short.MaxValue; left > 0; left -= short.MaxValue)
            {
                this.WriteInt16(left > short.MaxValue ? short.MaxValue | 0x8000 : left, at);
                at += short.MaxValue + 2;
            }
        }

        /// <summary>
        /// Encoded exactly like WriteString.
        /// </summary>
        public void WriteFixedString(string data)
        {
            this.WriteString(data);
        }

        public void WriteInt(int data)
        {
            this.WriteVariableSizedInt(data, this.cgm.IntegerPrecision);
        }

        /// <summary>
        /// Enumerations are always 16-bit, whatever the file's integer precision.
        /// </summary>
        public void WriteEnum(int data)
        {
            this.WriteInt16((short)data);
        }

        /// <summary>
        /// Written as the enumeration value 1 or 0.
        /// </summary>
        public void WriteBool(bool data)
        {
            this.WriteEnum(data ? 1 : 0);
        }

        public void WriteIndex(int data)
        {
            this.WriteVariableSizedInt(data, this.cgm.IndexPrecision);
        }

        public void WriteName(int data)
        {
            this.WriteVariableSizedInt(data, this.cgm.NamePrecision);
        }

        public void WriteByte(byte data)
        {
            this.buffer.Add(data);
        }

        /// <summary>
        /// DIRECT mode writes the colour's components, INDEXED mode its index; localColorPrecision
        /// counts only when positive, as WriteColorIndex decides.
        /// </summary>
        public void WriteColor(CgmColor color, int localColorPrecision = -1)
        {
            if (this.cgm.ColourSelectionMode == ColourSelectionMode.Type.DIRECT)
            {
                this.WriteDirectColor(color.Color);
            }
            else if (this.cgm.ColourSelectionMode == ColourSelectionMode.Type.INDEXED)
            {
                this.WriteColorIndex(color.ColorIndex, localColorPrecision);
            }
        }

        /// <summary>
        /// X precedes Y, each encoded according to the file's VDC type.
        /// </summary>
        public void WritePoint(CgmPoint point)
        {
            this.WriteVdc(point.X);
            this.WriteVdc(point.Y);
        }

        /// <summary>
        /// The format comes from cgm.RealPrecision; any value other than the four fixed and
        /// floating kinds throws NotSupportedException.
        /// </summary>
        public void WriteReal(double data)
        {
            switch (this.cgm.RealPrecision)
            {
                case Precision.Fixed_32:
                    WriteFixedPoint32(data);
                    break;
                case Precision.Fixed_64:
                    WriteFixedPoint64(data);
                    break;
                case Precision.Floating_32:
                    WriteFloatingPoint32(data);
                    break;
                case Precision.Floating_64:
                    WriteFloatingPoint64(data);
                    break;
                default:
                    throw new NotSupportedException(String.Format(DrawingCore.resources.CgmResource.ErrorNotSupportedFixedPrecision, this.cgm.RealPrecision));
            }
        }

        /// <summary>
        /// Unlike WriteReal, fixed-point precisions fall to the 32-bit floating form here; only
        /// Floating_64 selects 64 bits.
        /// </summary>
        public void WriteFloatingPoint(double data)
        {
            if (this.cgm.RealPrecision == Precision.Floating_64)
            {
                this.WriteFloatingPoint64(data);
            }
            else
            {
                this.WriteFloatingPoint32(data);
            }
        }

        /// <summary>
        /// Members are encoded into a fresh buffer so the record's total byte length is known. The
        /// outer buffer is then restored and receives the length prefix, the record bytes and
        /// partition words, as WriteString does. Nested records recurse through the same swap, each
        /// level restoring its own parent buffer.
        /// </summary>
        public void WriteSDR(StructuredDataRecord data)
        {
            var old = this.buffer;
            this.buffer = new ByteBuffer7();
            foreach (var member in data.Members)
            {
                // A member is its type code as an index, its item count as an integer, then its
                // items, each cast from object to the type the member type names; an item of
                // another type throws InvalidCastException.
                this.WriteIndex((int)member.Type);
                this.WriteInt(member.Count);
                foreach (var item in member.Data)
                {
                    switch (member.Type)
                    {
                        case StructuredDataRecord.StructuredDataType.SDR:
                            this.WriteSDR((StructuredDataRecord)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.CI:
                            this.WriteColorIndex((int)item, this.cgm.ColourIndexPrecision);
                            break;
                        case StructuredDataRecord.StructuredDataType.CD:
                        case StructuredDataRecord.StructuredDataType.CCO:
                            this.WriteDirectColor((Color)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.N:
                            this.WriteName((int)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.E:
                            this.WriteEnum((int)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.I:
                            this.WriteInt((int)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.IF8:
                            this.WriteInt8((int)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.IF16:
                            this.WriteInt16((int)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.IF32:
                            this.WriteInt32((int)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.IX:
                            this.WriteIndex((int)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.R:
                            this.WriteReal((double)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.S:
                            this.WriteString((string)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.SF:
                            this.WriteFixedString((string)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.VC:
                            this.WriteVC((VdcValue)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.VDC:
                            this.WriteVdc((double)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.UI8:
                            this.WriteUInt8((int)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.UI32:
                            this.WriteUInt32((int)item);
                            break;
                        case StructuredDataRecord.StructuredDataType.BS:
                            // Bit strings are copied byte for byte with no length of their own.
                            this.buffer.AddRange((byte[])item);
                            break;
                        case StructuredDataRecord.StructuredDataType.CL:
                            throw new NotImplementedException(ResourceStrings2.GetString(-923282877));
                        case StructuredDataRecord.StructuredDataType.UI16:
                            this.WriteUInt16((int)item);
                            break;
                        default:
                            throw new NotSupportedException(String.Format(DrawingCore.resources.CgmResource.ErrorNotSupportedType, member.Type));
                        // Reserved members contribute only their type code and count.
                        case StructuredDataRecord.StructuredDataType.RESERVED:
                            break;
                    }
                }
            }
            var newBuffer = this.buffer;
            this.buffer = old;
            this.WriteLongIntOrInt(newBuffer.Count);
            var start = this.buffer.Count;
            this.buffer.AddRange(newBuffer);
            this.InsertPartitionWords(start, newBuffer.Count);
        }

        /// <summary>
        /// Pads the buffer to an even length and ends any packed-bit run. An even length with
        /// packed bits pending gets a whole zero word; an odd length gets one zero byte; an even
        /// length with nothing pending is left as it is.
        /// </summary>
        public void FillToWord()
        {
            if (this.buffer.Count % 2 == 0 && this.basewidthBits > 0)
            {
                this.buffer.Add(0);
                this.buffer.Add(0);
                this.basewidthBits = 0;
            }
            else if (this.buffer.Count % 2 == 1)
            {
                this.buffer.Add(0);
                this.basewidthBits = 0;
            }
        }

        public void WriteViewportPoint(ViewportPoint data)
        {
            this.WriteVC(data.FirstPoint);
            this.WriteVC(data.SecondPoint);
        }

        /// <summary>
        /// Scaled sizes use VDC encoding; any other mode is written as a real.
        /// </summary>
        public void WriteSizeSpecification(double data, SpecificationMode specificationMode)
        {
            if (specificationMode == SpecificationMode.Scaled)
            {
                this.WriteVdc(data);
            }
            else
            {
                this.WriteReal(data);
            }
        }

        /// <summary>
        /// Order matters: the command first fills the buffer, then WriteHeader sends the header to
        /// the stream using the buffer's length and inserts any partition words, and only then is
        /// the buffer padded and written after the header. The padding byte is not counted in the
        /// header length.
        /// </summary>
        public void WriteCommand(Command command)
        {
            var oldCommand = this.currentCommand;
            this.currentCommand = command;
            command.WriteAsBinary(this);
            this.WriteHeader(command);
            if (this.buffer.Count % 2 == 1)
            {
                this.buffer.Add(0);
            }
            this.buffer.WriteToStream(stream);
            this.buffer.Clear();
            this.currentCommand = oldCommand;
        }

        /// <summary>
        /// Messages carry the current command's class, id and text; outside a command they are
        /// filed under DelimiterElement with id 0.
        /// </summary>
        public void Unsupported(string message)
        {
            if (this.currentCommand != null)
            {
                this.messages.Add(new Message(Severity.Unsupported, this.currentCommand.ElementClass, this.currentCommand.ElementId, message, this.currentCommand.ToString()));
            }
            else
            {
                this.messages.Add(new Message(Severity.Unsupported, ClassCode.DelimiterElement, 0, message, string.Empty));
            }
        }

        /// <summary>
        /// A separate writer encodes the command, header included, into a memory stream, and those
        /// bytes become parameter data of the current command. The inner writer's Dispose leaves
        /// tempStream open, so ToArray still works.
        /// </summary>
        public void WriteEmbeddedCommand(Command command)
        {
            using (var tempStream = new MemoryStream())
            {
                using (var writer = new DefaultBinaryWriter(tempStream, this.cgm))
                {
                    writer.WriteCommand(command);
                }
                this.buffer.AddRange(tempStream.ToArray());
            }
        }

        /// <summary>
        /// Precision is in bits. Values are written big-endian and cut to the low bytes, so 300 at
        /// precision 8 becomes 44. Anything other than 8, 16, 24 or 32 throws.
        /// </summary>
        private void WriteVariableSizedInt(int num, int precision)
        {
            if (precision == 8)
            {
                this.WriteInt8(num);
            }
            else if (precision == 16)
            {
                this.WriteInt16(num);
            }
            else if (precision == 24)
            {
                this.WriteInt24(num);
            }
            else if (precision == 32)
            {
                this.WriteInt32(num);
            }
            else
            {
                throw new NotSupportedException(String.Format(DrawingCore.resources.CgmResource.ErrorNotSupportedIntPrecision, precision));
            }
        }

        /// <summary>
        /// A whole-byte write ends any packed-bit run, so this and each of the following integer
        /// writers resets basewidthBits.
        /// </summary>
        private void WriteInt8(int num)
        {
            this.basewidthBits = 0;
            this.buffer.Add((byte)num);
        }

        private void WriteInt16(int num)
        {
            this.basewidthBits = 0;
            this.buffer.Add((byte)(num >> 8));
            this.buffer.Add((byte)num);
        }

        /// <summary>
        /// Inserts the two bytes at position at, shifting everything after it; this places
        /// partition length words into data already buffered.
        /// </summary>
        private void WriteInt16(int num, int at)
        {
            this.basewidthBits = 0;
            this.buffer.Insert(at, (byte)(num >> 8));
            this.buffer.Insert(at + 1, (byte)num);
        }

        private void WriteInt24(int num)
        {
            this.basewidthBits = 0;
            this.buffer.Add((byte)(num >> 16));
            this.buffer.Add((byte)(num >> 8));
            this.buffer.Add((byte)num);
        }

        private void WriteInt32(int num)
        {
            this.basewidthBits = 0;
            this.buffer.Add((byte)(num >> 24));
            this.buffer.Add((byte)(num >> 16));
            this.buffer.Add((byte)(num >> 8));
            this.buffer.Add((byte)num);
        }

        /// <summary>
        /// Precisions 1, 2 and 4 are packed into shared bytes, and 8 to 32 take whole bytes. The
        /// unsigned writers reuse the signed ones, since only the low bits are stored.
        /// </summary>
        public void WriteUInt(int data, int precision)
        {
            if (precision == 1)
            {
                this.WriteUInt1(data);
            }
            else if (precision == 2)
            {
                this.WriteUInt2(data);
            }
            else if (precision == 4)
            {
                this.WriteUInt4(data);
            }
            else if (precision == 8)
            {
                this.WriteUInt8(data);
            }
            else if (precision == 16)
            {
                this.WriteUInt16(data);
            }
            else if (precision == 24)
            {
                this.WriteUInt24(data);
            }
            else if (precision == 32)
            {
                this.WriteUInt32(data);
            }
            else
            {
                throw new NotSupportedException(String.Format(DrawingCore.resources.CgmResource.ErrorColorIndexPrecisionNotSupported, precision));
            }
        }

        private void WriteUInt32(int data)
        {
            this.WriteInt32(data);
        }

        private void WriteUInt24(int data)
        {
            this.WriteInt24(data);
        }

        private void WriteUInt16(int data)
        {
            this.WriteInt16(data);
        }

        private void WriteUInt8(int data)
        {
            this.WriteInt8(data);
        }

        private void WriteUInt4(int data)
        {
            this.WritePackedUInt(data, 4);
        }

        private void WriteUInt2(int data)
        {
            this.WritePackedUInt(data, 2);
        }

        private void WriteUInt1(int data)
        {
            this.WritePackedUInt(data, 1);
        }

        /// <summary>
        /// Values fill each byte from its most significant bit downwards. With precision 4, writing
        /// 10 and then 3 gives a new byte 10 &lt;&lt; 4 = 0xA0, then 0xA0 | 3 = 0xA3; basewidthBits
        /// then reaches 8 and resets, so the next value opens a new byte. The value is ORed in
        /// unmasked, so it should fit in precision bits.
        /// </summary>
        private void WritePackedUInt(int num, int precision)
        {
            if (buffer.Count == 0 || this.basewidthBits == 0)
            {
                this.buffer.Add(0);
                this.basewidthBits = 0;
            }

            int wordLeadingZeros = 8 - precision - this.basewidthBits;
            var word = this.buffer[this.buffer.Count - 1];
            this.buffer[this.buffer.Count - 1] = (byte)(word | (byte)(num << wordLeadingZeros));
            this.basewidthBits += precision;
            if (this.basewidthBits % 8 == 0)
            {
                this.basewidthBits = 0;
            }
        }

        /// <summary>
        /// Bit 0 is the least significant; numbers outside 0 to 7 throw InvalidOperationException.
        /// </summary>
        public static byte SetBit(byte b, int bitNumber)
        {
            if (bitNumber >= 8 || bitNumber <= -1)
                throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923282522), ResourceStrings2.GetString(-923282562), bitNumber));
            return (byte)(b | (byte)(1 << bitNumber));
        }

        /// <summary>
        /// Returns the masked bit rather than 0 or 1, so bit 3 of 0x0F yields 8; zero means the bit
        /// is clear.
        /// </summary>
        public static int CheckBitSet(byte b, int bitNumber)
        {
            if (bitNumber >= 8 || bitNumber <= -1)
                throw new InvalidOperationException(string.Format(ResourceStrings2.GetString(-923282610), ResourceStrings2.GetString(-923282562), bitNumber));

            return b & (1 << bitNumber);
        }

        /// <summary>
        /// The header word is class &lt;&lt; 12 | id &lt;&lt; 5 | length, so class 4, id 7 and 10
        /// bytes give 0x40EA. Lists under 31 bytes keep their length in the low five bits. A value
        /// of 31 marks the long form, which adds a length word. The header goes straight to the
        /// stream, so it must be written before the buffer is flushed.
        /// </summary>
        public void WriteHeader(Command command)
        {
            var bitElementClass = (int)command.ElementClass << 12;
            var commandIdBit = command.ElementId << 5;
            uint shortBitLength;
            var isLongCommand = buffer.Count >= 31;
            if (!isLongCommand)
            {
                shortBitLength = (uint)buffer.Count;
            }
            else
            {
                shortBitLength = 31;
            }

            var binaryCommand = (int)(bitElementClass | commandIdBit | shortBitLength);
            this.WriteInt16ToStream(binaryCommand);
            if (isLongCommand)
            {
                var numberOfBytesLeft = buffer.Count;
                var alreadyWritten = 0;
                // Up to 32032 bytes fit in one length word. Beyond that the word is 64800, which
                // is 32032 plus the bit 15 continuation flag. Further words are inserted into the
                // buffer itself: 64768, which is 32000 with that flag, after each further 32000
                // bytes while more than 32000 remain, then the remainder without the flag.
                // alreadyWritten steps 32002 to skip each inserted word, so 70000 bytes give
                // 64800, then 64768 at 32032, then 5968 at 64034.
                if (numberOfBytesLeft <= 32032)
                {
                    this.WriteInt16ToStream(numberOfBytesLeft);
                }
                else
                {
                    this.WriteInt16ToStream(64800);
                    numberOfBytesLeft -= 32032;
                    alreadyWritten += 32032;
                    while (numberOfBytesLeft > 32000)
                    {
                        this.WriteInt16(64768, alreadyWritten);
                        numberOfBytesLeft -= 32000;
                        alreadyWritten += 32002;
                    }
                    this.WriteInt16(numberOfBytesLeft, alreadyWritten);
                }
            }
        }

        /// <summary>
        /// Bypasses the buffer and writes two bytes big-endian directly to the stream.
        /// </summary>
        private void WriteInt16ToStream(int firstByte)
        {
            stream.WriteByte((byte)(firstByte >> 8));
            stream.WriteByte((byte)firstByte);
        }

        /// <summary>
        /// Only the RGB model is encoded: CorrectRgb adjusts the components, and each goes through
        /// WriteUInt at the file's colour precision. The other listed models throw
        /// NotImplementedException.
        /// </summary>
        public void WriteDirectColor(Color color)
        {
            var precision = this.cgm.ColourPrecision;
            switch (this.cgm.ColourModel)
            {
                case ColourModel.Model.RGB:
                    {
                        var rgb = CorrectRgb(color.R, color.G, color.B);
                        this.WriteUInt(rgb[0], precision);
                        this.WriteUInt(rgb[1], precision);
                        this.WriteUInt(rgb[2], precision);
                        break;
                    }
                case ColourModel.Model.CIELAB:
                    throw new NotImplementedException(ResourceStrings2.GetString(-923282203));
                case ColourModel.Model.CIELUV:
                    throw new NotImplementedException(ResourceStrings2.GetString(-923282233));
                case ColourModel.Model.CMYK:
                    throw new NotImplementedException(ResourceStrings2.GetString(-923282215));
                case ColourModel.Model.RGB_RELATED:
                    throw new NotImplementedException(ResourceStrings2.GetString(-923282243));
            }
        }

        public void WriteColorIndex(int index)
        {
            this.WriteColorIndex(index, this.cgm.ColourIndexPrecision);
        }

        /// <summary>
        /// A localColorPrecision of zero or below, such as the default -1 passed on by WriteColor,
        /// falls back to the file's colour index precision.
        /// </summary>
        public void WriteColorIndex(int index, int localColorPrecision)
        {
            this.WriteUInt(index, localColorPrecision <= 0 ? this.cgm.ColourIndexPrecision : localColorPrecision);
        }

        /// <summary>
        /// Each component is clamped to its extent and then scaled into it with integer division;
        /// with extent 0..1023, the value 100 stays 100 and becomes 1023 * 100 / 255 = 401.
        /// </summary>
        private int[] CorrectRgb(int red, int green, int blue)
        {
            var minimum = this.cgm.ColourValueExtentMinimumColorValueRGB;
            var maximum = this.cgm.ColourValueExtentMaximumColorValueRGB;
            red = RestrictColorValue(red, minimum[0], maximum[0]);
            green = RestrictColorValue(green, minimum[1], maximum[1]);
            blue = RestrictColorValue(blue, minimum[2], maximum[2]);
            return new[] { PrepareColorValue(red, minimum[0], maximum[0]), PrepareColorValue(green, minimum[1], maximum[1]), PrepareColorValue(blue, minimum[2], maximum[2]) };
        }

        private int PrepareColorValue(int colorValue, int minimum, int maximum)
        {
            // With extent 0..255 this is the identity: 0 + (255 - 0) * v / 255 = v.
            return minimum + (maximum - minimum) * colorValue / 255;
        }

        /// <summary>
        /// Clamps into minimum..maximum; if minimum exceeds maximum, minimum wins because Max is
        /// applied last.
        /// </summary>
        private int RestrictColorValue(int colorValue, int minimum, int maximum)
        {
            return Math.Max(Math.Min(colorValue, maximum), minimum);
        }

        /// <summary>
        /// The device viewport mode, not the VDC type, decides the encoding: the two integer modes
        /// write ValueInt at integer precision, and any other mode writes ValueReal at real
        /// precision.
        /// </summary>
        private void WriteVC(VdcValue vc)
        {
            var type = this.cgm.DeviceViewportSpecificationMode;
            switch (type)
            {
                case DeviceViewportSpecificationMode.Mode.SCALED_INTEGER:
                case DeviceViewportSpecificationMode.Mode.ISOTROPIC_INTEGER:
                    this.WriteInt(vc.ValueInt);
                    break;
                default:
                    this.WriteReal(vc.ValueReal);
                    break;
            }
        }

        /// <summary>
        /// Real VDCs follow cgm.VDCRealPrecision. Integer VDCs accept only 16, 24 or 32 bits, and
        /// the int cast truncates, so 2.9 is written as 2.
        /// </summary>
        public void WriteVdc(double data)
        {
            if (this.cgm.VDCType == VdcType.Type.Real)
            {
                switch (this.cgm.VDCRealPrecision)
                {
                    case Precision.Fixed_32:
                        WriteFixedPoint32(data);
                        break;
                    case Precision.Fixed_64:
                        WriteFixedPoint64(data);
                        break;
                    case Precision.Floating_32:
                        WriteFloatingPoint32(data);
                        break;
                    case Precision.Floating_64:
                        WriteFloatingPoint64(data);
                        break;
                    default:
                        throw new NotSupportedException(String.Format(DrawingCore.resources.CgmResource.ErrorNotSupportedFixedPrecision, this.cgm.VDCRealPrecision));
                }
            }
            else
            {
                switch (this.cgm.VDCIntegerPrecision)
                {
                    case 16:
                        WriteInt16((int)data);
                        break;
                    case 24:
                        WriteInt24((int)data);
                        break;
                    case 32:
                        WriteInt32((int)data);
                        break;
                    default:
                        throw new NotSupportedException(String.Format(DrawingCore.resources.CgmResource.ErrorVdcPrecisionNotSupported, this.cgm.VDCIntegerPrecision));
                }
            }
        }

        /// <summary>
        /// Writes a 16-bit whole part, then a 16-bit fraction scaled by the reader's
        /// Fixed32DenominatorValue, so export and import share one scale. A negative value with a
        /// fraction has its whole part moved one step down.
        /// </summary>
        private void WriteFixedPoint32(double data)
        {
            var wholePart = DoubleExtensions.TruncateToInt(data);
            var realPart = DoubleExtensions.FractionalPart(data);
            if (data < 0)
            {
                if (realPart != 0)
                {
                    wholePart--;
                }
            }
            this.WriteInt16(wholePart);
            this.WriteUInt16((int)(realPart * Import.DefaultBinaryReader.Fixed32DenominatorValue));
        }

        /// <summary>
        /// Same layout as WriteFixedPoint32, with 32-bit whole and fraction parts and the reader's
        /// Fixed64DenominatorValue.
        /// </summary>
        private void WriteFixedPoint64(double data)
        {
            var wholePart = DoubleExtensions.TruncateToInt(data);
            var realPart = DoubleExtensions.FractionalPart(data);
            if (data < 0)
            {
                if (realPart != 0)
                {
                    wholePart--;
                }
            }
            this.WriteInt32(wholePart);
            this.WriteUInt32((int)(realPart * Import.DefaultBinaryReader.Fixed64DenominatorValue));
        }
    }
}
