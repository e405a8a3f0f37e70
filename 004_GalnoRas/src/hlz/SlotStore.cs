/*
 * Keeps integer-keyed slots of object arrays and offers typed accessors for particular keys.
 * Writers create the array on first use. Serialization hands the whole store to DictionaryCodec
 * through a big-endian writer backed by a memory stream.
 */
using System.Collections.Generic;
using System.IO;

namespace hlz
{
    internal sealed partial class SlotStore
    {
        private readonly Dictionary<int, object[]> slots;

        public SlotStore(Dictionary<int, object[]> slots)
        {
            // Keeps the caller's dictionary by reference, so changes show up on both sides.
            this.slots = slots;
        }

        /// <summary>
        /// Serializes the whole store on every call just to measure its length.
        /// </summary>
        public int GetSerializedLength()
        {
            return Serialize().Length;
        }

        public byte[] Serialize()
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BigEndianWriter writer = new BigEndianWriter(memoryStream);
                this.WriteTo(writer);
                return memoryStream.ToArray();
            }
        }

        public void WriteTo(BigEndianWriter writer)
        {
            DictionaryCodec.Encode(writer, this);
        }

        public Dictionary<int, object[]> GetSlots()
        {
            return slots;
        }

        public int GetSlot16()
        {
            return ReadSlot(16, 0, 0);
        }

        public void SetSlot16(int value)
        {
            WriteSlot(16, value);
        }

        public void RemoveSlot16()
        {
            RemoveSlot(16);
        }

        public int GetSlot15()
        {
            return ReadSlot(15, 0, 0);
        }

        public void SetSlot15(int value)
        {
            WriteSlot(15, value);
        }

        public void RemoveSlot15()
        {
            RemoveSlot(15);
        }

        public int GetSlot17()
        {
            return ReadSlot(17, 0, 0);
        }

        public void SetSlot17(int value)
        {
            WriteSlot(17, value);
        }

        public int GetSlot18First()
        {
            return ReadSlot(18, 1, 0);
        }

        /// <summary>
        /// Key 18 holds a two-slot array. This setter writes index 1 and SetSlot18First writes
        /// index 0, and either one creates the array when it is missing.
        /// </summary>
        public void SetSlot18Second(int value)
        {
            WriteSlot(18, value, 1, 2);
        }

        public int GetSlot18Base()
        {
            return ReadSlot(18, 0, 0);
        }

        public void SetSlot18First(int value)
        {
            WriteSlot(18, value, 0, 2);
        }

        public void RemoveSlot18()
        {
            RemoveSlot(18);
        }

        /// <summary>
        /// Checks only whether the key exists, not what its array contains.
        /// </summary>
        public bool HasSlot1230()
        {
            return slots.ContainsKey(1230);
        }

        public int GetSlot19()
        {
            return ReadSlot(19, 0, 0);
        }

        public void SetSlot19(int value)
        {
            WriteSlot(19, value);
        }

        public void RemoveSlot19()
        {
            RemoveSlot(19);
        }

        public int GetSlot1236()
        {
            return ReadSlot(1236, 0, 0);
        }

        public void SetSlot1236(int value)
        {
            WriteSlot(1236, value);
        }

        public int GetSlot1237()
        {
            return ReadSlot(1237, 0, 0);
        }

        public void SetSlot1237(int value)
        {
            WriteSlot(1237, value);
        }

        public int GetSlot1206Third()
        {
            return ReadSlot(1206, 0, 2);
        }

        private void CreateSlot(int key, int size)
        {
            slots[key] = new object[size];
        }

        private void RemoveSlot(int key)
        {
            slots.Remove(key);
        }

        /// <summary>
        /// An array already stored under the key is reused whatever its length, so index must fit
        /// that array. A new array has size slots, and the unwritten ones stay null.
        /// </summary>
        private void WriteSlot(int key, int value, int index, int size)
        {
            if (!slots.ContainsKey(key))
            {
                CreateSlot(key, size);
            }
            slots[key][index] = value;
        }

        /// <summary>
        /// Single-value slots use a one-element array and write index 0.
        /// </summary>
        private void WriteSlot(int key, int value)
        {
            WriteSlot(key, value, 0, 1);
        }
    }
}
