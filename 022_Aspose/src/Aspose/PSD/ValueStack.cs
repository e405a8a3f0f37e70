/*
 * An evaluation stack of ints and doubles kept in separate typed arrays. For each stack slot,
 * types records which array holds the value and indices records its position there, so pops and
 * lookups by depth can find it. Pops take the value from the array named by the pop method, not by
 * the recorded type; only PopNumber and GetValueAt check the type.
 */
namespace Aspose.PSD
{
    internal sealed class ValueStack
    {
        private double[] doubles;
        private int doubleTop;
        private int[] ints;
        private int intTop;
        private string[] strings;
        private int stringTop;
        private ReadMode[] types;
        private int top;
        private byte[] indices;
        public ValueStack() 
        {
            // These are the starting capacities. Reset clears only the counters, so the arrays
            // keep their size and old contents.
            this.strings = new string[10];
            this.doubles = new double[100];
            this.ints = new int[100];
            this.types = new ReadMode[100];
            this.indices = new byte[100];
            this.Reset();
        }
        public int GetCount() 
        {
            // The top index starts at -1, so an empty stack reports 0.
            return this.top + 1;
        }
        public void Reset()
        {
            this.doubleTop = -1;
            this.intTop = -1;
            this.stringTop = -1;
            this.top = -1;
        }
        public void PushDouble(double a)
        {
            this.EnsureDoubleCapacity();
            // When every slot is in use, the slot arrays are doubled before the push writes the
            // next one.
            if (this.top + 1 >= this.types.Length)
            {
                this.EnsureTypeCapacity(2 * this.types.Length);
            }
            this.top++;
            this.doubleTop++;
            this.doubles[this.doubleTop] = a;
            this.types[this.top] = ReadMode.Double; 
            this.indices[this.top] = (byte)this.doubleTop;
        }
        public void PushInt(int a)
        {
            this.EnsureIntCapacity();
            if (this.top + 1 >= this.types.Length)
            {
                this.EnsureTypeCapacity(2 * this.types.Length);
            }
            this.top++;
            this.intTop++;
            this.ints[this.intTop] = a;
            this.types[this.top] = ReadMode.Int; 
            this.indices[this.top] = (byte)this.intTop;
        }
        public ReadMode PeekType()
        {
            return this.types[this.top];
        }
        public ReadMode PeekTypeAt(int a)
        {
            // a counts down from the top: 0 is the top slot and 1 is the one below it. A position
            // deeper than the stack throws IndexOutOfRangeException.
            if (this.top-a >= 0)
            {
                return this.types[this.top-a];
            }

            throw new System.IndexOutOfRangeException();
        }
        public double PopNumber()
        {
            // Turns whichever number is on top into a double; any other recorded type throws
            // InterpreterException.
            switch (this.PeekType())
            {
                case ReadMode.Int:
                    return (double)this.PopInt();
                case ReadMode.Double: 
                    return this.PopDouble();
                default:
                    throw new InterpreterException(StringTable.DecodeString(2109482007));
            }
        }
        public int PopInt()
        {
            // Assumes the top slot holds an int; the type is not checked.
            this.top--;
            return this.ints[this.intTop--];
        }
        public double PopDouble()
        {
            this.top--;
            return this.doubles[this.doubleTop--];
        }
        public string PopString()
        {
            this.top--;
            return this.strings[this.stringTop--];
        }
        public double GetValueAt(int a)
        {
            // After pushing int 5 and then double 2.5, types is Int, Double and indices is 0, 0.
            // GetValueAt(1) therefore finds ints[0] and returns 5.0.
            int index = this.top - a;
            ReadMode type = this.types[index];
            int num = this.indices[index];
            switch (type)
            {
                case ReadMode.Int:
                    return (double)this.ints[num];
                case ReadMode.Double: 
                    return this.doubles[num];
                default:
                    throw new InterpreterException(StringTable.DecodeString(2109482007));
            }
        }
        private void EnsureDoubleCapacity()
        {
            // Doubles the array when it is full and also lifts the slot arrays to at least that
            // length.
            if (this.doubleTop + 1 >= this.doubles.Length)
            {
                double[] array = new double[this.doubles.Length * 2];
                for (int i = 0; i < this.doubles.Length; i++)
                {
                    array[i] = this.doubles[i];
                }

                this.doubles = array;
                this.EnsureTypeCapacity(this.doubles.Length);
            }
        }
        private void EnsureIntCapacity()
        {
            if (this.intTop + 1 >= this.ints.Length)
            {
                int[] array = new int[this.ints.Length * 2];
                for (int i = 0; i < this.ints.Length; i++)
                {
                    array[i] = this.ints[i];
                }

                this.ints = array;
                this.EnsureTypeCapacity(this.ints.Length);
            }
        }
        private void EnsureTypeCapacity(int a)
        {
            // Only ever grows: a request no larger than the current length leaves both slot arrays
            // untouched. The copy keeps types and indices aligned.
            if (a > this.types.Length)
            {
                ReadMode[] array = new ReadMode[a];
                for (int i = 0; i < this.types.Length; i++)
                {
                    array[i] = this.types[i];
                }

                this.types = array;
                byte[] array3 = new byte[a];
                for (int k = 0; k < this.indices.Length; k++)
                {
                    array3[k] = this.indices[k];
                }

                this.indices = array3;
            }
        }
    }
}
