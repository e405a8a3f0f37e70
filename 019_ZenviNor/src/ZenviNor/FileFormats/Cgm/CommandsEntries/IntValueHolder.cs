/*
 * Mutable box for one int, set by the constructor or SetValue and read by GetValue, so holders of
 * the same reference share updates.
 */
namespace ZenviNor.FileFormats.Cgm.CommandsEntries
{
    internal sealed class IntValueHolder
    {
        private int storedValue;
        
        public IntValueHolder(int value)
        {
            SetValue(value);
        }
        
        public int GetValue()
        {
            return storedValue;
        }
        
        public void SetValue(int value)
        {
            storedValue = value;
        }
    }
}
