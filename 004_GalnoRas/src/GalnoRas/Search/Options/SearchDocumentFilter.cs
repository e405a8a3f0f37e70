namespace GalnoRas.Search.Options
{
    using System;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Represents a static class that creates search document filters.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class SearchDocumentFilter
    {
        /// <summary>
        /// Creates a file path regular expression filter.
        /// </summary>
        /// <param name="pattern">A regular expression pattern to match.</param>
        /// <returns>A search document filter.</returns>
        /// <exception cref="System.ArgumentNullException">The pattern is null.</exception>
        public static ISearchDocumentFilter CreateFilePathRegularExpression(string pattern)
        {
            // Passes RegexOptions.None, so the null check and filter creation happen only in the
            // two-argument overload.
            return CreateFilePathRegularExpression(pattern, RegexOptions.None);
        }

        /// <summary>
        /// Creates a file path regular expression filter.
        /// </summary>
        /// <param name="pattern">A regular expression pattern to match.</param>
        /// <param name="options">A bitwise combination of the enumeration values that modify the regular expression.</param>
        /// <returns>A search document filter.</returns>
        /// <exception cref="System.ArgumentNullException">The pattern is null.</exception>
        public static ISearchDocumentFilter CreateFilePathRegularExpression(string pattern, RegexOptions options)
        {
            // The null check happens here, before the regular expression filter is created.
            if (pattern == null)
                throw new ArgumentNullException("pattern");

            return new RegexDocumentFilter(pattern, options);
        }

        /// <summary>
        /// Creates a file extension filter.
        /// </summary>
        /// <param name="extensions">An array of file extensions without dots. For example, "PDF" or "DOCX".</param>
        /// <returns>A search document filter.</returns>
        /// <exception cref="System.ArgumentNullException">The extensions is null or an extension in it is null.</exception>
        /// <exception cref="System.ArgumentException">The extensions is empty.</exception>
        public static ISearchDocumentFilter CreateFileExtension(params string[] extensions)
        {
            if (extensions == null)
                throw new ArgumentNullException("extensions");

            if (extensions.Length == 0)
                throw new ArgumentException("There must be at least one extension in the array.", "extensions");

            for (var i = 0; i < extensions.Length; i++)
            {
                if (extensions[i] == null)
                    throw new ArgumentNullException("extensions");
            }

            // The filter keeps a copy of the array, so later changes to the caller's array cannot
            // alter it.
            return new ExtensionsFilter((string[])extensions.Clone());
        }

        /// <summary>
        /// Creates a search document filter which inverts output of the inner filter.
        /// </summary>
        /// <param name="innerFilter">An inner filter whose output is inverted.</param>
        /// <returns>A search document filter.</returns>
        /// <exception cref="System.ArgumentNullException">The innerFilter is null.</exception>
        public static ISearchDocumentFilter CreateNot(ISearchDocumentFilter innerFilter)
        {
            if (innerFilter == null)
                throw new ArgumentNullException("innerFilter");

            // The cast requires the filter to derive from DocumentFilter. Any other implementation
            // of the interface throws InvalidCastException here rather than ArgumentException.
            return new NegatedDocumentFilter((DocumentFilter)innerFilter);
        }

        /// <summary>
        /// Combines multiple filters with "AND" operator so that all of the filters must return true in order to let a document pass.
        /// </summary>
        /// <param name="filters">An array of search document filters.</param>
        /// <returns>A search document filter.</returns>
        /// <exception cref="System.ArgumentNullException">The filters is null or a filter in it is null.</exception>
        /// <exception cref="System.ArgumentException">The filters has less than two filters.</exception>
        public static ISearchDocumentFilter CreateAnd(params ISearchDocumentFilter[] filters)
        {
            if (filters == null)
                throw new ArgumentNullException("filters");

            // A single filter is rejected rather than wrapped. Callers pass it directly instead.
            if (filters.Length < 2)
                throw new ArgumentException("There must be at least two filters in the list.", "filters");

            // Every element is checked first because casting null to DocumentFilter does not
            // throw. Without this loop a null entry would end up inside the combined filter.
            for (var i = 0; i < filters.Length; i++)
            {
                if (filters[i] == null)
                    throw new ArgumentNullException("filters");
            }

            // The converted array is new, so replacing elements of the caller's array afterwards
            // does not affect the combination.
            return new CombinedDocumentFilter(ToArrayOfDocumentFilters(filters));
        }

        /// <summary>
        /// Combines multiple filters with "OR" operator so that one or more filters must return true in order to let a document pass.
        /// </summary>
        /// <param name="filters">An array of search document filters.</param>
        /// <returns>A search document filter.</returns>
        /// <exception cref="System.ArgumentNullException">The filters is null or a filter in it is null.</exception>
        /// <exception cref="System.ArgumentException">The filters has less than two filters.</exception>
        public static ISearchDocumentFilter CreateOr(params ISearchDocumentFilter[] filters)
        {
            if (filters == null)
                throw new ArgumentNullException("filters");

            if (filters.Length < 2)
                throw new ArgumentException("There must be at least two filters in the list.", "filters");

            for (var i = 0; i < filters.Length; i++)
            {
                if (filters[i] == null)
                    throw new ArgumentNullException("filters");
            }

            // Same checks as CreateAnd. Only the combining class differs.
            return new CombiningOrFilter(ToArrayOfDocumentFilters(filters));
        }

        /// <summary>
        /// Creates a document attribute filter so that all of the attributes in the specified list must be present in a document.
        /// </summary>
        /// <param name="attributes">An array of document attributes.</param>
        /// <returns>A search document filter.</returns>
        /// <exception cref="System.ArgumentNullException">The attributes is null or an attribute in it is null.</exception>
        /// <exception cref="System.ArgumentException">The attributes is empty.</exception>
        public static ISearchDocumentFilter CreateAttribute(params string[] attributes)
        {
            if (attributes == null)
                throw new ArgumentNullException("attributes");

            if (attributes.Length == 0)
                throw new ArgumentException("There must be at least one attribute in the array.", "attributes");

            for (var i = 0; i < attributes.Length; i++)
            {
                if (attributes[i] == null)
                    throw new ArgumentNullException("attributes");
            }

            // The filter keeps a copy of the array, so later changes to the caller's array cannot
            // alter it.
            return new AttributeDocumentFilter((string[])attributes.Clone());
        }

        /// <summary>
        /// Converts array of interfaces to array of document filter classes.
        /// </summary>
        private static DocumentFilter[] ToArrayOfDocumentFilters(ISearchDocumentFilter[] filters)
        {
            // Each element is cast separately into a new array, because an interface array cannot
            // be reinterpreted as a DocumentFilter array.
            var declaredFilters = new DocumentFilter[filters.Length];
            for (var i = 0; i < filters.Length; i++)
            {
                // An element that does not derive from DocumentFilter throws InvalidCastException.
                // Null elements pass through as null, so callers reject them beforehand.
                declaredFilters[i] = (DocumentFilter)filters[i];
            }

            return declaredFilters;
        }
    }
}
