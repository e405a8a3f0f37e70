/*
 * Converts between a FrameDescriptor and a fixed 14-byte binary record: two zero shorts, then
 * Position, Slot, Kind and a 32-bit Argument. The descriptor constructor packs the value kind and
 * its payload into Kind and Argument, adding any string title to a shared list and storing its
 * index in Argument. ToRecord unpacks them again and reads titles back from an IndexedList by that
 * index. Write and the BinaryReader constructor mirror each other field by field.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal sealed class FormatRecord
{
    internal int Position;
    internal int Slot;
    internal upa Kind;
    internal int Argument;

    internal FormatRecord(BinaryReader reader)
    {
        // The two leading shorts are read and dropped; Write emits zeros in their place, so a
        // written record reads back with the same four fields.
        reader.ReadInt16();
        reader.ReadInt16();

        // Position and Slot are read unsigned, so the short casts in Write round-trip values from
        // 0 to 65535.
        Position = reader.ReadUInt16();
        Slot = reader.ReadUInt16();
        Kind = (upa)reader.ReadInt16();
        Argument = reader.ReadInt32();
    }

    internal FormatRecord(FrameDescriptor descriptor, IList<string> strings)
    {
        Position = descriptor.Right;

        // A Bottom of 0 is stored as slot 255, and ToRecord turns 255 back into 0.
        Slot = descriptor.Bottom == 0 ? 255 : descriptor.Bottom;
        switch (descriptor.Image)
        {
            case ue.Null:
                {
                    Kind = upa.Constant;
                    Argument = -1;
                    return;
                }
            case ue.Boolean:
                {
                    Kind = upa.Boolean;
                    return;
                }
            case ue.Number:
                {
                    Kind = upa.Constant;
                    // For constants, the low three bits of Argument tag the payload kind and bits
                    // 16 and up hold the payload; e.g. Index 5 gives 5 << 16 | 3 = 0x50003.
                    Argument = descriptor.Index << 16 | 3;
                    return;
                }
            case ue.Error:
                {
                    Kind = upa.Constant;
                    // Style starts at bit 3 and Depth at bit 16; ToRecord reads Style back with a
                    // 13-bit mask and Depth with a 16-bit one.
                    Argument = descriptor.Depth << 16 | (int)descriptor.Style << 3 | 1;
                    return;
                }
            case ue.String:
                {
                    Kind = upa.Constant;
                    // The stored index is the list count before the Add, which is exactly where
                    // the title lands; with two strings already present the title goes to index 2
                    // and Argument is 0x20002.
                    Argument = strings.Count << 16 | 2;
                    strings.Add(descriptor.Title);
                    return;
                }
            case ue.Formula:
                {
                    // A formula keeps its Flags unchanged as Argument under Kind upa.String.
                    Kind = upa.String;
                    Argument = descriptor.Flags;
                    return;
                }
            default:
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2076343716));
                }
        }
    }

    /// <summary>
    /// Every field goes out as 16 bits except Argument, which is written as 32 bits, in the same
    /// order the reader expects.
    /// </summary>
    internal void Write(BinaryWriter writer)
    {
        writer.Write((short)0);
        writer.Write((short)0);

        writer.Write((short)Position);
        writer.Write((short)Slot);
        writer.Write((short)Kind);
        writer.Write(Argument);
    }

    /// <summary>
    /// Reverses the descriptor constructor. strings must hold the titles at the indexes that
    /// constructor recorded, because the String case indexes the list directly.
    /// </summary>
    internal FrameDescriptor ToRecord(IndexedList<string> strings)
    {
        FrameDescriptor result = new FrameDescriptor();

        result.Right = Position;
        result.Bottom = Slot == 255 ? 0 : Slot;

        switch (Kind)
        {
            case upa.Constant:
                {
                    // Only the low three bits select the constant kind; the unpacking shifts and
                    // masks mirror those used when packing.
                    switch ((rax)(Argument & 7))
                    {
                        case rax.ErrorValueIncluded:
                            {
                                result.Image = ue.Error;
                                result.Style = (ModuleKind)(Argument >> 3 & 8191);
                                result.Depth = Argument >> 16 & 65535;
                                break;
                            }
                        case rax.StringIndexIncluded:
                            {
                                result.Image = ue.String;
                                result.Title = strings[Argument >> 16 & 65535];
                                break;
                            }
                        case rax.NumberValueIncluded:
                            {
                                result.Image = ue.Number;
                                result.Index = Argument >> 16 & 65535;
                                break;
                            }
                        case rax.NoValue:
                            {
                                result.Image = ue.Null;
                                break;
                            }
                        default:
                            {
                                throw new InvalidOperationException(StringTable2.Lookup(-2076343687));
                            }
                    }
                    break;
                }
            case upa.String:
                {
                    result.Image = ue.Formula;
                    result.Flags = Argument;

                    break;
                }
            case upa.Boolean:
                {
                    result.Image = ue.Boolean;
                    break;
                }
            default:
                {
                    throw new InvalidOperationException(StringTable2.Lookup(-2076343712));
                }
        }
        return result;
    }
}
