internal sealed class CssStyleSheet : ITextSerializer, System.Collections.Generic.ICollection<CssRule2>, System.Collections.Generic.IEnumerable<CssRule2>, System.Collections.IEnumerable
{
	/// <summary>
	/// Name given at construction; it appears in error messages and becomes the resource name in
	/// ToResource.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly string stylesheetName;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private System.Text.Encoding charset;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly System.Collections.Generic.List<ComparisonBase2> atRules;

	/// <summary>
	/// Selector rulesets; the code elsewhere in this class reads them by positions 1 through
	/// Count() and by -1 when serializing.
	/// </summary>
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly RulesetList ruleSets;

	public CssStyleSheet(
		string name)
	{
		// A name that is null, empty or whitespace is rejected before any state is built, so
		// stylesheetName is never blank.
		if (TextDirectionHelper.IsWhiteSpaceOnly(name))
		{
			throw new System.ArgumentException(
				string.Format("{0} cannot be NULL, empty or whitespaces",
					"Specified name of stylesheet"), nameof(name));
		}

		this.stylesheetName = name;
		this.ruleSets = new RulesetList();
		this.atRules = new System.Collections.Generic.List<ComparisonBase2>();
	}

	public string GetStylesheetName()
	{
		return this.stylesheetName;
	}

	public RulesetList GetRuleSets()
	{
		return this.ruleSets;
	}

	public System.Collections.Generic.List<ComparisonBase2> GetAtRules()
	{
		return this.atRules;
	}

	public System.Text.Encoding GetCharset()
	{
		return this.charset;
	}

	public void SetCharset(
		System.Text.Encoding value)
	{
		this.charset = value;
	}

	/// <exception cref="System.ArgumentException">
	///   Specified string selector is NULL, empty or consists of whitespaces only
	/// </exception>
	[System.Runtime.CompilerServices.IndexerName("RuleSetItem")]
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	public SelectorRule this[
		string selector,
		bool isStrict]
	{
		// Selector text is validated and parsed on every call, then the lookup is delegated to
		// SelectRuleSet; isStrict is passed through unchanged to RulesetList.GetRuleset.
		get
		{
			if (TextDirectionHelper.IsWhiteSpaceOnly(selector))
			{
				throw new System.ArgumentException(
					string.Format("{0} cannot be NULL, empty or whitespaces",
						"Selector string"), nameof(selector));
			}

			GroupedSelector parsedSelector =
				CssSelectorParser.ParseSelectorText(selector);

			return this.SelectRuleSet(parsedSelector, isStrict);
		}
	}

	public SelectorRule SelectRuleSet(
		ISelector selector,
		bool isStrict)
	{
		return this.ruleSets.GetRuleset(selector, isStrict);
	}

	public ComparisonBase2 FindAtRule(
		CssRuleKind2 type,
		bool isStrict)
	{
		CssStyleSheet styleSheet =
			this;

		// Charset is answered from the encoding field rather than from atRules, because
		// TryInsertRule never places a CharsetRule in that list.
		if (type == CssRuleKind2.Charset)
		{
			if (styleSheet.charset == null)
			{
				if (isStrict)
				{
					throw new System.Collections.Generic.KeyNotFoundException(
						"Cannot find a @charset at-rule");
				}

				return null;
			}

			return new CharsetRule(
				styleSheet.charset);
		}

		// Only the first at-rule whose RuleKind matches is returned, even when several of that
		// kind exist.
		foreach (ComparisonBase2 value in styleSheet.atRules)
		{
			if (value.RuleKind() != type)
			{
				continue;
			}

			return value;
		}

		// A missing kind throws KeyNotFoundException in strict mode and yields null otherwise, the
		// same contract as the charset branch above.
		if (isStrict)
		{
			throw new System.Collections.Generic.KeyNotFoundException(
				string.Format("Cannot find a top-level at-rule of specified type '{0}'",
					type));
		}

		return null;
	}

	public int Count
	{
		get
		{
			// The charset counts as one rule when present. For example, a set charset, 2 at-rules
			// and 3 rulesets give 1 + 2 + 3 = 6.
			int charsetCount = this.charset != null
				? 1
				: 0;

			return charsetCount +
				this.atRules.Count +
				this.ruleSets.Count();
		}
	}

