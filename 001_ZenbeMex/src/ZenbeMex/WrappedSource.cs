/*
 * Pairs required inner cipher parameters with a RandomSource. The one-argument constructor uses
 * ObjectFactory.CreateDefault() as the random source. Both are checked for null when the object is
 * built, are fixed from then on, and are returned by the getters as they are.
 */
namespace ZenbeMex
{
    internal sealed class WrappedSource : ICipherParameters2
    {
        private readonly ICipherParameters2 innerSource;

        private readonly RandomSource random;

        public WrappedSource(ICipherParameters2 innerSource) : this(innerSource, ObjectFactory.CreateDefault())
        {
        }

        public WrappedSource(ICipherParameters2 innerSource, RandomSource random)
        {
            this.innerSource = innerSource ?? throw new System.ArgumentNullException(StringTable.Get(1246148385));
            this.random = random ?? throw new System.ArgumentNullException(StringTable.Get(1246148382));
        }

        public ICipherParameters2 GetInnerSource()
        {
            return innerSource;
        }

        public RandomSource GetOptions()
        {
            return random;
        }
    }
}
