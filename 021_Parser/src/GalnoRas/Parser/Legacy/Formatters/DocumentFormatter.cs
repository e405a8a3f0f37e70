/*
 * An abstract factory for the text, list and table formatters of one output format. It also
 * carries a flag, fixed at construction, saying whether that format handles nested tables.
 * Subclasses decide what each Create method returns.
 */
using System;

namespace GalnoRas.Parser.Legacy.Formatters
{
    [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
    public abstract class DocumentFormatter
    {
        private readonly bool isNestedTablesSupported;

        protected DocumentFormatter(bool isNestedTablesSupported)
        {
            this.isNestedTablesSupported = isNestedTablesSupported;
        }

        public bool IsNestedTablesSupported
        {
            get { return isNestedTablesSupported; }
        }

        [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
        public abstract TextFormatter CreateTextFormatter();

        [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
        public abstract ListFormatter CreateListFormatter();

        [Obsolete("This class is obsolete and will be available till January 2020 (v20.1)")]
        public abstract TableFormatter CreateTableFormatter();
    }
}