	public bool IsReadOnly =>
		false;

	/// <summary>
	/// Returns false for null or for a duplicate, and true after storing the rule; only a CssRule2
	/// that is neither an at-rule nor a SelectorRule makes it throw.
	/// </summary>
	public bool TryInsertRule(
		CssRule2 item)
	{
		ComparisonBase2 atRule;
		System.Nullable<CharsetRule> charsetRule;
		SelectorRule ruleset;

		if (item == null)
		{
			return false;
		}
		else if
			((
				atRule = item as ComparisonBase2)
					!=
				null)
		{
			// A charset goes into the single encoding slot, and a second charset is refused even
			// if its encoding matches the first.
			if
				((
					charsetRule =
						atRule as
						System.Nullable<CharsetRule>)
							!=
						null)
			{
				if (this.charset ==
					null)
				{
					this.charset =
						((CharsetRule)charsetRule)
						.
						Encoding();

					return true;
				}
				else
				{
					return false;
				}
			}

			// An at-rule counts as a duplicate only when it has the same RuleKind and Equals an
			// existing one, so two different rules of one kind can both be stored.
			foreach
				(
					ComparisonBase2 existing
					in
					this.atRules
				)
			{
				if (existing.RuleKind() ==
						atRule.RuleKind()
					&&
					existing.Equals(atRule))
				{
					return false;
				}
			}

			this.atRules.Add(atRule);

			return true;
		}
		else
		if
			((
				ruleset = item as SelectorRule)
					!=
				null)
		{
			// Selectors must be unique among the rulesets; a second ruleset with an already used
			// selector is refused rather than merged here.
			if (this.ruleSets.ContainsSelector(ruleset.GetSelector()))
			{
				return false;
			}

			this.ruleSets.Append(ruleset);

			return true;
		}

		// Reached only when the item is neither a ComparisonBase2 nor a SelectorRule.
		throw new System.InvalidOperationException(
			string.Format(
				"Specified instance of type '{0}', " +
				"which implements 'ICssRule', is unknown",
				item.GetType().FullName));
	}

	/// <exception cref="System.ArgumentException">
	///   'ruleset' is either NOT NULL and the selector that is referenced by the ruleset is
	///   already utilized in this instance, but is not defines the same ruleset, or item
	///   is either NOT NULL and there is another at-rule with the same base type in the
	///   internal collections
	/// </exception>
	public void Add(
		CssRule2 item)
	{
		ComparisonBase2 atRule;
		SelectorRule ruleset;

		// Null is ignored silently, unlike Contains, which throws on null.
		if (item == null)
		{
			return;
		}

		// TryInsertRule does the insertion; the branches below run only after it refused the item,
		// and they choose which error to report.
		if (this.TryInsertRule(item))
		{
			return;
		}
		else
		if
			((
				atRule = item as ComparisonBase2)
					!=
				null)
		{
			throw new System.ArgumentException(
				string.Format(
					"Cannot add specified at-rule '{0}' " +
					"with type '{1}' to '{2}' CSSOM, " +
					"because the same at-rule already exists",
					atRule.AtRuleName(),
					atRule.RuleKind(),
					this.stylesheetName),
				"rule");
		}
		else
		if ((ruleset = item as SelectorRule) != null)
		{
			// Only a duplicate whose selector text is exactly ".style0" is accepted: its
			// declarations are merged into the stored ruleset found by a strict lookup. Any other
			// repeated selector throws.
			if ((ruleset).GetSelector().ToString() == ".style0")
			{
				this.SelectRuleSet((ruleset).GetSelector(), true).
				GetDeclarationBlock().
				MergeWith((ruleset).GetDeclarationBlock(), true);
			}
			else
			{
				throw new System.ArgumentException(
					string.Format(
						"Cannot add specified ruleset with {0} declarations(s) to " +
						"'{1}' CSSOM, because there is another top-level ruleset " +
						"with the same selector '{2}' in this CSSOM",
						(ruleset).GetDeclarationBlock().Count,
						this.stylesheetName,
						(ruleset).GetSelector().ToString()),
					"rule");
			}
		}
		else
		{
			throw new System.InvalidOperationException(
				string.Format(
					"Specified instance of type '{0}', which implements 'ICssRule', " +
					"is unknown",
					item.GetType().FullName));
		}
	}

