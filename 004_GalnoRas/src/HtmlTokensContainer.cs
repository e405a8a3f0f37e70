using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Implicitly typed <see cref="ElementBase5"/> container.
/// </summary>
internal sealed class HtmlTokensContainer : IEnumerable<ElementBase5>
{
    #region Methods

    /// <summary>
    /// Initializes a new instance of the <see cref="HtmlTokensContainer"/> class
    /// </summary>
    internal HtmlTokensContainer()
    {
        // An empty container has no first or last token, and IsEmpty() checks only the first one.
        m_NumberOfTokens = 0;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="HtmlTokensContainer"/> class
    /// </summary>
    /// <param name="originToken">Origin <see cref="ElementBase5"/> to initialize the container with</param>
    internal HtmlTokensContainer(ElementBase5 originToken)
    {
        // The origin token becomes the only token, so any links it had to another chain are
        // dropped.
        if (originToken == null)
        {
            throw new ArgumentNullException("origin");
        }

        originToken.Next = null;
        originToken.Previous = null;
        m_FirstToken = m_LastToken = originToken;
        m_NumberOfTokens = 1;

        // Also populate origin with a reference to the instance of the current container
        originToken.Container = this;
    }

    /// <summary>
    /// Gets the <see cref="ElementBase5"/> by index.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("Item")]
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal ElementBase5 this[int index]
    {
        get
        {
            if (index == 0)
            {
                throw new ArgumentOutOfRangeException("index", index, "Index is 1-based and cannot be 0");
            }

            if (IsEmpty())
            {
                throw new ArgumentOutOfRangeException("index", index, "Cannot return an HTML token by index, because this container is empty");
            }

            // Index is 1-based, and a negative index counts back from the end. With 5 tokens, -1
            // gives 5 and -5 gives 1, while -6 gives 0 and is rejected below.
            var requiredIndex = index > 0 ? index : m_NumberOfTokens + index + 1;
            if (requiredIndex < 1 || requiredIndex > m_NumberOfTokens)
            {
                throw new ArgumentOutOfRangeException("index", index, string.Format("Specified index '{0}' exceeds the count of all HTML tokens in this container '{1}'", index, m_NumberOfTokens));
            }

            // Access walks forward from the head, so reaching position n takes n-1 steps.
            var currentToken = m_FirstToken;

            for (int i = 1; i <= requiredIndex; i++)
            {
                if (i == requiredIndex)
                {
                    return currentToken;
                }

                currentToken = currentToken.Next;
            }

            throw new InvalidOperationException("This exception should not occur");
        }
    }

    /// <summary>
    /// Appends the specified HTML token at the end of this container
    /// </summary>
    /// <param name="newToken">The <see cref="ElementBase5"/> instance to be appended</param>
    internal void Append(ElementBase5 newToken)
    {
        if (newToken == null)
        {
            throw new ArgumentNullException("newToken");
        }

        // A token can be appended only if its Position.Root is the same object as the current last
        // token's root. An empty container accepts any token.
        if (IsEmpty())
        {
            m_FirstToken = m_LastToken = newToken;
            newToken.Next = null;
            newToken.Previous = null;
        }
        else
        {
            // Last() returns the first token when no last token is recorded.
            var currentLastToken = Last();
            if (!ReferenceEquals(currentLastToken.Position.Root, newToken.Position.Root))
            {
                throw new ArgumentException("Specified HTML token doesn't belong to this container", "newToken");
            }

            currentLastToken.Next = newToken;
            newToken.Previous = currentLastToken;
            newToken.Next = null;
            m_LastToken = newToken;
        }

        newToken.Container = this;
        m_NumberOfTokens++;
    }

    /// <summary>
    /// Prepends the specified HTML token at the beginning of this container
    /// </summary>
    /// <param name="newToken">The <see cref="ElementBase5"/> instance to be prepended</param>
    internal void Prepend(ElementBase5 newToken)
    {
        if (newToken == null)
        {
            throw new ArgumentNullException("newToken");
        }

        // Prepend uses the same rule as Append, comparing roots against the current first token.
        if (IsEmpty())
        {
            m_FirstToken = m_LastToken = newToken;
            m_FirstToken.Previous = m_LastToken.Next = null;
        }
        else
        {
            var currentFirstToken = First();
            if (!ReferenceEquals(currentFirstToken.Position.Root, newToken.Position.Root))
            {
                throw new ArgumentException("Specified HTML token doesn't belong to this container", "newToken");
            }

            currentFirstToken.Previous = newToken;
            newToken.Next = currentFirstToken;
            newToken.Previous = null;
            m_FirstToken = newToken;
            // With one token, that token becomes the tail once the new token is placed in front of
            // it.
            if (m_NumberOfTokens == 1)
            {
                m_LastToken = currentFirstToken;
            }
        }

        newToken.Container = this;
        m_NumberOfTokens++;
    }

    /// <summary>
    /// Inserts the specified HTML token right before an existing <see cref="ElementBase5"/> instance
    /// that belongs to this container
    /// </summary>
    /// <param name="newToken">The <see cref="ElementBase5"/> instance to be inserted</param>
    /// <param name="existingToken">HTML token before which the new token is to be inserted</param>
    internal void InsertBefore(ElementBase5 newToken, ElementBase5 existingToken)
    {
        if (newToken == null)
        {
            throw new ArgumentNullException("newToken");
        }

        if (existingToken == null)
        {
            throw new ArgumentNullException("existingToken");
        }

        // Membership is judged by the Container back-reference. This is why every insert sets it
        // and Remove clears it.
        if (!ReferenceEquals(existingToken.Container, this))
        {
            throw new ArgumentException("Specified 'existingElement' doesn't belong to this HtmlTokensContainer instance", "existingToken");
        }

        // A token already in this container must be removed before it is inserted again, otherwise
        // the links would form a cycle.
        if (ReferenceEquals(newToken.Container, this))
        {
            throw new ArgumentException("Specified 'newElement' already belongs to this HtmlTokensContainer instance", "newToken");
        }

        if (IsEmpty())
        {
            throw new InvalidOperationException("Internal error - Invalid state of HtmlTokensContainer: it is empty, but 'existingElement' simultaneously belongs to it");
        }

        // Inserting before the head must move m_FirstToken. Any other position already has a
        // predecessor to relink.
        if (ReferenceEquals(m_FirstToken, existingToken))
        {
            var oldFirstToken = m_FirstToken;
            m_FirstToken = newToken;
            oldFirstToken.Previous = newToken;
            newToken.Next = oldFirstToken;
            newToken.Previous = null;
        }
        else
        {
            var oldPrevious = existingToken.Previous;
            oldPrevious.Next = newToken;
            existingToken.Previous = newToken;
            newToken.Previous = oldPrevious;
            newToken.Next = existingToken;
        }

        newToken.Container = this;
        m_NumberOfTokens++;
    }

    /// <summary>
    /// Excludes specified <see cref="ElementBase5"/> instance from this container
    /// </summary>
    /// <param name="element">The <see cref="ElementBase5"/> instance to be removed from this container</param>
    internal void Remove(ElementBase5 element)
    {
        if (element == null)
        {
            throw new ArgumentNullException("element");
        }

        if (!ReferenceEquals(element.Container, this))
        {
            throw new ArgumentException(string.Format("Internal error - Specified HtmlTokenBase instance with position '{0}' cannot be excluded from the container, because it is not present in it", element.Position.ToString()), "element");
        }

        if (IsEmpty())
        {
            throw new InvalidOperationException("Internal error - This HtmlTokensContainer is empty, but specified HtmlTokenBase instance has a reference to it");
        }

        // Capture the neighbours before the token's own links are cleared.
        ElementBase5 oldPrevious = element.Previous;
        ElementBase5 oldNext = element.Next;

        element.Container = null;
        element.Next = null;
        element.Previous = null;

        // Exactly one of these four cases must match: the only token, the head, the tail, or an
        // inner token. Any other combination of links means the chain is broken, and the method
        // throws before the count changes.
        if (GetCount() == 1 && ReferenceEquals(m_FirstToken, element) && ReferenceEquals(m_LastToken, element) && oldPrevious == null && oldNext == null)
        {
            m_FirstToken = m_LastToken = null;
        }
        else
        if (ReferenceEquals(m_FirstToken, element) && oldNext != null && oldPrevious == null)
        {
            m_FirstToken = oldNext;
            oldNext.Previous = null;
        }
        else
        if (ReferenceEquals(m_LastToken, element) && oldPrevious != null && oldNext == null)
        {
            m_LastToken = oldPrevious;
            oldPrevious.Next = null;
        }
        else
        if (!ReferenceEquals(m_FirstToken, element) && !ReferenceEquals(m_LastToken, element) && oldNext != null && oldPrevious != null)
        {
            oldPrevious.Next = oldNext;
            oldNext.Previous = oldPrevious;
        }
        else
        {
            throw new InvalidOperationException(string.Format("Internal error - Inconsistent state of HtmlTokensContainer while excluding element. Old previous is{0} NULL, old next is{1} NULL, the excluding element is{2} head and is{3} tail. Current count of elements is {4}", oldPrevious != null ? " not" : string.Empty, oldNext != null ? " not" : string.Empty, !ReferenceEquals(m_FirstToken, element) ? " not" : string.Empty, !ReferenceEquals(m_LastToken, element) ? " not" : string.Empty, GetCount()));
        }

        m_NumberOfTokens--;
    }

    /// <summary>
    /// Excludes all tokens between the specified <paramref name="from"/> and
    /// <paramref name="to"/> characters from this container. Both arguments belong
    /// to this container, <paramref name="from"/> precedes <paramref name="to"/>.
    /// </summary>
    /// <param name="from">First <see cref="ElementBase5"/> instance to be excluded from this container</param>
    /// <param name="to">Last <see cref="ElementBase5"/> instance to be excluded from this container</param>
    /// <param name="includeFirstToken">If <see langword="true"/>, <paramref name="from"/> token will be excluded also</param>
    /// <param name="includeLastToken">If <see langword="true"/>, <paramref name="to"/> token will be excluded also</param>
    /// <returns>Number of excluded tokens</returns>
    internal int RemoveRange(ElementBase5 from, ElementBase5 to, bool includeFirstToken, bool includeLastToken)
    {
        if (from == null)
        {
	        throw new ArgumentNullException("from");
        }

        if (to == null)
        {
            throw new ArgumentNullException("from");
        }

        if (!ReferenceEquals(from.Container, this))
        {
            throw new ArgumentException(string.Format("Internal error - Specified HTML token instance 'from' with position '{0}' cannot be excluded from the container, because it is not present in it", from.Position.ToString()), "from");
        }

        if (!ReferenceEquals(to.Container, this))
        {
            throw new ArgumentException(string.Format("Internal error - Specified HTML token instance 'to' with position '{0}' cannot be excluded from the container, because it is not present in it", to.Position.ToString()), "from");
        }

        // Both tokens must be members and must be different, so the container holds at least two
        // tokens.
        if (ReferenceEquals(from, to))
        {
            throw new ArgumentException("Specified 'from' and 'to' HTML tokens are the same");
        }

        if (GetCount() < 2)
        {
            throw new InvalidOperationException("Internal error - This HtmlTokensContainer is empty or contains only one HTML token, but specified HtmlTokenBase instances have the references to it and are different");
        }

        var numberOfExcludedTokens = 0;

        // The successor is read before Remove(from), because Remove clears the token's Next link.
        var currentToken = from.Next;

        // Counting example for the chain from, a, b, to: with both flags true this returns 4, and
        // with both false it removes only a and b and returns 2.
        if (includeFirstToken)
        {
            Remove(from);
            numberOfExcludedTokens++;
        }

        while (currentToken != null)
        {
            if (ReferenceEquals(currentToken, to))
            {
                if (includeLastToken)
                {
                    Remove(to);
                    numberOfExcludedTokens++;
                }

                break;
            }

            // Read Next before removing the current token, because Remove sets it to null.
            var nextToken = currentToken.Next;
            Remove(currentToken);
            numberOfExcludedTokens++;

            currentToken = nextToken;
        }

        return numberOfExcludedTokens;
    }

    /// <summary>
    /// Will return <see langword="true"/> if this container doesn't contain any
    /// <see cref="ElementBase5"/> instances.
    /// </summary>
    /// <value><see langword="true"/> if this container is empty; otherwise, <see langword="false"/></value>
    internal bool IsEmpty()
    {
        return m_FirstToken == null;
    }

    /// <summary>
    /// Gets the number of all <see cref="ElementBase5"/> instances this container contains.
    /// </summary>
    /// <returns>Count of all <see cref="ElementBase5"/> instances this container contains</returns>
    internal int GetCount()
    {
        return m_NumberOfTokens;
    }

    /// <summary>
    /// Gets the first <see cref="ElementBase5"/> instance this container contains
    /// </summary>
    /// <returns>An instance of <see cref="ElementBase5"/> this container contains</returns>
    /// <exception cref="InvalidOperationException">This container is empty</exception>
    public ElementBase5 First()
    {
        if (m_FirstToken == null)
        {
            throw new InvalidOperationException("This container is empty");
        }

        return m_FirstToken;
    }

    /// <summary>
    /// Gets the last <see cref="ElementBase5"/> instance this container contains
    /// </summary>
    /// <returns>An instance of <see cref="ElementBase5"/> this container contains</returns>
    /// <exception cref="InvalidOperationException">This container is empty</exception>
    public ElementBase5 Last()
    {
        if (m_FirstToken == null)
        {
            throw new InvalidOperationException("This container is empty");
        }

        if (m_LastToken == null)
        {
            return m_FirstToken;
        }

        return m_LastToken;
    }

    /// <summary>
    /// Keeps the specified number of tokens at the beginning of this container
    /// and excludes all tokens after them
    /// </summary>
    /// <param name="count">Number of tokens to be kept</param>
    /// <returns>Number of excluded tokens</returns>
    public int TruncateAfter(int count)
    {
        if (count < 0)
        {
            throw new ArgumentOutOfRangeException("count", count, "Count cannot be a negative number");
        }

        // Asking to keep as many tokens as exist, or more, removes nothing.
        if (count >= GetCount())
        {
            return 0;
        }

        var numberOfExcludedTokens = 0;

        // count 0 empties the container one head at a time.
        if (count == 0)
        {
            while (GetCount() > 0)
            {
                Remove(First());
                numberOfExcludedTokens++;
            }
        }
        else
        {
            // The token at 1-based position count stays, and its successors are removed one by
            // one. With 5 tokens and count 2, tokens 3 to 5 go and the method returns 3.
            var exclusionStartingPoint = this[count];
            while (GetCount() != count)
            {
                if (exclusionStartingPoint.Next == null)
                {
                    continue;
                }

                Remove(exclusionStartingPoint.Next);
                numberOfExcludedTokens++;
            }
        }

        return numberOfExcludedTokens;
    }

    /// <summary>
    /// Excludes all tokens from the end of this container back to
    /// the specified token.
    /// </summary>
    /// <param name="target">Target token where excluding should be finished. Should belong to this container</param>
    /// <param name="excludeTarget">If <see langword="true"/>, <paramref name="target"/> token will be excluded as well</param>
    /// <returns>Number of excluded tokens</returns>
    public int RemoveUntil(ElementBase5 target, bool excludeTarget)
    {
        if (target == null)
        {
            throw new ArgumentNullException("target");
        }

        if (!ReferenceEquals(target.Container, this))
        {
            throw new ArgumentException(string.Format("Internal error - Specified HtmlTokenBase instance with position '{0}' cannot be excluded from the container, because it is not present in it", target.Position.ToString()), "target");
        }

        if (IsEmpty())
        {
            throw new InvalidOperationException("Internal error - This HtmlTokensContainer is empty, but specified HtmlTokenBase instance has a reference to it");
        }

        var numberOfExcludedTokens = 0;

        // Tokens are removed from the tail until the target is last. For a, target, b, c this
        // removes c and b, and returns 2, or 3 if the target is excluded too.
        while (!ReferenceEquals(Last(), target))
        {
            numberOfExcludedTokens++;
            Remove(Last());
        }

        if (excludeTarget)
        {
            Remove(target);
            return numberOfExcludedTokens + 1;
        }

        return numberOfExcludedTokens;
    }

    /// <summary>
    /// Writes all tokens of this container, in their order, to the specified writer.
    /// </summary>
    /// <param name="outputStream">Output of arbitrary <see cref="TextWriter"/> type to write the container with</param>
    /// <exception cref="ArgumentNullException">Output stream is <see langword="null"/></exception>
    public void WriteTo(TextWriter outputStream)
    {
        if (outputStream == null)
        {
            throw new ArgumentNullException("output");
        }

        if (IsEmpty())
        {
            return;
        }

        var currentToken = First();

        // Each token's ToString() is written in chain order with no separator.
        while (currentToken != null)
        {
            outputStream.Write(currentToken.ToString());
            currentToken = currentToken.Next;
        }
    }

    /// <summary>
    /// Combines all HTML tokens this container contains to a string and returns
    /// the combined result.
    /// </summary>
    /// <returns>The combined HTML of all tokens</returns>
    public string ToHtml()
    {
        // The writer is disposed before the builder's contents are read, so the flushed text is
        // complete.
        var sb = StringBuilderPool.CreateStringBuilder();
        using (var writer = new StringWriter(sb))
        {
            WriteTo(writer);
            writer.Flush();
        }

        return StringBuilderPool.GetStringBuilderContents(sb);
    }

    /// <summary>
    /// Returns an instance of <see cref="System.Collections.Generic.IEnumerator{T}"/> which
    /// can be used to enumerate this container using <see langword="foreach"/> statement.
    /// </summary>
    /// <returns>An enumerator over the tokens of this container</returns>
    public IEnumerator<ElementBase5> GetEnumerator()
    {
        // The enumerator follows the live Next links rather than a snapshot. Removing the current
        // token during foreach clears its Next link and ends the enumeration there.
        return new TokenEnumerator(this);
    }

    /// <summary>
    /// Returns an instance of <see cref="IEnumerator"/> which can be used to enumerate
    /// this container using <see langword="foreach"/> statement.
    /// </summary>
    /// <returns>An enumerator over the tokens of this container</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion Methods

    #region Classes

    /// <summary>
    /// Provides an enumerator that iterates through a HtmlTokensContainer instance.
    /// </summary>
    private sealed class TokenEnumerator : IEnumerator<ElementBase5>
    {
        #region Fields

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly HtmlTokensContainer m_Host;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ElementBase5 m_CurrentToken;

        /// <summary>
        /// A null current token means both "not started" and "finished". This flag tells the two
        /// apart, so MoveNext keeps returning false after the end.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private bool m_HasFinished;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="HtmlTokensContainer.TokenEnumerator"/> class.
        /// </summary>
        /// <param name="host">The HtmlTokensContainer instance the new enumerator is created for</param>
        internal TokenEnumerator(HtmlTokensContainer host)
        {
            m_Host = host;
            m_CurrentToken = null;
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Moves the enumerator to the first ElementBase5 instance this container contains,
        /// or to the next ElementBase5 instance if the enumerator was already initialized.
        /// </summary>
        /// <returns><see langword="true"/> if the enumerator successfully positioned to the
        /// token; otherwise <see langword="false"/> - when either the collection is empty,
        /// or the enumerator reached its end by position</returns>
        public bool MoveNext()
        {
            if (m_HasFinished)
            {
                return false;
            }

            if (m_CurrentToken == null)
            {
                if (m_Host.IsEmpty())
                {
                    m_HasFinished = true;
                    return false;
                }
                else
                {
                    m_CurrentToken = m_Host.First();
                    return true;
                }
            }

            if (m_CurrentToken.Next != null)
            {
                m_CurrentToken = m_CurrentToken.Next;
                return true;
            }

            m_HasFinished = true;
            m_CurrentToken = null;
            return false;
        }

        /// <summary>
        /// Formally provided, doesn't do anything meaningful
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Makes the enumerator forget its current state and restart the enumeration of the collection
        /// </summary>
        public void Reset()
        {
            // After a reset the next MoveNext starts again from the container's current head.
            m_CurrentToken = null;
            m_HasFinished = false;
        }

        /// <summary>
        /// Returns the <see cref="ElementBase5"/> instance at the current enumerated position.
        /// </summary>
        public ElementBase5 Current
        {
            get { return m_CurrentToken; }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        #endregion // Methods
    }

    #endregion // Classes

    #region Fields

    /// <summary>
    /// The first element this container contains
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ElementBase5 m_FirstToken;

    /// <summary>
    /// The last element this container contains
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ElementBase5 m_LastToken;

    /// <summary>
    /// The number of tokens this container holds
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int m_NumberOfTokens;

    #endregion
}
