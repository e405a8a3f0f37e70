using System;

namespace SelneNo
{
    /// <summary>
    /// Represents a base class for all disposable selneno objects.
    /// </summary>
    [Serializable]
    public class DisposableObject:IDisposable
    {
        /// <summary>
        /// Set only after both release hooks have returned.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool Disposed
        {
            get
            {
                return this.disposed;
            }
        }

        /// <summary>
        /// Releases all managed and unmanaged resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Cleanup is already done at this point, so the garbage collector is told not to
            // finalize this object.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// If set to <c>true</c>, releases all, both managed and unmanaged resources; If <c>false</c>, releases only unmanaged resources.
        /// </param>
        /// <remarks>
        /// You must release all managed resources when <paramref name="disposing" /> is <c>true</c>.
        /// Only unmanaged resources can be released when <paramref name="disposing" /> is <c>false</c>.
        /// </remarks>
        private void Dispose(bool disposing)
        {
            // Repeat calls do nothing, so each hook runs at most once. If a hook throws, the flag
            // stays false and a later call runs the hooks again.
            if (this.disposed)
            {
                return;
            }

            // Managed resources are released before unmanaged ones. Managed ones are skipped when
            // the call does not come from Dispose().
            if (disposing)
            {
                this.ReleaseManagedResources();
            }
            this.ReleaseUnmanagedResources();
            this.disposed = true;
        }

        /// <summary>
        /// Releases the managed resources.
        /// </summary>
        protected virtual void ReleaseManagedResources()
        {
        }

        /// <summary>
        /// Releases the unmanaged resources.
        /// </summary>
        protected virtual void ReleaseUnmanagedResources()
        {
        }

        /// <summary>
        /// Assertions that object is not disposed.
        /// </summary>
        protected void VerifyNotDisposed()
        {
            // Derived members call this first so they fail with the type name once the object is
            // disposed.
            if (this.Disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
        }
    }
}