	/// <exception cref="System.ArgumentNullException">
	///   Specified 'ruleset' is NULL
	/// </exception>
	/// <exception cref="System.ArgumentException">
	///   The selector that is referenced by the 'ruleset' is already utilized in this
	///   instance, but is not defines the same ruleset
	/// </exception>
	/// <exception cref="System.InvalidOperationException">
	///   Internal error during access to the internal storage is occurred
	/// </exception>
	public bool RegisterRuleSet(
		SelectorRule ruleset)
	{
		SelectorRule existing;

		// Unlike TryInsertRule, a null ruleset here is an error rather than a false result.
		if (ruleset == null)
		{
			throw new System.ArgumentNullException(nameof(ruleset));
		}

		// A new selector is appended and reported with true; the remaining code handles a selector
		// that is already present.
		if (this.ruleSets.ContainsSelector(ruleset.GetSelector()) == false)
		{
			this.ruleSets.Append(ruleset);

			return true;
		}

		// The lookup is non-strict so that a missing ruleset comes back as null and is reported as
		// an internal inconsistency, since ContainsSelector has just said it exists.
		existing =
			this.ruleSets.GetRuleset
			(
				ruleset.GetSelector(),
				false
			);

		if (existing == null)
		{
			throw new System.InvalidOperationException(
				string.Format(
					"Internal error - Obtained existing ruleset by specified selector " +
					"'{0}' should not be NULL",
					ruleset.GetSelector().ToString()));
		}

		// Declaration counts are compared before content so the error can name both counts, e.g. 4
		// supplied against 3 stored.
		if (ruleset.GetDeclarationBlock().Count != existing.GetDeclarationBlock().Count)
		{
			throw new System.ArgumentException(
				string.Format(
					"Cannot add specified ruleset with {0} declarations(s) to " +
					"'{1}' CSSOM, because in this CSSOM there is another top-level " +
					"ruleset with the same selector '{2}', and it contains {3} " +
					"declaration(s)",
					ruleset.GetDeclarationBlock().Count,
					this.stylesheetName,
					ruleset.GetSelector().ToString(),
					existing.GetDeclarationBlock().Count),
				nameof(ruleset));
		}

		// With equal counts, the declaration blocks must also be Equal; otherwise the call throws.
		if (ruleset.GetDeclarationBlock().Equals(existing.GetDeclarationBlock()) == false)
		{
			throw new System.ArgumentException(
				string.Format(
					"Cannot add specified ruleset with {0} declarations(s) to " +
					"'{1}' CSSOM, because in this CSSOM there is another top-level " +
					"ruleset with the same selector '{2}', which contains the same " +
					"amount of declarations, but they differ from specified",
					ruleset.GetDeclarationBlock().Count,
					this.stylesheetName,
					ruleset.GetSelector().ToString()),
				nameof(ruleset));
		}

		// False means an identical ruleset was already registered and nothing changed.
		return false;
	}

	public bool Remove(
		CssRule2 item)
	{
		ComparisonBase2 atRule;
		System.Nullable<CharsetRule> charsetRule;
		SelectorRule ruleset;

		if (item == null)
		{
			return false;
		}

		if
			((
				atRule = item as ComparisonBase2)
					!=
				null)
		{
			// Any CharsetRule clears the stored encoding, whatever encoding the passed rule
			// carries, and reports true only if a charset was set.
			if
				((
					charsetRule =
						atRule as
						System.Nullable<CharsetRule>)
							!=
						null)
			{
				if (this.charset != null)
				{
					this.charset = null;

					return true;
				}

				return false;
			}

			// Only the first at-rule that Equals the item is removed; an index loop is used
			// because RemoveAt needs the position.
			for (int index = 0; index < this.atRules.Count; index++)
			{
				if (this.atRules[index]
					.
					Equals
					(
						atRule))
				{
					this.atRules.
						RemoveAt(
							index);

					return true;
				}
			}

			return false;
		}
		else
		if
			((
				ruleset = item as SelectorRule)
					!=
				null)
		{
			// Rulesets are removed by selector alone; the declarations of the passed ruleset are
			// not compared.
			return this.ruleSets.RemoveSelector(ruleset.GetSelector());
		}

		throw new System.InvalidOperationException(
			string.Format(
				"Specified instance of type '{0}', which implements 'ICssRule', is unknown",
				item.GetType().FullName));
	}

