#pragma warning disable 1591

using System;
using System.Collections.Generic;
using GalnoRas.Parser.Templates;

namespace GalnoRas.Parser.Data
{
    /// <summary>
    /// Document data per page.
    /// </summary>
    /// <inheritdoc cref="DocumentData"/>
    public sealed class DocumentPageData : DocumentData
    {
        private int pageIndex;

        /// <summary>
        /// pageIndex is stored as given and is not checked against the fields' own page indexes.
        /// </summary>
        public DocumentPageData(Template template, IEnumerable<FieldData> fields, Int32 pageIndex)
            : base(template, fields)
        {
            this.pageIndex = pageIndex;
        }

        /// <summary>
        /// Gets index of source page. Index is 0-based.
        /// </summary>
        /// <value>
        /// 0-based page index.
        /// </value>
        public int PageIndex
        {
            get { return this.pageIndex; }
        }
    }
}
