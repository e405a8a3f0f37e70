/*
 * Records a start and end window into a StreamContainer, which composite pieces read from and
 * write to. The setters check each new bound against the container's current length and throw
 * FrameworkException outside 0..Length.
 */
#pragma warning disable CS1718, CS1720, CS0169, CS8601, CS8602, CS8604, CS8618, CS0162, CS0414, CS8321, CS8625, CS8632, CS1591, CS8622, CS8524, CS8509, CS8600, CS1570, CS1571
#pragma warning disable 1591
internal sealed partial class CompositeStream
{
    internal sealed class BackingRange
    {
        private readonly ZenviNor.StreamContainer source;

        private int sourceStart;

        private int sourceEnd;
        /// <summary>
        /// The constructor does no range check, unlike the setters.
        /// </summary>
        public BackingRange(ZenviNor.StreamContainer source, int sourceStart, int sourceEnd)
        {
            this.source = source;
            this.sourceStart = sourceStart;
            this.sourceEnd = sourceEnd;
        }

        public ZenviNor.StreamContainer GetSource()
        {
            return source;
        }

        public int GetSourceStart()
        {
            return sourceStart;
        }

        public void SetSourceStart(int value)
        {
            if (value < 0 || value > source.Length)
            {
                throw new ZenviNor.CadExceptions.FrameworkException(string.Format(ResourceStrings2.GetString(-923739588), (object)value));
            }

            sourceStart = value;
        }

        public int GetSourceEnd()
        {
            return sourceEnd;
        }

        public void SetSourceEnd(int value)
        {
            if (value < 0 || value > source.Length)
            {
                throw new ZenviNor.CadExceptions.FrameworkException(string.Format(ResourceStrings2.GetString(-923739588), (object)value));
            }

            // Moving the end below the start drags the start down with it, so the window never has
            // negative size; e.g. window 10..20 and SetSourceEnd(4) leaves 4..4.
            if (value < sourceStart)
            {
                sourceStart = value;
            }

            sourceEnd = value;
        }
    }
}