	public void Clear()
	{
		// All three stores are reset together so that Count goes back to zero.
		this.charset = null;
		this.atRules.Clear();
		this.ruleSets.Clear();
	}

	/// <exception cref="System.ArgumentNullException">
	///   The value of parameter 'array' is NULL
	/// </exception>
	/// <exception cref="System.ArgumentOutOfRangeException">
	///   The value of parameter 'arrayIndex' is negative, or
	///   The value of parameter 'arrayIndex' is equal to
	///   or greater than the length of the 'array'
	/// </exception>
	/// <exception cref="System.ArgumentException">
	///   Number of items that are actually stored within this instance exceeds
	///   the amount of free space in 'array', which is calculated as the length of 'array'
	///   minus value of parameter 'arrayIndex'
	/// </exception>
	public void CopyTo(
		CssRule2[] array,
		int arrayIndex)
	{
		if (array == null)
		{
			throw new System.ArgumentNullException(nameof(array));
		}

		if (arrayIndex < 0)
		{
			throw new System.ArgumentOutOfRangeException(
				nameof(arrayIndex), arrayIndex,
				"Specified array index cannot be negative");
		}

		// This check runs before the size check, so an index equal to the array length throws even
		// for an empty sheet.
		if (arrayIndex >= array.Length)
		{
			throw new System.ArgumentOutOfRangeException(
				nameof(arrayIndex), arrayIndex,
				string.Format(
					"Specified array index '{0}' cannot exceed the length " +
					"('{1}') of specified array",
					arrayIndex,
					array.Length));
		}

		// Free space is the length minus the offset. For example, with length 5 and index 3 there
		// are 2 slots, so a sheet with Count 3 is rejected.
		if (this.Count > array.Length - arrayIndex)
		{
			throw new System.ArgumentException(
				string.Format(
					"Number of rules in this CssOm instance ('{0}') exceeds " +
					"the free amount of space in specified array (which length = '{1}'), " +
					"taking into account specified initial offset ('{2}')",
					this.Count,
					array.Length,
					arrayIndex),
				nameof(array));
		}

		if (array.Rank > 1)
		{
			throw new System.ArgumentException(
				string.Format(
					"Only 1-dimensional arrays are supported, but not the {0}-dimensional",
					array.Rank),
				nameof(array));
		}

		// The fill order (charset, at-rules, rulesets) matches the enumerator and Serialize, so
		// positions line up with enumeration order.
		int position = arrayIndex;

		if (this.charset != null)
		{
			array[position++] =
				(CssRule2)
				new CharsetRule(this.charset);
		}

		foreach (ComparisonBase2 value in this.atRules)
		{
			array[position++] = (CssRule2)value;
		}

		foreach
			(
				SelectorRule ruleset
				in
				this.ruleSets
			)
		{
			array[position++] = (CssRule2)ruleset;
		}
	}

	/// <exception cref="System.ArgumentNullException">
	///   Specified 'item' is NULL
	/// </exception>
	public bool Contains(
		CssRule2 item)
	{
		ComparisonBase2 atRule;
		System.Nullable<CharsetRule> charsetRule;
		SelectorRule ruleset;

		// The exception names the parameter "rule" rather than "item".
		if (item == null)
		{
			throw new System.ArgumentNullException("rule");
		}

		if
			((
				atRule = item as ComparisonBase2)
					!=
				null)
		{
			if
				((
					charsetRule =
						atRule as
						System.Nullable<CharsetRule>)
							!=
						null)
			{
				// Charsets match by code page, so two Encoding instances for the same code page
				// count as equal.
				if (this.charset != null)
				{
					return
						this.charset.CodePage
						==
						((CharsetRule)charsetRule).Encoding()
						 .CodePage;
				}

				return false;
			}

			foreach
				(
					ComparisonBase2 existing
					in
					this.atRules
				)
			{
				if (existing.Equals(atRule))
				{
					return true;
				}
			}

			return false;
		}
		else
		if
			((
				ruleset = item as SelectorRule)
					!=
				null)
		{
			// Rulesets are matched by selector alone, the same test TryInsertRule uses to refuse
			// duplicates.
			return this.ruleSets.ContainsSelector(ruleset.GetSelector());
		}

		throw new System.InvalidOperationException(
			string.Format(
				"Specified instance of type '{0}', which implements 'ICssRule', is unknown",
				item.GetType().FullName));
	}

