using System.Collections.Generic;

namespace GalnoRas.Conversion.Contracts
{
    /// <summary>
    /// Represents folder info object.
    /// </summary>
    public sealed class OlmFolderInfo : ValueObject
    {
        /// <summary>
        /// name is the full slash-separated path built by OlmDocumentInfo, such as "/ROOT/Inbox",
        /// not the bare folder name.
        /// </summary>
        internal OlmFolderInfo(string name, int itemsCount)
        {
            this.Name = name;
            this.ItemsCount = itemsCount;
        }

        /// <summary>
        /// Gets full name of folder with path.
        /// </summary>
        public string Name { get; }
        /// <summary>
        /// Gets the count of outlook folder items.
        /// </summary>
        public int ItemsCount { get; }

        /// <returns>A <see cref="T:System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // A path "/Inbox" with 12 items gives "/Inbox (12)". The count is formatted with the
            // current culture.
            return string.Format("{0} ({1})", Name, ItemsCount);
        }

#pragma warning disable IDE0002
#pragma warning disable S1168
        /// <returns>An enumerator that iterates through the collection of sub elements in the value object.</returns>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            // Two folder infos are equal only when both the path and the item count match.
            yield return this.Name;
            yield return this.ItemsCount;
        }
#pragma warning restore S1168
#pragma warning restore IDE0002

    }
}
