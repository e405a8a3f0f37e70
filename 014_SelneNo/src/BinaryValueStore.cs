using System;
using System.IO;

/// <summary>
/// Provides methods to load and save typed values in a stream.
/// </summary>
internal sealed class BinaryValueStore
{
    private readonly BinaryReader mStreamReader;

    /// <summary>
    /// In-file position of the value
    /// </summary>
    private long mPosition;

    /// <summary>
    /// Type of the value
    /// </summary>
    private Type mValueType;

    private Notifier<long> mSavedToStream;

    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryValueStore"/> class.
    /// </summary>
    /// <param name="reader">The value reader.</param>
    public BinaryValueStore(BinaryReader reader)
    {
        this.mStreamReader = reader;
    }

    /// <summary>
    /// Reads the actual value from the stream.
    /// </summary>
    /// <returns>Actual value.</returns>
    public object ReadValue()
    {
        return this.GetValue();
    }

    /// <summary>
    /// Saves a new value to the stream.
    /// </summary>
    /// <param name="value">Value to store.</param>
    public void WriteValue(object value)
    {
        this.SetValue(value);
    }

    /// <summary>
    /// Sets position of the value in stream, and type of the value.
    /// </summary>
    /// <param name="position">Position in the stream.</param>
    /// <param name="valueType">Type of the value.</param>
    public void Bind(long position, Type valueType)
    {
        this.mPosition = position;
        if (valueType != null)
        {
            this.mValueType = valueType;
        }
    }

    public void SetOffsetCallback(Notifier<long> loadedToElement)
    {
        this.mSavedToStream = loadedToElement;
    }
    /// <summary>
    /// Gets actual value
    /// </summary>
    /// <returns>Actual value.</returns>
    private object GetValue()
    {
        if (this.mValueType == null)
        {
            return null;
        }

        Stream bitmapStream = this.mStreamReader.BaseStream;
        long oldPosition = bitmapStream.Position;
        try
        {
            bitmapStream.Position = this.mPosition;
            return TypedObjectSerializer.Deserialize(this.mValueType, this.mStreamReader);
        }
        finally
        {
            bitmapStream.Position = oldPosition;
        }
    }

    /// <summary>
    /// Stores new value
    /// </summary>
    /// <param name="value">Value to store.</param>
    private void SetValue(object value)
    {
        if (this.mValueType == null)
        {
            throw new NullReferenceException("Cannot set value when type is unknown");
        }

        Stream bitmapStream = this.mStreamReader.BaseStream;
        long prevPosition = bitmapStream.Position;
        bitmapStream.Position = bitmapStream.Length;
        this.mPosition = bitmapStream.Position;
        TypedObjectSerializer.Serialize(value, this.mValueType, new BinaryWriter(bitmapStream));

        bitmapStream.Position = prevPosition;

        Notifier<long> loadedToElement = this.mSavedToStream;
        if (loadedToElement != null)
        {
            loadedToElement.Invoke(this.mPosition);
        }
    }

}