	public bool HasSelector(
		string selector)
	{
		if (TextDirectionHelper.IsWhiteSpaceOnly(selector))
		{
			throw new System.ArgumentException(
				string.Format("{0} cannot be NULL, empty or whitespaces",
					"Selector string"), nameof(selector));
		}

		// The text is parsed into a GroupedSelector so the lookup compares selectors in the same
		// form as stored rulesets.
		GroupedSelector parsedSelector =
			CssSelectorParser.ParseSelectorText(selector);

		return this.ruleSets.ContainsSelector(parsedSelector);
	}

	/// <exception cref="System.ArgumentException">
	///   The value of parameter 'type' does not exist in the 'CssRuleKind2'
	/// </exception>
	public bool HasAtRuleType(
		CssRuleKind2 type)
	{
		// A value cast from an undefined integer is rejected with InvalidEnumArgumentException,
		// which derives from ArgumentException.
		if (!System.Enum.IsDefined(type.GetType(), type))
		{
			throw new System.ComponentModel.InvalidEnumArgumentException(
				nameof(type),
				(int)type,
				type.GetType());
		}

		if (type == CssRuleKind2.Charset)
		{
			return this.charset != null;
		}

		foreach (ComparisonBase2 value in this.atRules)
		{
			if (value.RuleKind() == type)
			{
				return true;
			}
		}

		return false;
	}

	public string Serialize(
		FormatOptions options)
	{
		// The builder comes from a shared pool; the writer is disposed before Return so that all
		// text is in the builder when it is turned into the result string.
		System.Text.StringBuilder builder = StringBuilderPool2.Rent();
		using (System.IO.StringWriter writer = new System.IO.StringWriter(builder))
		{
			this.Serialize(
				options,
				writer);
		}

		return StringBuilderPool2.Return(builder);
	}

	/// <exception cref="System.IO.IOException">
	///   An I/O error occurs, or
	///   A hardware error occurs during update of the underlying physical state of 'output'
	/// </exception>
	/// <exception cref="System.ObjectDisposedException">
	///   'output' is NOT NULL and has been disposed
	/// </exception>
	public void Serialize(
		FormatOptions options,
		System.IO.TextWriter output)
	{
		// The charset is written first, with no line break of its own after it.
		if (this.charset != null)
		{
			new CharsetRule(this.charset)
			.Serialize(
				options,
				output);
		}

		// A sheet holding only a charset, or nothing, ends here.
		if (this.atRules.Count == 0 && this.ruleSets.Count() == 0)
		{
			return;
		}

		// Rulesets are written at positions 1 through Count() - 1, each followed by a line break,
		// and then position -1 with no trailing break. For example, with 3 rulesets, positions 1
		// and 2 get a break and -1 does not.
		if (this.atRules.Count == 0)
		{
			for (int ruleSetIndex = 1; ruleSetIndex <= this.ruleSets.Count() - 1; ruleSetIndex++)
			{
				this.ruleSets[ruleSetIndex]
				.
				Serialize(
					options,
					output);
				output.
					WriteLine();
			}

			this.ruleSets[-1]
			.
			Serialize(
				options,
				output);
		}
		else
		if (this.ruleSets.Count() == 0)
		{
			// Every at-rule except the last gets a trailing line break, so the output does not end
			// with an empty line.
			for (int atRuleIndex = 0; atRuleIndex < this.atRules.Count - 1; atRuleIndex++)
			{
				((ITextSerializer)this.atRules[atRuleIndex])
				.
				Serialize(
					options,
					output);
				output.
					WriteLine();
			}

			((ITextSerializer)this.atRules[this.atRules.Count - 1])
			.
			Serialize(
				options,
				output);
		}
		else
		{
			// When rulesets follow, every at-rule including the last gets a line break, and the
			// rulesets are then written in the same way as the rulesets-only branch.
			for (int atRuleIndex = 0; atRuleIndex < this.atRules.Count; atRuleIndex++)
			{
				((ITextSerializer)this.atRules[atRuleIndex])
				.
				Serialize(
					options,
					output);
				output.
					WriteLine();
			}

			for (int ruleSetIndex = 1; ruleSetIndex <= this.ruleSets.Count() - 1; ruleSetIndex++)
			{
				this.ruleSets[ruleSetIndex]
				.
				Serialize(
					options,
					output);
				output.
					WriteLine();
			}

			this.ruleSets[-1]
			.
			Serialize(
				options,
				output);
		}
	}

