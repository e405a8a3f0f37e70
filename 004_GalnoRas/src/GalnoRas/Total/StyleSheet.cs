using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using GalnoRas.Editor.HtmlCss.Resources;
using GalnoRas.Editor.HtmlCss.Resources.Textual;

namespace GalnoRas.Total
{
    /// <summary>
    /// Defines the CSS object model, held by a single CSS stylesheet, containing both top-level '@' rules and unprefixed selector based rules.
    /// </summary>
    internal sealed class StyleSheet : ICssValue, ICollection<CssRule>
    {
        /// <summary>
        /// Holds the identifier used to reference this CSS object model
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string name;

        /// <summary>
        /// Holds the encoding of template, if there is '@charset' at-rule on the topmost level, otherwise NULL
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Encoding charset;

        /// <summary>
        /// Holds a collection of top-level '@' at-rules other than '@charset' at-rule, which is rare but valid
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<AtRule> atRules;

        /// <summary>
        /// Holds an object model tree of unprefixed rules based on CSS selectors, commonly referred as 'rulesets'
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly RulesetList2 ruleSets;

        /// <summary>
        /// Initializes a new instance of the CSS object model with the specified name
        /// </summary>
        /// <param name="name">
        /// Name (identifier) to assign to this CSS object model. Cannot be NULL, empty or whitespaces.
        /// </param>
        public StyleSheet(string name)
        {
            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(name))
            {
                throw new ArgumentException(
                    string.Format("{0} cannot be NULL, empty or whitespaces", "Specified name of stylesheet"),
                    "name");
            }

            this.name = name;
            this.ruleSets = new RulesetList2();
            this.atRules = new List<AtRule>();
        }

        /// <summary>
        /// Gets the identifier of this CSS object model
        /// </summary>
        public string GetName()
        {
            return this.name;
        }

        /// <summary>
        /// Gets the tree of rulesets, held by this CSS object model instance
        /// </summary>
        public RulesetList2 GetRuleSets()
        {
            // Returns the live tree, so changes made through it show up in Count, enumeration and
            // output.
            return this.ruleSets;
        }

        /// <summary>
        /// Gets the list of top-level '@' at-rules, held by this CSS object model instance, other than the @charset at-rule
        /// </summary>
        public List<AtRule> GetAtRules()
        {
            // Returns the live list, so changes made through it show up in Count, enumeration and
            // output.
            return this.atRules;
        }

        /// <summary>
        /// Gets the encoding of @charset at-rule of this CSS object model, if there is such
        /// </summary>
        public Encoding GetCharset()
        {
            return this.charset;
        }

        /// <summary>
        /// Sets the encoding of @charset at-rule of this CSS object model
        /// </summary>
        public void SetCharset(Encoding value)
        {
            this.charset = value;
        }

