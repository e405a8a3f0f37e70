/*
 * Defines twenty fixed record kinds, each with an id, a bit size, a slot and a family, and looks
 * them up by an id read as a little-endian Int32. The ids run from 5 to 24. Ids 5–9 and 15–19 have
 * size 32, and 10–14 and 20–24 have size 24. Within each run of five the slots go 5, 10, 15, 20,
 * 25. Ids 5–14 use family zyk and ids 15–24 use zzb. For example, id 17 has size 32, slot 15 and
 * family zzb.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class RecordKind5
{
    private readonly int Id;
    private readonly int Size;
    private readonly int Slot;
    private readonly ItemKey2 Type;

    /// <summary>
    /// The parameter named Type is assigned to the field of the same name through this., which
    /// avoids self-assignment.
    /// </summary>
    internal RecordKind5(int id, int size, int slot, ItemKey2 Type)
    {
        this.Id = id;
        this.Size = size;
        this.Slot = slot;
        this.Type = Type;
    }

    /// <summary>
    /// Static initializers run in the order they are written, so these fields exist before byId is
    /// built below. If byId were declared above them, GetId would be called on null during type
    /// initialization.
    /// </summary>
    public static RecordKind5 Wide5Primary = new RecordKind5(5, 32, 5, ColorModes.zyk);

    public static RecordKind5 Wide6Primary = new RecordKind5(6, 32, 10, ColorModes.zyk);

    public static RecordKind5 Wide7Primary = new RecordKind5(7, 32, 15, ColorModes.zyk);

    public static RecordKind5 Wide8Primary = new RecordKind5(8, 32, 20, ColorModes.zyk);

    public static RecordKind5 Wide9Primary = new RecordKind5(9, 32, 25, ColorModes.zyk);

    public static RecordKind5 Narrow10Primary = new RecordKind5(10, 24, 5, ColorModes.zyk);

    public static RecordKind5 Narrow11Primary = new RecordKind5(11, 24, 10, ColorModes.zyk);

    public static RecordKind5 Narrow12Primary = new RecordKind5(12, 24, 15, ColorModes.zyk);

    public static RecordKind5 Narrow13Primary = new RecordKind5(13, 24, 20, ColorModes.zyk);

    public static RecordKind5 Narrow14Primary = new RecordKind5(14, 24, 25, ColorModes.zyk);

    public static RecordKind5 Wide15Secondary = new RecordKind5(15, 32, 5, ColorModes.zzb);

    public static RecordKind5 Wide16Secondary = new RecordKind5(16, 32, 10, ColorModes.zzb);

    public static RecordKind5 Wide17Secondary = new RecordKind5(17, 32, 15, ColorModes.zzb);

    public static RecordKind5 Wide18Secondary = new RecordKind5(18, 32, 20, ColorModes.zzb);

    public static RecordKind5 Wide19Secondary = new RecordKind5(19, 32, 25, ColorModes.zzb);

    public static RecordKind5 Narrow20Secondary = new RecordKind5(20, 24, 5, ColorModes.zzb);

    public static RecordKind5 Narrow21Secondary = new RecordKind5(21, 24, 10, ColorModes.zzb);

    public static RecordKind5 Narrow22Secondary = new RecordKind5(22, 24, 15, ColorModes.zzb);

    public static RecordKind5 Narrow23Secondary = new RecordKind5(23, 24, 20, ColorModes.zzb);

    public static RecordKind5 Narrow24Secondary = new RecordKind5(24, 24, 25, ColorModes.zzb);

    /// <summary>
    /// The collection initializer calls Add, so two kinds sharing an id would throw
    /// ArgumentException and the type would fail to initialize.
    /// </summary>
    private static Dictionary<int, RecordKind5> byId = new Dictionary<int, RecordKind5>
    {
        { Wide5Primary.GetId(), Wide5Primary },

        {
            Wide6Primary.GetId(),
            Wide6Primary
        },

        {
            Wide7Primary.GetId(),
            Wide7Primary
        },

        {
            Wide8Primary.GetId(),
            Wide8Primary
        },

        {
            Wide9Primary.GetId(),
            Wide9Primary
        },

        {
            Narrow10Primary.GetId(),
            Narrow10Primary
        },

        {
            Narrow11Primary.GetId(),
            Narrow11Primary
        },

        {
            Narrow12Primary.GetId(),
            Narrow12Primary
        },

        {
            Narrow13Primary.GetId(),
            Narrow13Primary
        },

        {
            Narrow14Primary.GetId(),
            Narrow14Primary
        },

        {
            Wide15Secondary.GetId(),
            Wide15Secondary
        },

        {
            Wide16Secondary.GetId(),
            Wide16Secondary
        },

        {
            Wide17Secondary.GetId(),
            Wide17Secondary
        },

        {
            Wide18Secondary.GetId(),
            Wide18Secondary
        },

        {
            Wide19Secondary.GetId(),
            Wide19Secondary
        },

        {
            Narrow20Secondary.GetId(),
            Narrow20Secondary
        },

        {
            Narrow21Secondary.GetId(),
            Narrow21Secondary
        },

        {
            Narrow22Secondary.GetId(),
            Narrow22Secondary
        },

        {
            Narrow23Secondary.GetId(),
            Narrow23Secondary
        },

        {
            Narrow24Secondary.GetId(),
            Narrow24Secondary
        }
    };

    internal static RecordKind5 Read(BinaryReader reader)
    {
        // Reads four bytes as a little-endian id. Ids outside 5–24, such as 4 or 25, throw
        // InvalidDataException with the id in the message.
        int id = BinaryReaderHelpers.ReadInt32LittleEndian(reader);
        if (!byId.TryGetValue(id, out var association))
            throw new InvalidDataException(string.Format(StringTable.cgza(1246113986), id));
        return association;
    }

    public ItemKey2 GetFamily()
    {
        // Returns the family that was passed to the constructor, either zyk or zzb.
        return Type;
    }

    public int GetSlot()
    {
        return Slot;
    }

    public int GetId()
    {
        return Id;
    }

    public int GetBits()
    {
        // Returns the size passed to the constructor, which is 32 or 24 for the kinds defined
        // here.
        return Size;
    }
}
