/*
 * An AiDocument that also works as a stack of renderer binders. Every push, pop, peek, ranged pop
 * and count goes straight to a SynchronizedStack it owns, so the stack's behaviour, including what
 * happens when it is empty, is that of SynchronizedStack.
 */
namespace Aspose.PSD
{
    internal sealed class AwpCollection : AiDocument, IStack<IRendererBinder>
    {
        private readonly SynchronizedStack<IRendererBinder> items;

        #region Constructors
        public AwpCollection()
        {
            this.items = new SynchronizedStack<IRendererBinder>();
        }
        #endregion

        #region Implementation of IStack<IRendererBinder>

        public void Push(IRendererBinder item)
        {
            this.items.Push(item);
        }

        public IRendererBinder Pop()
        {
            return this.items.Pop();
        }

        public IRendererBinder Peek()
        {
            return this.items.Peek();
        }

        public IRendererBinder[] PopRange(int count)
        {
            return this.items.PopRange(count);
        }

        public int GetCount()
        {
            return this.items.GetCount();
        }
        #endregion
    }
}