	public LinkRecord ToResource(
		FormatOptions options)
	{
		string content =
			this.Serialize(options);

		// With no charset set, the resource is labelled UTF-8.
		return
			new LinkRecord(
				this.GetStylesheetName(),
				content,
				(this.charset == null)
					? System.Text.Encoding.UTF8
					: this.charset);
	}

	public System.Collections.Generic.IEnumerator<CssRule2> GetEnumerator()
	{
		// A new enumerator is created for each call, so separate enumerations do not share
		// position.
		return new CssOmEnumerator(this);
	}

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
	{
		return this.GetEnumerator();
	}

	/// <summary>
	/// Yields the charset, then at-rules, then rulesets, using iteratedCount against the sheet's
	/// Count to decide when to stop.
	/// </summary>
	private sealed class CssOmEnumerator : System.Collections.Generic.IEnumerator<CssRule2>,
		System.IDisposable, System.Collections.IEnumerator, GalnoRas.Viewer.IAuxDisposable
	{
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private CssStyleSheet source;

		/// <summary>
		/// Starts at -1 so the first advance into the at-rules reaches index 0 whether or not a
		/// charset came first.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int atRuleIndex;

		/// <summary>
		/// Starts at 0 because ruleset positions are read from 1 upward; pre-incrementing from 0
		/// gives 1.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int ruleSetIndex;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private CssRule2 current;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private bool isDisposed;

		/// <summary>
		/// Number of items already yielded; comparing it with source.Count is the only
		/// end-of-sequence test.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int iteratedCount;

		/// <summary>
		/// Handlers for the Disposed event, replaced atomically by the accessors below.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private System.EventHandler disposedHandler;

		internal CssOmEnumerator(
			CssStyleSheet source)
		{
			if (source == null)
			{
				throw new System.ArgumentNullException(nameof(source));
			}

			this.source = source;
			this.atRuleIndex = -1;
			this.ruleSetIndex = 0;
			this.current = null;
			this.isDisposed = false;
			this.iteratedCount = 0;
		}

		/// <exception cref="System.ObjectDisposedException">
		///   'CssOmEnumerator' instance has been already disposed
		/// </exception>
		/// <exception cref="System.InvalidOperationException">
		///   Internal error - CssOmEnumerator contains invalid state
		/// </exception>
		public bool MoveNext()
		{
			if (this.IsDisposed)
			{
				throw new System.ObjectDisposedException(
					nameof(CssOmEnumerator));
			}

			// Once as many items have been yielded as the sheet holds, Current is cleared and
			// enumeration ends.
			if (this.iteratedCount == this.source.Count)
			{
				this.current = null;

				return false;
			}

			// More items yielded than the sheet now holds is treated as an internal error.
			if (this.iteratedCount > this.source.Count)
			{
				throw new System.InvalidOperationException(
					string.Format(
						"Internal error - Detected a mismatch between CssOmEnumerator and CssOm: " +
						"number of already iterated items by this enumerator ('{0}') is bigger than " +
						"amount of all items in CssOm ('{1}')",
						this.iteratedCount,
						this.source.Count));
			}

			// The first step picks the first non-empty store in order: charset, at-rules,
			// rulesets.
			if (this.iteratedCount == 0)
			{
				if (this.source.Count == 0)
				{
					return false;
				}

				this.iteratedCount++;
				if (this.source.charset != null)
				{
					this.current =
						(CssRule2)
						new CharsetRule(this.source.charset);

					return true;
				}
				else if (this.source.atRules.Count > 0)
				{
					this.atRuleIndex = 0;
					this.current = this.source.atRules[this.atRuleIndex];

					return true;
				}
				else if (this.source.ruleSets.Count() > 0)
				{
					this.ruleSetIndex = 1;
					this.current = this.source.ruleSets[this.ruleSetIndex];

					return true;
				}
				else
				{
					throw new System.InvalidOperationException(
						"Internal error - CssOmEnumerator contains invalid state");
				}
			}

			// Later steps advance through at-rules and then rulesets. For example, with no
			// charset, no at-rules and 2 rulesets, the first step yields position 1, the second
			// yields position 2 because ruleSetIndex 1 <= 2 - 1, and the third stops because
			// iteratedCount reaches 2.
			this.iteratedCount++;
			if (this.source.atRules.Count > 0 && this.atRuleIndex < this.source.atRules.Count - 1)
			{
				this.current = this.source.atRules[++this.atRuleIndex];

				return true;
			}
			else if (this.source.ruleSets.Count() > 0 && this.ruleSetIndex <= this.source.ruleSets.Count() - 1)
			{
				this.current = this.source.ruleSets[++this.ruleSetIndex];

				return true;
			}

			throw new System.InvalidOperationException(
				"Internal error - CssOmEnumerator contains invalid state: " +
				"this operators block should not be executed when source is already depleted");
		}

		/// <exception cref="System.ObjectDisposedException">
		///   'CssOmEnumerator' instance has been already disposed
		/// </exception>
		public void Reset()
		{
			if (this.IsDisposed)
			{
				throw new System.ObjectDisposedException(
					nameof(CssOmEnumerator));
			}

			// Restores the constructor's starting indices so the next MoveNext begins again with
			// the charset.
			this.atRuleIndex = -1;
			this.ruleSetIndex = 0;
			this.current = null;
			this.iteratedCount = 0;
		}

		/// <exception cref="System.ObjectDisposedException">
		///   'CssOmEnumerator' instance has been already disposed
		/// </exception>
		public CssRule2 Current
		{
			get
			{
				if (this.IsDisposed)
				{
					throw new System.ObjectDisposedException(
						nameof(CssOmEnumerator));
				}

				return this.current;
			}
		}

		object System.Collections.IEnumerator.Current =>
			this.Current;

		public bool IsDisposed =>
			this.isDisposed;

		public void Dispose()
		{
			if (this.isDisposed)
			{
				return;
			}

			// References are dropped before handlers run; handlers still see IsDisposed as false,
			// because the flag is set last.
			this.current = null;
			this.source = null;

			// The delegate is copied to a local first so the call uses one consistent list even if
			// handlers are added or removed at the same time.
			System.EventHandler handler = this.disposedHandler;
			if (handler != null)
			{
				handler(this,
					System.EventArgs.Empty);
			}

			// Set last, after the handlers have run; a second Dispose returns early and does not
			// raise the event again.
			this.isDisposed = true;
		}

		public event System.EventHandler Disposed
		{
			add
			{
				// A compare-and-swap loop adds the handler without a lock: if another thread
				// changed the field in between, the combine is retried against the new value.
				System.EventHandler observed = this.disposedHandler;
				System.EventHandler expected;
				do
				{
					expected = observed;
					System.EventHandler combined =
						(System.EventHandler)
					System.Delegate.Combine(expected, value);
					observed =
						System.Threading.Interlocked.CompareExchange(ref this.disposedHandler,
							combined,
							expected);
				} while ((object)observed != (object)expected);
			}
			remove
			{
				// Same retry loop as add, using Delegate.Remove on the value seen at that moment.
				System.EventHandler observed = this.disposedHandler;
				System.EventHandler expected;
				do
				{
					expected = observed;
					System.EventHandler reduced =
						(System.EventHandler)
					System.Delegate.Remove(expected, value);
					observed =
						System.Threading.Interlocked.CompareExchange(ref this.disposedHandler,
							reduced,
							expected);
				} while ((object)observed != (object)expected);
			}
		}
	}
}

