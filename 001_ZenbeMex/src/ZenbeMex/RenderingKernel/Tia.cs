/*
 * Reads and writes the binary property block of a command button form control, keeping its
 * properties in base.a under numeric ids. Both directions walk the same fixed order. A 32-bit flag
 * word says which properties are present; fixed-size values come first, then the caption and an
 * 8-byte value, with 4-byte alignment steps. Optional extra data and a trailing block handled by
 * jja come last.
 */
using System;
using System.Diagnostics;
using System.IO;
using ZenbeMex.Drawing.Ole;

namespace ZenbeMex.RenderingKernel
{
    /// <summary>
    /// Internal.
    /// </summary>
    internal sealed partial class Tia : Forms2OleControl
    {
        /// <summary>
        /// Field initializers run before this body, so defaultSize already holds 72 by 24 when it
        /// is passed to Q.
        /// </summary>
        internal Tia(string a) : base(a, null)
        {
            this.Q(this.defaultSize);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Bja defaultSize = Bja.g(72d, 24d);

        internal override void s48xxcv7xygns7bjt63vs4ru8axg4xwv1RIi(BinaryReader reader)
        {
            // The two 16-bit values before the flags are read and discarded.
            reader.ReadUInt16();
            reader.ReadUInt16();
            aev flags = (aev)reader.ReadUInt32();
            hja propertyReader = new hja(reader, base.a);
            propertyReader.a = (uint)flags;
            // Each e() call reads a value of the given byte size into the given id only when its
            // bit is set, so this order must match the writer's.
            propertyReader.e(1u, 4, 31000);
            propertyReader.e(2u, 4, 31005);
            propertyReader.e(4u, 4, 31010);
            // Only the caption length is read here; the caption text follows after the fixed-size
            // values.
            uint captionSize = propertyReader.g(8u, 4);
            propertyReader.e(16u, 4, 31040);
            propertyReader.e(64u, 1, 31045);
            propertyReader.e(128u, 2, 31060);
            propertyReader.e(256u, 2, 31065);
            propertyReader.e(1024u, 2, 31070);
            // Property 31500 is stored as true when the aev.c bit is clear.
            base.a.j(31500, (object)((flags & aev.c) == 0));
            propertyReader.i(8u, captionSize, 31015);
            propertyReader.f(32u, 8, 31025);
            propertyReader.k(4);
            if ((flags & aev.b) != 0)
            {
                propertyReader.l(31060);
            }

            if ((flags & aev.d) != 0)
            {
                propertyReader.l(31070);
            }

            jja.a(reader, base.a);
        }

        internal override uint s48xxcv7xygns7bjt63vs4ru8axg4xwv1RIj(BinaryWriter writer)
        {
            // The start position is kept so the flags can be handed to p() once known, and so the
            // byte count can be returned.
            int startPosition = (int)writer.BaseStream.Position;
            writer.Write((ushort)512);
            // The 2-byte and 4-byte slots are skipped because the flags are only known after each
            // property has been tested.
            writer.Seek(2, SeekOrigin.Current);
            writer.Seek(4, SeekOrigin.Current);
            ija propertyWriter = new ija(writer, base.a);
            uint flags = 0u;
            flags |= (uint)(propertyWriter.h(31000, 4) ? 1 : 0);
            flags |= (uint)(propertyWriter.h(31005, 4) ? 2 : 0);
            flags |= (uint)(propertyWriter.h(31010, 4) ? 4 : 0);
            byte[] captionBytes = propertyWriter.l(Caption);
            flags |= (uint)(propertyWriter.h(31040, 4) ? 16 : 0);
            flags |= (uint)(propertyWriter.h(31045, 1) ? 64 : 0);
            flags |= (uint)(propertyWriter.h(31060, 2) ? 128 : 0);
            flags |= (uint)(propertyWriter.h(31065, 2) ? 256 : 0);
            flags |= (uint)(propertyWriter.h(31070, 2) ? 1024 : 0);
            // Bit 512 is set when property 31500 is false.
            flags |= base.a.l(31500) ? 0u : 512u;
            propertyWriter.e(4);
            // The caption bytes come after the fixed-size values and a 4-byte alignment, which is
            // where the reader expects them.
            flags |= (uint)(propertyWriter.i(captionBytes, 4) ? 8 : 0);
            flags |= (uint)(propertyWriter.h(31025, 8) ? 32 : 0);
            propertyWriter.e(4);
            propertyWriter.p(startPosition, flags);
            if ((flags & 128u) != 0u)
            {
                propertyWriter.m(this.C());
            }

            if ((flags & 1024u) != 0u)
            {
                propertyWriter.m(this.B());
            }

            jja.b(writer, base.a);
            // Returns the number of bytes written since startPosition.
            return (uint)(writer.BaseStream.Position - startPosition);
        }

        protected override string ClsidVirtual => iEb.i(-613065016);

        public override Forms2OleControlType Type => Forms2OleControlType.CommandButton;

        internal override Ria nypflhg7vgpvujfr2ufkjue4rldrbrw31RIy()
        {
            return Ria.CommandButton;
        }
    }
}
