/*
 * Reads the body of a DWF Whip state object after the base fields and stores a variant, then marks
 * the object materialized. An ASCII token must name one of three fixed strings, which map to 1, 2
 * and 4. A binary token may carry any 16-bit value. Any other token kind throws.
 */
using System;

    internal sealed class DwfWhipStateObject : ZenviNor.FileFormats.Dwf.Whip.Objects.DwfWhipObject
    {
        ushort mVariant;


        internal ushort GetVariant()
        {
            return this.mVariant;
        }

        void SetVariant(ushort variant)
        {
            this.mVariant = variant;
        }

        internal override void ReadBody(WhipReader whipReader, IWhipDataReader reader)
        {
            base.ReadBody(whipReader, reader);

            var kind = whipReader.GetTokenKind();
            switch (kind)
            {
                case ObjectKind.Ascii:
                    {
                        // Anything other than the three expected names throws before a variant is
                        // set.
                        var mod = reader.ReadString(40, false);
                        if (string.Equals(mod, ResourceStrings2.GetString(-923367428)))
                            SetVariant(1);
                        else if (string.Equals(mod, ResourceStrings2.GetString(-923367465)))
                            SetVariant(2);
                        else if (string.Equals(mod, ResourceStrings2.GetString(-923367519)))
                            SetVariant(4);
                        else
                            throw new Exception(ResourceStrings2.GetString(-923368562));

                        whipReader.WriteTo(reader);
                    }
                    break;
                case ObjectKind.Binary:
                    {
                        // BitConverter reads these two bytes in the platform's byte order. The
                        // byte after them must be 0x7d, otherwise the read throws.
                        SetVariant(BitConverter.ToUInt16(reader.ReadBytes(2), 0));
                        if (reader.ReadBytes(1)[0] != 0x7d)
                            throw new Exception(ResourceStrings2.GetString(-923368597));
                    }
                    break;
                default:
                    throw new Exception(ResourceStrings2.GetString(-923368618));
            }

            // This line is reached only after a variant has been set without an exception.
            this.IsMaterialized = true;
        }
    }