/// <summary>
/// Writes and reads document records in a fixed field order, so the reader must mirror the writer
/// exactly.
/// </summary>
internal static class DocumentSourceSerializer2
{
	public static void WriteDocumentSource(
		BinaryStreamCodec writer,
		IndexedDocument document)
	{
		// Field order is path, modification date, flag, and ReadDocumentSource reads them back in
		// that order.
		writer
		.
			WriteUtf16String(
				document.GetFilePath());

		writer
		.
			WriteDateTime(
				document.GetModificationDate());

		writer
		.
			WriteBoolean(
				document.GetFlag());
	}

	public static IndexedDocument ReadDocumentSource(
		BinaryStreamCodec reader)
	{
		string filePath =
			reader
			.
				ReadUtf16String();

		System.DateTime modificationDate =
			reader
			.
				ReadDateTime();

		bool flag =
			reader
			.
				ReadBoolean();

		// The source kind is not stored in the stream; every document read back is marked as a
		// File source.
		return new IndexedDocument(
			GalnoRas.Search.Common.DocumentSourceKind.File,
			filePath,
			modificationDate,
			flag);
	}

	public static void WriteDocumentSources(
		BinaryStreamCodec writer,
		IndexedDocument[] docs)
	{
		// The array is prefixed by its length as an Int32, followed by one record per element.
		writer
		.
			WriteInt32(
				docs.
				Length);

		for (int index = 0; index < docs.Length; ++index)
		{
			WriteDocumentSource(
				writer,
				docs[index]);
		}
	}

