/*
 * Writes an array to a BinaryWriter as an Int32 length followed by its elements, and reads that
 * layout back into a new array of the type given at construction. A length of -1 stands for a null
 * array. Each element goes through AE.d together with the array type's element type, so writing
 * and reading must use the same array type.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Aspose.Drawing
{
    internal sealed class ArraySerializer : DelegateSerializerBase
    {
        private readonly Type arrayType;

        public ArraySerializer(Type arrayType)
        {
            this.arrayType = arrayType;
        }

        public void WriteArray(object value, System.IO.BinaryWriter writer)
        {
            Array array = value as Array;
            if (array == null)
            {
                // A length of -1 lets ReadArray tell a null array from an empty one, which writes
                // 0 and no elements.
                writer.Write(-1);
            }
            else
            {
                int length = array.Length;
                writer.Write(length);
                if (length > 0)
                {
                    Type type = this.arrayType.GetElementType();
                    for (int index = 0; index < length; ++index)
                    {
                        AE.d(array.GetValue(index), type, writer);
                    }
                }
            }
        }

        public object ReadArray(System.IO.BinaryReader reader)
        {
            int length = reader.ReadInt32();
            if (length < 0)
            {
                return null;
            }

            // Activator with a single int argument creates an array of arrayType with that many
            // elements, which the loop then fills by index.
            Array array = (Array) Activator.CreateInstance(this.arrayType, length);
            if (length > 0)
            {
                Type type = this.arrayType.GetElementType();
                for (int index = 0; index < length; ++index)
                {
                    object obj = AE.d(type, reader);
                    array.SetValue(obj, index);
                }
            }

            return array;
        }
    }
}
