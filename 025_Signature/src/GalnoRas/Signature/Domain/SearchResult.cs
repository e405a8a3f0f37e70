using System.Collections.Generic;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Search result class
    /// </summary>
    public class SearchResult : IEnumerable<BaseSignature>
    {
        public SearchResult()
        {
            // The list is created once and the setter is private, so Signatures is never null.
            Signatures = new List<BaseSignature>();
        }

        /// <summary>
        /// Gets or sets the signatures.
        /// </summary>
        /// <value>
        /// Data.
        /// </value>
        public List<BaseSignature> Signatures { get;  private set; }

        /// <summary>
        /// Adds the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        public void Add(BaseSignature data)
        {
            // No null check is made, so a null entry is stored as given.
            this.Signatures.Add(data);
        }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<BaseSignature> GetEnumerator()
        {
            // Modifying the list while it is being enumerated makes the List enumerator throw
            // InvalidOperationException.
            return (IEnumerator<BaseSignature>)Signatures.GetEnumerator();
        }

        #endregion
    }
}
