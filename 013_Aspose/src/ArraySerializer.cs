using System;
using System.IO;
using System.Reflection.Emit;

/// <summary>
/// Array serializer.
/// </summary>
internal sealed class ArraySerializer : ValueCodec
{
    /// <summary>
    /// Array type.
    /// </summary>
    readonly Type arrayType;

    /// <summary>
    /// Initializes a new instance of the <see cref="ArraySerializer"/> class.
    /// </summary>
    /// <param name="arrayType">Array type.</param>
    public ArraySerializer(Type arrayType)
    {
        this.arrayType = arrayType;
    }

    /// <inheritdoc/>
    public void WriteValue(object value, BinaryWriter writer)
    {
        Array array = value as Array;

        if (array == null)
        {
            // A length of -1 marks a null array; ReadValue returns null for any negative length,
            // so real lengths must stay non-negative.
            writer.Write(-1);
            return;
        }

        int length = array.Length;
        writer.Write(length);

        if (length > 0)
        {
            Type elementType = this.arrayType.GetElementType();
            for (int index = 0; index < length; index++)
            {
                // Each element is written with the declared element type, not its runtime type, so
                // ReadValue can read it back with the same type.
                ObjectSerializer.WriteObject(array.GetValue(index), elementType, writer);
            }
        }
    }

    /// <inheritdoc/>
    public object ReadValue(BinaryReader reader)
    {
        int length = reader.ReadInt32();

        if (length < 0)
        {
            return null;
        }

        // The array is created with the stored length before any element is read, so a corrupt
        // length allocates before the element reads can fail.
        Array array = (Array)Activator.CreateInstance(this.arrayType, new object[]
        {
            length
        });

        if (length > 0)
        {
            Type elementType = this.arrayType.GetElementType();

            // The stored type is an array type, so elementType can't be null.
            for (int index = 0; index < length; index++)
            {
                object item = ObjectSerializer.ReadObject(elementType, reader);
                array.SetValue(item, index);
            }
        }

        return array;
    }
}
