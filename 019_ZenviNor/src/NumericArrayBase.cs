internal abstract class NumericArrayBase
{
    /// <summary>
    /// Gets the data length.
    /// </summary>
    public abstract int Length();

    public abstract IFlaggedWriter this[int index] { get; }

    public abstract ByteCharacter GetObject(int position);

    /// <summary>
    /// Gets the double data at the position
    /// </summary>
    /// <param name="position">Stream position</param>
    /// <returns>Double data</returns>
    public abstract double GetDouble(int position);

    /// <summary>
    /// Gets the float data at the position
    /// </summary>
    /// <param name="position">Stream position</param>
    /// <returns>Float data</returns>
    public abstract float GetSingle(int position);

    /// <summary>
    /// Gets the int data at the position
    /// </summary>
    /// <param name="position">Stream position</param>
    /// <returns>Int data</returns>
    public abstract int GetInt32(int position);

    /// <summary>
    /// Gets the long data at the position
    /// </summary>
    /// <param name="position">Stream position</param>
    /// <returns>Long data</returns>
    public abstract long GetInt64(int position);

    /// <summary>
    /// Gets the short data at the position
    /// </summary>
    /// <param name="position">Stream position</param>
    /// <returns>Short data</returns>
    public abstract short GetInt16(int position);

    /// <summary>
    /// Gets the raw data byte array
    /// </summary>
    /// <param name="position">Stream position</param>
    /// <returns>Raw data</returns>
    public abstract byte[] GetBytes(int position);

    /// <summary>
    /// Gets the text at the specified position.
    /// </summary>
    /// <param name="position">Stream position</param>
    public abstract string GetString(int position);

    public abstract IDataCursor<ByteCharacter> OpenObjectReader();

    public abstract IDataCursor<double> OpenDoubleReader();

    public abstract IDataCursor<float> OpenSingleReader();

    public abstract IDataCursor<int> OpenInt32Reader();

    public abstract IDataCursor<long> OpenInt64Reader();

    /// <summary>
    /// Reads the values as pairs.
    /// </summary>
    public Vector24[] ReadPairs()
    {
        using (IDataCursor<float> coords = OpenSingleReader())
        {
            Vector24[] result = new Vector24[coords.ColumnCount() / 2];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new Vector24(coords.ReadCurrent(), coords.ReadCurrent());
            }

            return result;
        }
    }

    /// <summary>
    /// Reads the values as triples.
    /// </summary>
    public Vector33[] ReadTriples()
    {
        using (IDataCursor<float> coords = OpenSingleReader())
        {
            Vector33[] result = new Vector33[coords.ColumnCount() / 3];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new Vector33(coords.ReadCurrent(), coords.ReadCurrent(), coords.ReadCurrent());
            }

            return result;
        }
    }

    /// <summary>
    /// Reads the values as quads.
    /// </summary>
    public ColorRgba[] ReadQuads()
    {
        using (IDataCursor<float> coords = OpenSingleReader())
        {
            ColorRgba[] result = new ColorRgba[coords.ColumnCount() / 4];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = new ColorRgba(coords.ReadCurrent(), coords.ReadCurrent(), coords.ReadCurrent(), coords.ReadCurrent());
            }

            return result;
        }
    }
}