	public static IndexedDocument[] ReadDocumentSources(
		BinaryStreamCodec reader)
	{
		// The length prefix sizes the array before any record is read.
		IndexedDocument[] documents =
			new IndexedDocument[
				reader
				.
					ReadInt32()];

		for (int index = 0; index < documents.Length; ++index)
		{
			documents[index] = ReadDocumentSource(reader);
		}

		return documents;
	}
}

/// <summary>
/// Orders LcsState values so that larger origin sizes come first.
/// </summary>
internal sealed class DescendingSizeComparer : System.Collections.Generic.IComparer<LcsState>
{
	public int Compare(
		LcsState x,
		LcsState y)
	{
		// Subtracting x from y reverses the usual order, and the result is reduced to its sign.
		// For example, x = 10 and y = 30 give 20, so the method returns 1 and x sorts after y.
		long difference = y.origin.size - x.origin.size;
		if (difference > 0)
		{
			return 1;
		}
		else if (difference < 0)
		{
			return -1;
		}

		return 0;
	}
}

internal sealed class TextSplitter
{
	internal System.Collections.Generic.IList<string> SplitIntoCharacters(
		string wrapped)
	{
		System.Collections.Generic.List<string> result =
			new System.Collections.Generic.List<string>();

		// Each UTF-16 char becomes its own string, so a surrogate pair becomes two entries.
		char[] characters = wrapped.ToCharArray();
		for (int index = 0; index < characters.Length; ++index)
		{
			result.
				Add(
					characters[index].ToString());
		}

		return result;
	}

	internal System.Collections.Generic.IList<string> SplitByRegex(
		string text,
		System.Text.RegularExpressions.Regex wordSplitter)
	{
		System.Collections.Generic.List<string> result =
			new System.Collections.Generic.List<string>();

		foreach (string part in wordSplitter.Split(text))
		{
			// Empty pieces produced by Split are dropped, as are pieces equal to the two-character
			// text backslash followed by n.
			if (!string.IsNullOrEmpty(part) &&
				part != "\\n")
			{
				result.
					Add(
						part);
			}
		}

		return result;
	}

	internal System.Collections.Generic.IList<string> SplitIntoChunks(
		string text,
		System.Text.RegularExpressions.Regex wordSplitter)
	{
		System.Collections.Generic.List<string> result =
			new System.Collections.Generic.List<string>();

		int offset = 0;
		// The loop cuts 25-character pieces while more than 25 characters remain after the offset.
		// For example, length 60 gives pieces at offsets 0 and 25, then a final piece of 10 from
		// offset 50.
		for (; offset < text.Length - 25; offset += 25)
		{
			result.
				Add(
					text.
						Substring(
							offset,
							25));
		}

		// The remainder is always added, so text of 25 characters or fewer comes back as one
		// piece, and empty text as a single empty string.
		result.
			Add(
				text.
					Substring(
						offset));

		return result;
	}
}

internal static class PathUtility
{
	public static string CombinePaths(
		string[] parts)
	{
		// A null array yields null rather than an exception.
		if (parts == null)
		{
			return null;
		}

		// Segments are folded left through Path.Combine; a later rooted segment replaces
		// everything combined before it.
		string combined = parts[0];
		for (int index = 1; index < parts.Length; ++index)
		{
			combined =
				System.IO.Path.Combine(combined, parts[index]);
		}

		return combined;
	}
}
