/*
 * Reads and writes a control's property record: an 8-byte header holding a 32-bit mask of present
 * properties, then fixed-size values, size fields and variable-length data, each tied to one mask
 * bit. The constructor fills a bja property bag through hja, c turns that bag into a
 * Forms2OleControl, and b writes a control's own bag back through ija. Property ids link the two
 * sides, for example 31290 as the control kind and 31300 as the name. Reader, writer and accessors
 * must agree on each id, byte count and bit.
 */
namespace ZenbeMex.Drawing.Ole
{
    internal sealed partial class Aja
    {
        private readonly bja properties = new bja();

        internal Aja(System.IO.BinaryReader reader)
        {
            // The first four header bytes are skipped; only the mask after them is used.
            reader.ReadUInt16();
            reader.ReadUInt16();

            Aja.a presentFlags = (Aja.a)reader.ReadUInt32();

            hja propertyReader = new hja(reader, properties);
            propertyReader.a = (uint)presentFlags;

            // Sizes of the first two variable fields come before the fixed values, while their
            // data comes after them. The 8-byte property 31026 under bit 256 sits between those
            // two groups of data.
            uint nameSize = propertyReader.g(1, 4);
            uint secondSize = propertyReader.g(2, 4);

            // Each call passes its mask bit, its byte count and the property id it fills; bit 1024
            // is used by neither reader nor writer.
            propertyReader.e(4, 4, 31265);
            propertyReader.e(8, 4, 31270);
            propertyReader.e(16, 4, 31275);
            propertyReader.e(32, 4, 31280);
            propertyReader.e(64, 2, 31285);
            propertyReader.e(128, 2, 31290);
            propertyReader.e(512, 2, 31295);

            uint thirdSize = propertyReader.g(2048, 4);
            uint fourthSize = propertyReader.g(4096, 4);
            uint fifthSize = propertyReader.g(8192, 4);
            uint sixthSize = propertyReader.g(16384, 4);

            propertyReader.i(1, nameSize, 31300);
            propertyReader.i(2, secondSize, 31305);

            propertyReader.f(256, 8, 31026);

            propertyReader.i(2048, thirdSize, 31310);
            propertyReader.i(4096, fourthSize, 31315);
            propertyReader.i(8192, fifthSize, 31320);
            propertyReader.i(16384, sixthSize, 31325);
            propertyReader.k(4);
        }

        internal static void b(System.IO.BinaryWriter writer, Forms2OleControl control)
        {
            // Two zero bytes plus six skipped bytes match the reader's 8-byte header. The mask is
            // only known after every property is written, so it goes to p together with
            // startPosition at the end.
            int startPosition = (int)writer.BaseStream.Position;
            writer.Write((ushort)0);

            writer.Seek(2, System.IO.SeekOrigin.Current);
            writer.Seek(4, System.IO.SeekOrigin.Current);

            ija propertyWriter = new ija(writer, control.a);

            // When the bag already holds the kind, it is refreshed from the control before
            // writing.
            if (control.a.l(31290))
            {
                control.a[31290] = control.nypflhg7vgpvujfr2ufkjue4rldrbrw31RIy();
            }

            uint flags = 0;

            // l is called for each variable field where the reader takes that field's size, so
            // these calls must keep their place relative to the fixed values.
            byte[] nameBytes = propertyWriter.l(control.Name);
            byte[] secondBytes = propertyWriter.l(control.j());

            // Each h or i call returns a bool that decides whether the matching mask bit is set.
            flags |= propertyWriter.h(31265, 4) ? 4u : 0;
            flags |= propertyWriter.h(31270, 4) ? 8u : 0;
            flags |= propertyWriter.h(31275, 4) ? 16u : 0;
            flags |= propertyWriter.h(31280, 4) ? 32u : 0;
            flags |= propertyWriter.h(31285, 2) ? 64u : 0;
            flags |= propertyWriter.h(31290, 2) ? 128u : 0;
            flags |= propertyWriter.h(31295, 2) ? 512u : 0;

            byte[] thirdBytes = propertyWriter.l(control.k());
            byte[] fourthBytes = propertyWriter.l(control.l());
            byte[] fifthBytes = propertyWriter.l(control.m());
            byte[] sixthBytes = propertyWriter.l(control.n());

            propertyWriter.e(4);

            flags |= propertyWriter.i(nameBytes, 4) ? 1u : 0;
            flags |= propertyWriter.i(secondBytes, 4) ? 2u : 0;
            flags |= propertyWriter.h(31026, 8) ? 256u : 0;
            flags |= propertyWriter.i(thirdBytes, 4) ? 2048u : 0;
            flags |= propertyWriter.i(fourthBytes, 4) ? 4096u : 0;
            flags |= propertyWriter.i(fifthBytes, 4) ? 8192u : 0;
            flags |= propertyWriter.i(sixthBytes, 4) ? 16384u : 0;

            propertyWriter.e(4);
            propertyWriter.p(startPosition, flags);
        }

        internal Forms2OleControl c()
        {
            // The new control takes its kind and name from properties 31290 and 31300, and then
            // the whole bag is copied into its a through v.
            Forms2OleControl control = Forms2OleControl.d(GetControlType(), GetName());
            GetProperties().v(control.a);
            return control;
        }

        /// <summary>
        /// An unknown kind throws InvalidOperationException with the kind in the message, so c
        /// fails for it.
        /// </summary>
        private static Forms2OleControlType ToControlType(Ria kind)
        {
            switch (kind)
            {
                case Ria.OptionButton: return Forms2OleControlType.OptionButton;
                case Ria.Label: return Forms2OleControlType.Label;
                case Ria.TextBox: return Forms2OleControlType.Textbox;
                case Ria.CheckBox: return Forms2OleControlType.CheckBox;
                case Ria.ToggleButton: return Forms2OleControlType.ToggleButton;
                case Ria.SpinButton: return Forms2OleControlType.SpinButton;
                case Ria.ComboBox: return Forms2OleControlType.ComboBox;
                case Ria.Frame: return Forms2OleControlType.Frame;
                case Ria.MultiPage: return Forms2OleControlType.MultiPage;
                case Ria.CommandButton: return Forms2OleControlType.CommandButton;
                case Ria.Image: return Forms2OleControlType.Image;
                case Ria.ScrollBar: return Forms2OleControlType.ScrollBar;
                case Ria.TabStrip: return Forms2OleControlType.TabStrip;
                case Ria.ListBox: return Forms2OleControlType.ListBox;
                case Ria.Form: return Forms2OleControlType.Form;
                default: throw new System.InvalidOperationException(string.Format(iEb.i(-613217933), kind));
            }
        }

        /// <summary>
        /// Property 31280 is unboxed as uint and then cast to int, so in an unchecked context
        /// values above int.MaxValue come back negative.
        /// </summary>
        internal int e()
        {
            return (int)((uint)properties.f(31280));
        }

        /// <summary>
        /// Property 31265 is read as an int and formatted with a format string from iEb.i.
        /// </summary>
        internal string f()
        {
            int value = (int)properties.f(31265);
            return string.Format(iEb.i(-613217894), value);
        }

        private Forms2OleControlType GetControlType()
        {
            return ToControlType(GetControlKind());
        }

        private string GetName()
        {
            return (string)properties.f(31300);
        }

        private Ria GetControlKind()
        {
            return (Ria)properties.f(31290);
        }

        private bja GetProperties()
        {
            return properties;
        }
    }
}
