/*
 * Abstract oFf subtype that passes a flag to its base and holds one hFF.
 */
namespace ZenbeMex.Shaping
{
    internal abstract class DFF : oFf
    {
        private readonly hFF source;

        internal DFF(bool flag, hFF source) : base(flag)
        {
            this.source = source;
        }

        /// <summary>
        /// Returns the hFF given to the constructor; the readonly field never changes.
        /// </summary>
        public hFF v()
        {
            return this.source;
        }
    }
}
