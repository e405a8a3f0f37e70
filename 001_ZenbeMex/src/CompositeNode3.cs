/*
 * Wraps a structure parsed into an ArgumentList and gives typed read-only access to the parts kept
 * in its fields: a header body, a section, a style, two expression property sets, a child list and
 * an ordered layout map. Instances come from an arbitrary object or from a SourceStream, either
 * read plainly or through the checked reader. Children are handed out lazily through a nested
 * collection that wraps each underlying NodeBase2 in a NodeRef as it is enumerated. None of the
 * fields are reassigned here, so each accessor returns the same instance on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class CompositeNode3 : NodeBase2
{
    private readonly ArgumentList root;
    private readonly HeaderBlock body;
    private readonly CertificateChain section;
    private readonly CertificateChain2 style;
    private readonly Expression2 tableProperties;
    private readonly Expression2 metaProperties;
    private readonly ArgumentList children;
    private readonly OrderedMap2 layout;

    /// <summary>
    /// A lazy view over the source sequence: nothing is copied, so changes to the underlying list
    /// show through on later enumerations.
    /// </summary>
    private sealed class ChildCollection : IEnumerable<NodeRef>
    {
        #region IEnumerable`1 Implementation

        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly System.Collections.Generic.IEnumerable<NodeBase2> source;

        internal ChildCollection(System.Collections.Generic.IEnumerable<NodeBase2> source)
        {
            this.source = source;
        }

        public System.Collections.Generic.IEnumerator<NodeRef> GetEnumerator()
        {
            // Each call creates a fresh enumerator over the source, so the collection can be
            // enumerated more than once.
            return new CompositeNode3.ChildCollection.ChildEnumerator(this.source.GetEnumerator());
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion

        internal sealed class ChildEnumerator : System.Collections.Generic.IEnumerator<NodeRef>
        {
            #region IEnumerator`1 Implementation

            [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
            private readonly System.Collections.Generic.IEnumerator<NodeBase2> inner;

            internal ChildEnumerator(System.Collections.Generic.IEnumerator<NodeBase2> inner)
            {
                this.inner = inner;
            }

            public void Dispose()
            {
                // Disposing passes on to the inner enumerator, so a foreach over the children also
                // releases the underlying iterator.
                this.inner.Dispose();
                System.GC.SuppressFinalize(this);
            }

            public bool MoveNext()
            {
                return this.inner.MoveNext();
            }

            public void Reset()
            {
                // Reset goes to the inner enumerator and behaves as it does there, including
                // throwing if that enumerator does not support it.
                this.inner.Reset();
            }

            public NodeRef Current
            {
                get
                {
                    // A new wrapper is made on every read of Current, so two reads of the same
                    // element may give distinct NodeRef objects.
                    return NodeRef.Wrap(this.inner.Current);
                }
            }

            object System.Collections.IEnumerator.Current
            {
                get
                {
                    return this.Current;
                }
            }

            #endregion
        }
    }

    /// <summary>
    /// Null gives null and an existing CompositeNode3 is returned as is, without copying; any other
    /// object is parsed through ArgumentList.Read.
    /// </summary>
    public static CompositeNode3 FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        CompositeNode3 node = value as CompositeNode3;
        if (node != null)
        {
            return node;
        }
        return new CompositeNode3(ArgumentList.Read(value));
    }

    public static CompositeNode3 FromSource(SourceStream source, bool explicitTagging)
    {
        return new CompositeNode3(ArgumentList.Read(source, explicitTagging));
    }

    /// <summary>
    /// Same as FromSource, except that it parses through ArgumentList.ReadChecked.
    /// </summary>
    public static CompositeNode3 FromSourceChecked(SourceStream source, bool explicitTagging)
    {
        return new CompositeNode3(ArgumentList.ReadChecked(source, explicitTagging));
    }

    /// <summary>
    /// One deeper than the body's level, so a body at level 0 gives a depth of 1.
    /// </summary>
    public int Depth()
    {
        return this.body.GetLevel() + 1;
    }

    public HeaderBlock Body()
    {
        return this.body;
    }

    public CertificateChain Section()
    {
        return this.section;
    }

    public CertificateChain2 Style()
    {
        return this.style;
    }

    public Expression2 TableProperties()
    {
        return this.tableProperties;
    }

    public Expression2 MetaProperties()
    {
        return this.metaProperties;
    }

    public System.Collections.Generic.IEnumerable<NodeRef> Children()
    {
        // When there are no children, a new empty list comes back instead of null, so callers can
        // always enumerate the result.
        if (this.children == null)
        {
            return new System.Collections.Generic.List<NodeRef>(0);
        }
        return new CompositeNode3.ChildCollection(this.children);
    }

    public OrderedMap2 Layout()
    {
        return this.layout;
    }

    public override AsnObject Root()
    {
        return root;
    }
}
