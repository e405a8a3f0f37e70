namespace GalnoRas.Comparison.Result
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    using GalnoRas.Comparison.Options;

    /// <summary>
    /// Provides change info
    /// </summary>
    [ComVisible(false)]
    public class ChangeInfo
    {
        #region Fields

        /// <summary>
        /// Each backing field is hidden from the debugger so only the matching property is shown,
        /// not the same value twice.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int id;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ComparisonAction comparisonAction;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PageInfo pageInfo;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Rectangle box;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string text;
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private StyleChangeInfo[] styleChanges;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> authors;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ChangeType changeType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string targetText;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string sourceText;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string componentType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _externalId;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets change identifier
        /// </summary>        
        public int Id
        {
            get
            {
                return this.id;
            }
            // Id is publicly writable despite its summary; nothing here checks for duplicate ids.
            set
            {
                this.id = value;
            }
        }

        /// <summary>
        /// Gets or sets comparison action
        /// </summary>
        /// <value>
        /// The comparison action.
        /// </value>
        public ComparisonAction ComparisonAction
        {
            get
            {
                return this.comparisonAction;
            }

            set
            {
                this.comparisonAction = value;
            }
        }

        /// <summary>
        /// Gets changed item page
        /// </summary>
        public PageInfo PageInfo
        {
            // PageInfo and Box are stored as given, with no check that the box lies on that page.
            get
            {
                return this.pageInfo;
            }
            set
            {
                this.pageInfo = value;
            }
        }

        /// <summary>
        /// Gets the bounding rectangle
        /// </summary>        
        public Rectangle Box
        {
            get
            {
                return this.box;
            }
            set
            {
                this.box = value;
            }
        }

        /// <summary>
        /// Gets the changed text
        /// </summary>        
        public string Text
        {
            // Text, SourceText and TargetText are separate fields; setting one never updates the
            // others.
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        /// <summary>
        /// Gets text styles updates collection
        /// </summary>
        public StyleChangeInfo[] StyleChanges
        {
            // The stored array itself is returned, not a copy; null until set.
            get
            {
                return this.styleChanges;
            }
            set
            {
                this.styleChanges = value;
            }
        }

        /// <summary>
        /// Gets or sets the authors.
        /// </summary>
        /// <value>
        /// The authors.
        /// </value>
        public List<string> Authors
        {
            // The stored list is returned and replaced by reference, so callers that add to it
            // change this object; null until set.
            get
            {
                return this.authors;
            }
            set
            {
                this.authors = value;
            }
        }

        /// <summary>
        /// Gets change type
        /// </summary>
        public ChangeType Type
        {
            // Read-only to public callers; only the internal SetType changes it, and it holds the
            // enum default until then.
            get
            {
                return this.changeType;
            }
        }

        internal void SetType(ChangeType changeType)
        {
            this.changeType = changeType;
        }

        /// <summary>
        /// Gets or sets target text 
        /// </summary>
        /// <value>
        /// The target text.
        /// </value>
        public string TargetText
        {
            get
            {
                return this.targetText;
            }
            set
            {
                this.targetText = value;
            }
        }

        /// <summary>
        /// Gets or sets the source text.
        /// </summary>
        /// <value>
        /// The source text.
        /// </value>
        public string SourceText
        {
            get
            {
                return this.sourceText;
            }
            set
            {
                this.sourceText = value;
            }
        }

        /// <summary>
        /// Gets or sets the component type.
        /// </summary>
        /// <value>
        /// The component type.
        /// </value>
        public string ComponentType
        {
            get
            {
                return this.componentType;
            }
            set
            {
                this.componentType = value;
            }
        }

        /// <summary>
        /// The tag lives in _externalId, reachable only through these internal methods; GetTag
        /// returns null until SetTag is called.
        /// </summary>
        internal string GetTag()
        {
            return _externalId;
        }

        /// <summary>
        /// Replaces any earlier tag; null is accepted.
        /// </summary>
        internal void SetTag(string externalId)
        {
            _externalId = externalId;
        }

        #endregion
    }
}
