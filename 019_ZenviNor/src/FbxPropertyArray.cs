/*
 * Presents a fixed number of FBX property readers as a numeric array whose element getters read
 * the property at an index through one shared reader. The slots are sized at construction and
 * filled one by one with SetItem before values are read. The Open*Reader methods choose by file
 * version. For 6.0 and 6.1 they build a cursor over every slot. For the listed 7.x versions they
 * hand over the array read of the first property alone. Any other version throws
 * NotSupportedException.
 */
using System;
using ZenviNor.FileFormats.Fbx;

internal sealed class FbxPropertyArray : NumericArrayBase
{
    /// <summary>
    /// Every property read goes through this one reader, whether it comes from a Get method, an
    /// indexer wrapper or a cursor.
    /// </summary>
    private readonly BinaryStreamReader7 reader;
    private readonly FbxVersion version;
    /// <summary>
    /// Slots start out null and are filled with SetItem, so reading a slot that was never set
    /// throws NullReferenceException.
    /// </summary>
    private readonly FbxPropertyReader[] properties;

    /// <summary>
    /// count fixes Length() for the life of the object, and a negative count makes the array
    /// allocation throw OverflowException.
    /// </summary>
    public FbxPropertyArray(BinaryStreamReader7 reader, int count, FbxVersion version)
    {
        this.reader = reader;
        this.version = version;
        this.properties = new FbxPropertyReader[count];
    }

    /// <summary>
    /// Counts all slots fixed at construction, whether or not they have been set.
    /// </summary>
    [System.Runtime.CompilerServices.SpecialName]
    public override int Length()
    {
        return properties.Length;
    }

    /// <summary>
    /// Each access builds a new ScalarTextWriter around the slot's property and the shared reader.
    /// </summary>
    public override IFlaggedWriter this[int index]
    {
        get
        {
            return new ScalarTextWriter(reader, properties[index]);
        }
    }

    public void SetItem(int index, FbxPropertyReader property)
    {
        properties[index] = property;
    }

    /// <summary>
    /// Each Get method reads the property at index through the shared reader, and an index outside
    /// the slots throws IndexOutOfRangeException.
    /// </summary>
    public override ByteCharacter GetObject(int index)
    {
        return properties[index].ReadId(reader);
    }

    public override double GetDouble(int index)
    {
        return properties[index].ReadDouble(reader);
    }

    public override float GetSingle(int index)
    {
        return properties[index].ReadFloat(reader);
    }

    public override int GetInt32(int index)
    {
        return properties[index].ReadInt(reader);
    }

    public override long GetInt64(int index)
    {
        return properties[index].ReadLong(reader);
    }

    public override short GetInt16(int index)
    {
        return properties[index].ReadShort(reader);
    }

    public override byte[] GetBytes(int index)
    {
        return properties[index].ReadBytes(reader);
    }

    public override string GetString(int index)
    {
        return properties[index].ReadString(reader);
    }

    /// <summary>
    /// For 7.x only properties[0] is read and Length() is not consulted, so with zero slots that
    /// index access throws IndexOutOfRangeException.
    /// </summary>
    public override IDataCursor<ByteCharacter> OpenObjectReader()
    {
        switch (version)
        {
            case FbxVersion.v6_0:
            case FbxVersion.v6_1:
                // For 6.0 and 6.1 the cursor is built from the slot count and a delegate that
                // reads one property per index.
                return new SequenceEnumerator<ByteCharacter>(Length(), new Generator<ByteCharacter>(ReadObjectAt));
            case FbxVersion.v7_0:
            case FbxVersion.v7_1:
            case FbxVersion.v7_2:
            case FbxVersion.v7_3:
            case FbxVersion.v7_4:
            case FbxVersion.v7_5:
            case FbxVersion.v7_7:
                return properties[0].ReadIdArray(reader);
            default:
                throw new System.NotSupportedException();
        }
    }

    public override IDataCursor<double> OpenDoubleReader()
    {
        switch (version)
        {
            case FbxVersion.v6_0:
            case FbxVersion.v6_1:
                return new SequenceEnumerator<double>(Length(), new Generator<double>(ReadDoubleAt));
            case FbxVersion.v7_0:
            case FbxVersion.v7_1:
            case FbxVersion.v7_2:
            case FbxVersion.v7_3:
            case FbxVersion.v7_4:
            case FbxVersion.v7_5:
            case FbxVersion.v7_7:
                return properties[0].ReadDoubleArray(reader);
            default:
                throw new System.NotSupportedException();
        }
    }

    public override IDataCursor<float> OpenSingleReader()
    {
        switch (version)
        {
            case FbxVersion.v6_0:
            case FbxVersion.v6_1:
                return new SequenceEnumerator<float>(Length(), new Generator<float>(ReadSingleAt));
            case FbxVersion.v7_0:
            case FbxVersion.v7_1:
            case FbxVersion.v7_2:
            case FbxVersion.v7_3:
            case FbxVersion.v7_4:
            case FbxVersion.v7_5:
            case FbxVersion.v7_7:
                return properties[0].ReadFloatArray(reader);
            default:
                throw new System.NotSupportedException();
        }
    }

    public override IDataCursor<int> OpenInt32Reader()
    {
        switch (version)
        {
            case FbxVersion.v6_0:
            case FbxVersion.v6_1:
                return new SequenceEnumerator<int>(Length(), new Generator<int>(ReadInt32At));
            case FbxVersion.v7_0:
            case FbxVersion.v7_1:
            case FbxVersion.v7_2:
            case FbxVersion.v7_3:
            case FbxVersion.v7_4:
            case FbxVersion.v7_5:
            case FbxVersion.v7_7:
                return properties[0].ReadIntArray(reader);
            default:
                throw new System.NotSupportedException();
        }
    }

    public override IDataCursor<long> OpenInt64Reader()
    {
        switch (version)
        {
            case FbxVersion.v6_0:
            case FbxVersion.v6_1:
                return new SequenceEnumerator<long>(Length(), new Generator<long>(ReadInt64At));
            case FbxVersion.v7_0:
            case FbxVersion.v7_1:
            case FbxVersion.v7_2:
            case FbxVersion.v7_3:
            case FbxVersion.v7_4:
            case FbxVersion.v7_5:
            case FbxVersion.v7_7:
                return properties[0].ReadLongArray(reader);
            default:
                throw new System.NotSupportedException();
        }
    }

    /// <summary>
    /// These helpers are the per-index read targets for the Generator delegates in the 6.x branches
    /// and match the public Get methods.
    /// </summary>
    private ByteCharacter ReadObjectAt(int index)
    {
        return properties[index].ReadId(reader);
    }

    private double ReadDoubleAt(int index)
    {
        return properties[index].ReadDouble(reader);
    }

    private float ReadSingleAt(int index)
    {
        return properties[index].ReadFloat(reader);
    }

    private int ReadInt32At(int index)
    {
        return properties[index].ReadInt(reader);
    }

    private long ReadInt64At(int index)
    {
        return properties[index].ReadLong(reader);
    }
}
