/*
 * A spin-button form control on Hja that reads and writes its own property block. The reader skips
 * two 16-bit header values and reads a 32-bit flag word. It then hands each flag bit, with a size
 * and a property number, to an hja in a fixed order. The writer walks the same numbers through an
 * ija and rebuilds the flag word from the calls that return true. Bit 0x2000 triggers one extra
 * step after the block on each side. A property added on one side must be added on the other in
 * the same position.
 */
using ZenbeMex.Drawing.Ole;

namespace Aspose.Drawing.Ole
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Represents a spinner (numeric style) control.
    /// </summary>
    internal sealed partial class Pja : Hja
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly Bja dftSize = Bja.g(13, 26);

        internal Pja(string uniqueName) : base(uniqueName, null)
        {
            Q(dftSize);
        }

        internal override void s48xxcv7xygns7bjt63vs4ru8axg4xwv1RIi(BinaryReader reader)
        {
            // Two 16-bit header values are read and discarded; the writer emits 0x200 and leaves
            // two bytes in their place.
            reader.ReadInt16();
            reader.ReadUInt16();
            aeg optionFlags = (aeg)reader.ReadUInt32();
            hja opt;
            opt = new hja(reader, ((Forms2OleControl)this).a);
            opt.a = (uint)optionFlags;

            opt.e(0x01, 4, 31000);
            opt.e(0x02, 4, 31005);
            opt.e(0x04, 4, 31010);
            opt.e(0x00000020, 4, 31160);
            opt.e(0x00000040, 4, 31165);
            opt.e(0x00000080, 4, 31170);
            opt.e(0x00000100, 4, 31175);
            opt.e(0x00000200, 4, 31180);
            opt.e(0x00000400, 4, 31185);
            opt.e(0x00000800, 4, 31190);
            opt.e(0x00001000, 4, 31195);
            opt.e(0x00002000, 2, 31070);

            opt.e(0x00004000, 1, 31045);
            // Bit 0x08 with size 8 comes last rather than in bit order, matching the writer, which
            // also handles 31025 after 31045.
            opt.f(0x00000008, 8, 31025);

            if (((uint)optionFlags & 0x00002000) != 0)
                opt.l(31070);
        }

        internal override uint s48xxcv7xygns7bjt63vs4ru8axg4xwv1RIj(BinaryWriter writer)
        {
            // startPos marks the header start, so the returned length includes the six header
            // bytes along with the properties.
            int startPos = (int)writer.BaseStream.Position;
            writer.Write((short)0x200);
            writer.Seek(2, SeekOrigin.Current);
            writer.Seek(4, SeekOrigin.Current);

            var opt = new ija(writer, ((Forms2OleControl)this).a);

            uint flags = 0;
            flags |= opt.h(31000, 4) ? 1u : 0;
            flags |= opt.h(31005, 4) ? 2u : 0;
            flags |= opt.h(31010, 4) ? 4u : 0;
            flags |= opt.h(31160, 4) ? 0x00000020u : 0;
            flags |= opt.h(31165, 4) ? 0x00000040u : 0;
            flags |= opt.h(31170, 4) ? 0x00000080u : 0;
            flags |= opt.h(31175, 4) ? 0x00000100u : 0;
            flags |= opt.h(31180, 4) ? 0x00000200u : 0;
            flags |= opt.h(31185, 4) ? 0x00000400u : 0;
            flags |= opt.h(31190, 4) ? 0x00000800u : 0;
            flags |= opt.h(31195, 4) ? 0x00001000u : 0;
            flags |= opt.h(31070, 2) ? 0x00002000u : 0;
            flags |= opt.h(31045, 1) ? 0x00004000u : 0;
            opt.e(4);
            flags |= opt.h(31025, 8) ? 0x00000008u : 0;
            opt.e(4);

            // The flag word sits before the property data in the stream but is only known after
            // every h call. It is therefore passed with startPos to opt.p at this point rather
            // than written in place.
            opt.p(startPos, flags);

            if ((flags & 0x2000) != 0)
                opt.m(B());

            return (uint)(writer.BaseStream.Position - startPos);
        }

        /// <summary>
        /// Gets the specific OLE control type.
        /// </summary>
        public override Forms2OleControlType Type { get { return Forms2OleControlType.SpinButton; } }

        [SpecialName]
        internal override Ria nypflhg7vgpvujfr2ufkjue4rldrbrw31RIy() { return Ria.SpinButton; }

        protected override string ClsidVirtual => "{79176FB0-B7F2-11CE-97EF-00AA006D2776}";
    }
}