        /// <summary>
        /// Gets the ruleset, held by this CSS object model instance, using the specified selector in form of string
        /// </summary>
        /// <param name="selector">
        /// The selector, whose ruleset to obtain. Should be specified in valid form.
        /// </param>
        /// <param name="throwIfNotFound">
        /// FALSE to return NULL value if no ruleset which is identified by specified selector, exists in this CSS object model, TRUE to throw
        /// System.Collections.Generic.KeyNotFoundException if no ruleset which is identified by specified selector, exists in this CSS object model
        /// </param>
        /// <exception cref="T:System.ArgumentException">
        /// Specified selector string argument is NULL, empty or whitespaces
        /// </exception>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public StyleEntry this[string selector, bool throwIfNotFound]
        {
            get
            {
                if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(selector))
                {
                    throw new ArgumentException(
                        string.Format("{0} cannot be NULL, empty or whitespaces", "Selector string"), "selector");
                }

                // The string is parsed on every call, and the lookup uses the parsed selector list
                // rather than the raw text.
                SelectorList2 selector2 = SelectorParser.ParseSelectors(selector);

                return this.GetRuleSet((IEquatableLink)selector2, throwIfNotFound);
            }
        }

        /// <summary>
        /// Gets the ruleset, held by this CSS object model instance, using the specified selector instance
        /// </summary>
        /// <param name="selector">
        /// The selector, whose ruleset to obtain
        /// </param>
        /// <param name="throwIfNotFound">
        /// FALSE to return NULL value if no ruleset which is identified by specified selector, exists in this CSS object model, TRUE to throw
        /// System.Collections.Generic.KeyNotFoundException if no ruleset which is identified by specified selector, exists in this CSS object model
        /// </param>
        public StyleEntry GetRuleSet(IEquatableLink selector, bool throwIfNotFound)
        {
            return this.ruleSets.GetRulesetBySelector(selector, throwIfNotFound);
        }

        /// <summary>
        /// Gets the rule, held by this CSS object model instance, using the specified at-rule type
        /// </summary>
        /// <param name="ruleType">
        /// The type of at-rule to obtain. Specify CssRuleKind.Charset to obtain the @charset at-rule,
        /// or any other at-rule type to obtain the first top-level rule of that type
        /// </param>
        /// <param name="throwIfNotFound">
        /// FALSE to return NULL value if no rule using the specified at-rule type exists in this CSS object model, TRUE to throw
        /// System.Collections.Generic.KeyNotFoundException if no rule using the specified at-rule type exists in this CSS object model
        /// </param>
        public AtRule GetAtRule(CssRuleKind ruleType, bool throwIfNotFound)
        {
            if (ruleType == CssRuleKind.Charset)
            {
                if (this.charset == null)
                {
                    if (throwIfNotFound)
                    {
                        throw new KeyNotFoundException("Cannot find a @charset at-rule");
                    }

                    return null;
                }

                // Each call builds a new CharsetParameter from the stored encoding. No @charset
                // rule is kept in atRules.
                return new CharsetParameter(this.charset);
            }

            // Returns the first at-rule of that type, in insertion order.
            foreach (AtRule stacRule in this.atRules)
            {
                if (stacRule.RuleType() != ruleType)
                {
                    continue;
                }

                return stacRule;
            }

            if (throwIfNotFound)
            {
                throw new KeyNotFoundException(string.Format("Cannot find a top-level at-rule of specified type '{0}'",
                    ruleType));
            }

            return null;
        }

        /// <summary>
        /// Gets the number of CSS rules held by this CSS object model instance. Including at-rules and rules based on selectors, like rulesets 
        /// </summary>
        public int Count
        {
            get
            {
                // The @charset rule counts as one rule even though it is stored only as an
                // Encoding, outside atRules. For example, a charset, 2 at-rules and 3 rulesets
                // give 6.
                return (this.charset == null ? 0 : 1) + this.atRules.Count + this.ruleSets.Count();
            }
        }

        /// <summary>
        /// Indicates whether this instance of CSS object model is read-only. Always returns FALSE - this CSS object model is mutable
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Adds the specified CSS rule to this CSS object model instance
        /// </summary>
        /// <param name="rule">
        /// A CSS rule to add. Possible to add at-rules and rules based on selectors, like rulesets 
        /// </param>
        /// <returns>
        /// TRUE if the rule was added, FALSE if it is NULL or an equal rule (or a ruleset with the same selector, or a @charset at-rule) already exists
        /// </returns>
        /// <exception cref="T:System.InvalidOperationException">
        /// Specified CSS rule cannot be added to this CSS object model instance, because it belongs to an unknown class
        /// </exception>
        public bool AddItem(CssRule rule)
        {
            // NULL and duplicates return FALSE instead of throwing. Add relies on this to tell a
            // refused rule from an added one.
            if (rule == null)
            {
                return false;
            }

            AtRule atRule;

            if ((atRule = rule as AtRule) != null)
            {
                // CharsetParameter is a value type, so the nullable form is needed for the 'as'
                // test.
                CharsetParameter? charsetRule = atRule as CharsetParameter?;

                if (charsetRule.HasValue)
                {
                    // Only one @charset is kept, and only its Encoding. A second one is refused
                    // whatever its encoding.
                    if (this.charset == null)
                    {
                        this.charset = charsetRule.Value.GetEncoding();
                        return true;
                    }

                    return false;
                }

                foreach (AtRule stacAtRule in this.atRules)
                {
                    // Rule types are compared before Equals, so only at-rules of the same type
                    // count as duplicates.
                    if (stacAtRule.RuleType() != atRule.RuleType() || !stacAtRule.Equals(atRule))
                    {
                        continue;
                    }

                    return false;
                }

                this.atRules.Add(atRule);
                return true;
            }

            StyleEntry ruleSet;

            if ((ruleSet = rule as StyleEntry) != null)
            {
                // Rulesets are unique by selector alone. Declarations are not compared here.
                if (this.ruleSets.ContainsSelector(ruleSet.GetSelector()))
                {
                    return false;
                }

                this.ruleSets.Add(ruleSet);
                return true;
            }

            // Only AtRule and StyleEntry instances are stored. Any other CssRule type is rejected.
            throw new InvalidOperationException(string.Format(
                "Specified instance of type '{0}', which implements 'ICssRule', is unknown", rule.GetType().FullName));
        }

        /// <summary>
        /// Adds the specified CSS rule to this CSS object model instance. A ruleset with the '.style0' selector, which already exists, gets its declarations merged
        /// </summary>
        /// <param name="rule">
        /// A CSS rule to add. NULL is ignored.
        /// </param>
        /// <exception cref="T:System.ArgumentException">
        /// This CSS object model already contains the same at-rule, or a ruleset with the same selector other than '.style0'
        /// </exception>
        /// <exception cref="T:System.InvalidOperationException">
        /// Specified CSS rule belongs to an unknown class
        /// </exception>
        public void Add(CssRule rule)
        {
            AtRule atRule;
            StyleEntry ruleSet;

            if (rule == null)
            {
                return;
            }

            // AddItem does the insertion. The rest of this method only decides how to react when
            // the rule was refused.
            if (this.AddItem(rule))
            {
                return;
            }

            // A second @charset rule ends up here too, even when its encoding differs.
            if ((atRule = rule as AtRule) != null)
            {
                throw new ArgumentException(
                    string.Format(
                        "Cannot add specified at-rule '{0}' with type '{1}' to '{2}' CSSOM, because the same at-rule already exists",
                        atRule.Value(), atRule.RuleType(), this.name), "rule");
            }

            if ((ruleSet = rule as StyleEntry) != null)
            {
                // The selector is compared by its string form, so only a selector that prints
                // exactly as '.style0' is merged.
                if (ruleSet.GetSelector().ToString() != ".style0")
                {
                    throw new ArgumentException(
                        string.Format(
                            "Cannot add specified ruleset with {0} declarations(s) to '{1}' CSSOM, because there is another top-level ruleset with the same selector '{2}' in this CSSOM",
                            ruleSet.GetDeclarations().Count, this.name, ruleSet.GetSelector().ToString()), "rule");
                }

                // Merges into the existing ruleset instead of replacing it. That ruleset must
                // exist, because AddItem just found its selector.
                this.GetRuleSet(ruleSet.GetSelector(), true).GetDeclarations().Merge(ruleSet.GetDeclarations(), true);
                return;
            }

            throw new InvalidOperationException(string.Format(
                "Specified instance of type '{0}', which implements 'ICssRule', is unknown", rule.GetType().FullName));
        }

        /// <summary>
        /// Adds the specified ruleset to this CSS object model instance
        /// </summary>
        /// <param name="ruleset">
        /// A ruleset to add. Cannot be NULL.
        /// </param>
        /// <exception cref="T:System.ArgumentException">
        /// This CSS object model already contains a ruleset with the same selector as selector in the specified <paramref name="ruleset"/>, whose declarations differ
        /// </exception>
        /// <exception cref="T:System.ArgumentNullException">
        /// Specified parameter is NULL
        /// </exception>
        public bool AddRuleSet(StyleEntry ruleset)
        {
            // Returns FALSE when a ruleset with the same selector and equal declarations is
            // already present, and throws when the declarations differ. It never merges.
            StyleEntry matchingRuleSet;

            if (ruleset == null)
            {
                throw new ArgumentNullException("ruleset");
            }

            if (!this.ruleSets.ContainsSelector(ruleset.GetSelector()))
            {
                this.ruleSets.Add(ruleset);
                return true;
            }

            matchingRuleSet = this.ruleSets.GetRulesetBySelector(ruleset.GetSelector(), false);

            if (matchingRuleSet == null)
            {
                throw new InvalidOperationException(
                    string.Format("Internal error - Obtained existing ruleset by specified selector '{0}' should not be NULL",
                        ruleset.GetSelector().ToString()));
            }

            // The count check only gives a more specific message. Equal counts still go through
            // the full comparison below.
            if (ruleset.GetDeclarations().Count != matchingRuleSet.GetDeclarations().Count)
            {
                throw new ArgumentException(
                    string.Format(
                        "Cannot add specified ruleset with {0} declarations(s) to '{1}' CSSOM, because in this CSSOM there is another top-level ruleset with the same selector '{2}', and it contains {3} declaration(s)",
                        new object[]
                        {
                            ruleset.GetDeclarations().Count,
                            this.name,
                            ruleset.GetSelector().ToString(),
                            matchingRuleSet.GetDeclarations().Count
                        }), "ruleset");
            }

            if (!ruleset.GetDeclarations().Equals(matchingRuleSet.GetDeclarations()))
            {
                throw new ArgumentException(
                    string.Format(
                        "Cannot add specified ruleset with {0} declarations(s) to '{1}' CSSOM, because in this CSSOM there is another top-level ruleset with the same selector '{2}', which contains the same amount of declarations, but they differ from specified",
                        ruleset.GetDeclarations().Count, this.name, ruleset.GetSelector().ToString()), "ruleset");
            }

            return false;
        }

        /// <summary>
        /// Removes a rule, which matches the state of the specified CSS rule, from this CSS object model instance
        /// </summary>
        /// <param name="rule">
        /// A CSS rule to remove. Possible to remove at-rules and rules based on selectors, like rulesets 
        /// </param>
        /// <exception cref="T:System.InvalidOperationException">
        /// Specified CSS rule cannot be removed from this CSS object model instance, because it belongs to an unknown class
        /// </exception>
        public bool Remove(CssRule rule)
        {
            AtRule atRule;

            if (rule == null)
            {
                return false;
            }

            if ((atRule = rule as AtRule) != null)
            {
                CharsetParameter? charsetRule = atRule as CharsetParameter?;

                if (charsetRule.HasValue)
                {
                    if (this.charset == null)
                    {
                        return false;
                    }

                    this.charset = null;
                    return true;
                }

                // Matches by Equals only, and removes just the first equal at-rule.
                for (int i = 0; i < this.atRules.Count; i++)
                {
                    if (this.atRules[i].Equals(atRule))
                    {
                        this.atRules.RemoveAt(i);
                        return true;
                    }
                }

                return false;
            }

            StyleEntry ruleSet;

            if ((ruleSet = rule as StyleEntry) != null)
            {
                // Rulesets are removed by selector, whatever their declarations.
                return this.ruleSets.Remove(ruleSet.GetSelector());
            }

            throw new InvalidOperationException(string.Format(
                "Specified instance of type '{0}', which implements 'ICssRule', is unknown", rule.GetType().FullName));
        }

        /// <summary>
        /// Removes all rules from this CSS object model instance
        /// </summary>
        public void Clear()
        {
            // The @charset is reset too, so Count drops to 0.
            this.charset = null;
            this.atRules.Clear();
            this.ruleSets.Clear();
        }

        /// <summary>
        /// Copies all rules of this CSS object model instance to a compatible one-dimensional array, starting at the supplied array index offset.
        /// Including at-rules and rulesets
        /// </summary>
        /// <param name="array">
        /// One-dimensional array that is the destination of the elements copied from this CSS object model instance. The array must have zero-based indexing.
        /// </param>
        /// <param name="arrayIndex">
        /// Zero-based index in array at which copying begins
        /// </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// Specified array parameter is NULL
        /// </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// Specified array index is less than zero
        /// </exception>
        /// <exception cref="T:System.ArgumentOutOfRangeException">
        /// Specified array index is greater or equals than the length of specified array
        /// </exception>
        /// <exception cref="T:System.ArgumentException">
        /// The number of elements in this CSS object model instance is greater than the available space in specified array from specified array index to the end of specified array
        /// </exception>
        /// <exception cref="T:System.ArgumentException">
        /// The specified array has a rank not equal to 1 (unsupported rank)
        /// </exception>
        public void CopyTo(CssRule[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex,
                    "Specified array index cannot be negative");
            }

            // A zero-length array is refused even when there are no rules to copy, since index 0
            // is not below length 0.
            if (arrayIndex >= array.Length)
            {
                throw new ArgumentOutOfRangeException("arrayIndex", arrayIndex,
                    string.Format("Specified array index '{0}' cannot exceed the length ('{1}') of specified array",
                        arrayIndex, array.Length));
            }

            if (this.Count > array.Length - arrayIndex)
            {
                throw new ArgumentException(
                    string.Format(
                        "Number of rules in this CssOm instance ('{0}') exceeds the free amount of space in specified array (which length = '{1}'), taking into account specified initial offset ('{2}')",
                        this.Count, array.Length, arrayIndex), "array");
            }

            if (array.Rank > 1)
            {
                throw new ArgumentException(
                    string.Format("Only 1-dimensional arrays are supported, but not the {0}-dimensional", array.Rank),
                    "array");
            }

            // Copies in enumeration order: @charset, at-rules, then rulesets. The @charset rule is
            // copied as a new CharsetParameter built from the stored encoding.
            int arrayIndex2 = arrayIndex;

            if (this.charset != null)
            {
                array[arrayIndex2++] = new CharsetParameter(this.charset);
            }

            foreach (AtRule stacAtRule in this.atRules)
            {
                array[arrayIndex2++] = stacAtRule;
            }

            foreach (StyleEntry ruleSet in this.ruleSets)
            {
                array[arrayIndex2++] = ruleSet;
            }
        }

        /// <summary>
        /// Determines whether this CssOm contains a rule, which matches the state of the specified CSS rule
        /// </summary>
        /// <param name="rule">
        /// A CSS rule to search inside this CssOm instance. Both at-rules and rules based on selectors, like rulesets
        /// </param>
        /// <exception cref="T:System.ArgumentNullException">
        /// Specified CSS rule argument is NULL
        /// </exception>
        /// <exception cref="T:System.InvalidOperationException">
        /// Specified CSS rule which belongs to an unknown class
        /// </exception>
        public bool Contains(CssRule rule)
        {
            AtRule atRule;

            // Unlike AddItem and Remove, NULL throws here instead of returning FALSE.
            if (rule == null)
            {
                throw new ArgumentNullException("rule");
            }

            if ((atRule = rule as AtRule) != null)
            {
                CharsetParameter? charsetRule = atRule as CharsetParameter?;

                if (charsetRule.HasValue)
                {
                    if (this.charset == null)
                    {
                        return false;
                    }

                    // @charset rules match when their code pages match, even if the Encoding
                    // instances differ.
                    return this.charset.CodePage == charsetRule.Value.GetEncoding().CodePage;
                }

                foreach (AtRule stacAtRule in this.atRules)
                {
                    if (!stacAtRule.Equals(atRule))
                    {
                        continue;
                    }

                    return true;
                }

                return false;
            }

            StyleEntry ruleSet;

            if ((ruleSet = rule as StyleEntry) != null)
            {
                // Matches by selector only. The declarations of the given ruleset are not
                // compared.
                return this.ruleSets.ContainsSelector(ruleSet.GetSelector());
            }

            throw new InvalidOperationException(string.Format(
                "Specified instance of type '{0}', which implements 'ICssRule', is unknown", rule.GetType().FullName));
        }

        /// <summary>
        /// Determines whether this CSS object model instance contains a ruleset which is identified (based on) by specified selector string
        /// </summary>
        /// <param name="selector">
        /// The selector, whose presence to check
        /// </param>
        /// <exception cref="T:System.ArgumentException">
        /// Specified selector argument is NULL, empty or whitespaces
        /// </exception>
        public bool ContainsSelector(string selector)
        {
            if (TextDirectionAlt.IsNullEmptyOrWhiteSpaces(selector))
            {
                throw new ArgumentException(
                    string.Format("{0} cannot be NULL, empty or whitespaces", "Selector string"), "selector");
            }

            SelectorList2 selector2 = SelectorParser.ParseSelectors(selector);

            return this.ruleSets.ContainsSelector((IEquatableLink)selector2);
        }

        /// <summary>
        /// Determines whether this CSS object model instance contains any top-level '@' rules of specified at-rule type
        /// </summary>
        /// <param name="ruleType">
        /// The type of at-rule to check. Specify CssRuleKind.Charset to check presence of the @charset at-rule
        /// </param>
        /// <exception cref="T:System.ComponentModel.InvalidEnumArgumentException">
        /// Specified at-rule type is an undefined value
        /// </exception>
        public bool HasAtRule(CssRuleKind ruleType)
        {
            // Undefined enum values are rejected here, while GetAtRule just reports them as not
            // found.
            if (!Enum.IsDefined(ruleType.GetType(), ruleType))
            {
                throw new InvalidEnumArgumentException("type", (int)ruleType, ruleType.GetType());
            }

            if (ruleType == CssRuleKind.Charset)
            {
                return this.charset != null;
            }

            foreach (AtRule rule in this.atRules)
            {
                if (rule.RuleType() == ruleType)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the whole CSS text of this CSS object model
        /// </summary>
        /// <param name="optimizations">
        /// Options to apply while writing the CSS text
        /// </param>
        public string ToCssString(IStringAttributes optimizations)
        {
            // The string is taken and the builder released only after the writer is closed, so
            // nothing writes to the builder once it is released.
            StringBuilder sb = StringBuilderPool.Acquire();

            using (StringWriter sw = new StringWriter(sb))
            {
                this.WriteCss(optimizations, sw);
            }

            return StringBuilderPool.GetStringAndRelease(sb);
        }

        public void WriteCss(IStringAttributes optimizations, TextWriter output)
        {
            if (this.charset != null)
            {
                new CharsetParameter(this.charset).WriteCss(optimizations, output);
            }

            // With only a @charset rule, or nothing at all, no more text and no line break is
            // written.
            if (this.atRules.Count == 0 && this.ruleSets.Count() == 0)
            {
                return;
            }

            if (this.atRules.Count == 0)
            {
                // Rulesets are addressed from index 1. The loop stops before Count() so that the
                // ruleset fetched with index -1 is written after it, with no trailing line break.
                for (int i = 1; i <= this.ruleSets.Count() - 1; i++)
                {
                    this.ruleSets[i].WriteCss(optimizations, output);
                    output.WriteLine();
                }

                this.ruleSets[-1].WriteCss(optimizations, output);
                return;
            }

            if (this.ruleSets.Count() == 0)
            {
                // Every at-rule but the last is followed by a line break, and the last one ends
                // the output.
                for (int j = 0; j < this.atRules.Count - 1; j++)
                {
                    ((ICssValue)this.atRules[j]).WriteCss(optimizations, output);
                    output.WriteLine();
                }

                ((ICssValue)this.atRules[this.atRules.Count - 1]).WriteCss(optimizations, output);
                return;
            }

            // Every at-rule gets a line break here, because rulesets follow it.
            for (int k = 0; k < this.atRules.Count; k++)
            {
                ((ICssValue)this.atRules[k]).WriteCss(optimizations, output);
                output.WriteLine();
            }

            for (int l = 1; l <= this.ruleSets.Count() - 1; l++)
            {
                this.ruleSets[l].WriteCss(optimizations, output);
                output.WriteLine();
            }

            this.ruleSets[-1].WriteCss(optimizations, output);
        }

        /// <summary>
        /// Gets new instance of CssText class, holding the whole CSS text of this CSS object model, its name and encoding
        /// </summary>
        /// <param name="optimizations">
        /// Options to apply while writing the CSS text
        /// </param>
        public CssText ToCssText(IStringAttributes optimizations)
        {
            string text = this.ToCssString(optimizations);

            // Without a @charset rule the text is labelled as UTF-8.
            return new CssText(this.GetName(), text, this.charset == null ? Encoding.UTF8 : this.charset);
        }

        public IEnumerator<CssRule> GetEnumerator()
        {
            return new CssOmEnumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Defines the CSS object model enumerator, which enumerates the @charset at-rule, the other at-rules and then the rulesets
        /// </summary>
        private sealed class CssOmEnumerator : IEnumerator<CssRule>, IDisposable, IAuxDisposable
        {
            /// <summary>
            /// Source CSS object model to iterate over CSS rules collection by this enumerator
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private StyleSheet source;

            /// <summary>
            /// Index of an element of at-rules container within the tree of the source CSS object model. Tracks an item, which is currently "Current" in a sequence of at-rules
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int atRuleIndex;

            /// <summary>
            /// Index of an element of rulesets container within the tree of the source CSS object model. Tracks an item, which is currently "Current" in a sequence of rulesets
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int ruleSetIndex;

            /// <summary>
            /// Holds the reference to CSS rule, extracted from the source CSS object model, now pointed by this enumerator
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private CssRule current;

            /// <summary>
            /// Holds the value indicating whether this instance of CSS object model iterator was disposed
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private bool isDisposed;

            /// <summary>
            /// Holds the state of iteration progress in terms of currently reached position, and is able to indicate: "position where <see cref="Current"/> property value points to", "nothing was iterated so far" and "finished at the end of holder (nothing to iterate) so far" states of this enumerator
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            private int position;

            /// <summary>
            /// Initializes a new instance of the CssOmEnumerator class, to enumerate over specified source CSS object model
            /// </summary>
            internal CssOmEnumerator(StyleSheet source)
            {
                this.source = source;
                this.atRuleIndex = -1;
                this.ruleSetIndex = 0;
                this.current = null;
                this.isDisposed = false;
                this.position = 0;
            }

            /// <summary>
            /// Executed when this instance of CSS object model iterator is disposed
            /// </summary>
            public event EventHandler Disposed;

            public bool MoveNext()
            {
                if (this.IsDisposed)
                {
                    throw new ObjectDisposedException("CssOmEnumerator");
                }

                // Once Count is reached the enumeration ends, and Current is NULL from then on.
                if (this.position == this.source.Count)
                {
                    this.current = null;
                    return false;
                }

                // Position can only pass Count when rules were removed from the source during
                // enumeration.
                if (this.position > this.source.Count)
                {
                    throw new InvalidOperationException(
                        "Internal error - Detected a mismatch between CssOmEnumerator and CssOm");
                }

                // The first step takes the first non-empty group, because any of the three groups
                // may be empty.
                if (this.position == 0)
                {
                    if (this.source.Count == 0)
                    {
                        return false;
                    }

                    this.position++;

                    if (this.source.charset != null)
                    {
                        this.current = new CharsetParameter(this.source.charset);
                        return true;
                    }

                    if (this.source.atRules.Count > 0)
                    {
                        // AtRuleIndex stays -1 until an at-rule is returned. After a @charset, the
                        // pre-increment below then starts the at-rules at index 0.
                        this.atRuleIndex = 0;
                        this.current = this.source.atRules[this.atRuleIndex];
                        return true;
                    }

                    if (this.source.ruleSets.Count() > 0)
                    {
                        // Rulesets are addressed from index 1, the same base WriteCss uses.
                        this.ruleSetIndex = 1;
                        this.current = this.source.ruleSets[this.ruleSetIndex];
                        return true;
                    }

                    throw new InvalidOperationException("Internal error - CssOmEnumerator contains invalid state");
                }

                this.position++;

                // At-rules are drained before any ruleset. AtRuleIndex stops at the last at-rule
                // index, so this branch is skipped after that.
                if (this.source.atRules.Count > 0 && this.atRuleIndex < this.source.atRules.Count - 1)
                {
                    this.current = this.source.atRules[++this.atRuleIndex];
                    return true;
                }

                // RuleSetIndex is 0 while no ruleset has been returned, so the pre-increment
                // yields 1. It ends at Count() after the last ruleset.
                if (this.source.ruleSets.Count() > 0 && this.ruleSetIndex <= this.source.ruleSets.Count() - 1)
                {
                    this.current = this.source.ruleSets[++this.ruleSetIndex];
                    return true;
                }

                throw new InvalidOperationException(
                    "Internal error - CssOmEnumerator contains invalid state: this operators block should not be executed when source is already depleted");
            }

            public void Reset()
            {
                if (this.IsDisposed)
                {
                    throw new ObjectDisposedException("CssOmEnumerator");
                }

                // Reset restores the state set by the constructor, so the next MoveNext starts
                // again from the @charset rule.
                this.atRuleIndex = -1;
                this.ruleSetIndex = 0;
                this.current = null;
                this.position = 0;
            }

            public CssRule Current
            {
                get
                {
                    if (this.IsDisposed)
                    {
                        throw new ObjectDisposedException("CssOmEnumerator");
                    }

                    return this.current;
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    return this.Current;
                }
            }

            public bool IsDisposed
            {
                get
                {
                    return this.isDisposed;
                }
            }

            /// <summary>
            /// A second Dispose does nothing and does not raise Disposed again.
            /// </summary>
            public void Dispose()
            {
                if (this.isDisposed)
                {
                    return;
                }

                this.current = null;
                this.source = null;
                // Handlers run with the source already detached, but while IsDisposed is still
                // FALSE.
                EventHandler disposed = this.Disposed;

                if (disposed != null)
                {
                    disposed(this, EventArgs.Empty);
                }

                this.isDisposed = true;
            }
        }
    }
}
