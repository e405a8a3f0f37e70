/*
 * Abstract base whose subclasses supply CreateContext and IsEnabled; IsValid and IsReady return
 * true unless a subclass overrides them.
 */
using System.Windows;
namespace ZenbeMex
{
    internal abstract class ProviderBase : ComponentBase2, bco
    {
        public abstract PathGroup CreateContext();

        public abstract bool IsEnabled { get; }

        /// <summary>
        /// Returns true.
        /// </summary>
        public virtual bool IsValid
        {
            get { return true; }
        }

        /// <summary>
        /// Returns true.
        /// </summary>
        public virtual bool IsReady
        {
            get { return true; }
        }
    }
}
