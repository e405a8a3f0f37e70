using System;

namespace Aspose.PSD
{
    /// <summary>
    /// Defines disposable object.
    /// </summary>
    [Serializable]
    public class DisposableObject : IDisposable
    {
        private bool disposed = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="DisposableObject"/> class.
        /// </summary>
        public DisposableObject()
        {
            
        }

        /// <summary>
        /// Finalizer path: passes false so only unmanaged resources are released, because managed
        /// objects may already have been finalized.
        /// </summary>
        ~DisposableObject()
        {
            Dispose(false);
        }

        /// <summary>
        /// Gets a value indicating whether disposed.
        /// </summary>
        public bool Disposed
        {
            get { return this.disposed; }
        }

        /// <summary>
        /// Calls the Dispose method to release all resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(disposing: true);
            // Cleanup has already run, so the finalizer is skipped.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose managed managed resources. 
        /// </summary>
        protected virtual void ReleaseManagedResources()
        {
        }

        /// <summary>
        /// Dispose unmanaged managed resources. 
        /// </summary>
        protected virtual void ReleaseUnmanagedResources()
        {
        }

        /// <summary>
        /// Verifies that object being not disposed.
        /// </summary>
        /// <exception cref="T:System.ObjectDisposedException">The object is disposed.</exception>
        protected void VerifyNotDisposed()
        {
            if (this.Disposed)
                throw new ObjectDisposedException(this.GetType().Name);
        }

        private void Dispose(bool disposing)
        {
            // Repeated calls do nothing.
            if (this.disposed)
                return;
            try
            {
                //release unmanaged resources;
                this.ReleaseUnmanagedResources();
                if (!disposing)
                    return;
                //release managed resources;
                this.ReleaseManagedResources();
            }
            finally
            {
                // Set in finally so that a throwing release hook still marks the object disposed,
                // and no hook ever runs twice.
                this.disposed = true;
            }
        }
    }
}
