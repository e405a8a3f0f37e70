namespace ZenbeMex
{
    /// <summary>
    /// Base class for objects that can be copied member by member.
    /// </summary>
    internal abstract class ShallowCopyable
    {
        protected ShallowCopyable()
        {
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so reference fields in the copy point to the same
        /// objects as the original.
        /// </summary>
        internal ShallowCopyable Clone()
        {
            return (ShallowCopyable)MemberwiseClone();
        }
    }
}
