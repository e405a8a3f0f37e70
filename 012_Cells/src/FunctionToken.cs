/*
 * Models function calls in a parsed formula and drives how they are resolved, checked, encoded and
 * turned back into text. Create wraps a callee expression in a NameReference; its Rebind turns it
 * into a built-in subclass chosen by CreateFunction, or into a FunctionCall around a defined name,
 * label, immediate or name operand. When a name cannot be resolved, Rebind records an error on the
 * parser context and returns null. The resolved node then takes one of two passes:
 * ParseWithContext advances the ByteWriter2 and writes flags, while ParseLenient parses arguments
 * under a temporarily changed context ExpectedClass/OperandClass and then writes trailing bytes
 * into stats.Buffer. packedFlags is carried onto every node Rebind builds, and it is written
 * before the name and inside the closing parenthesis when the node is printed.
 */
using System;
using System.Text;

internal abstract partial class FunctionToken : ExpressionNode4
{
	private sealed partial class ArrayConstant : FunctionToken
	{
		private readonly byte[] formula;

		private readonly int start;

		private readonly int end;

		/// <summary>
		/// The formula array is stored by reference, not copied, so later changes the caller makes
		/// to it are seen through this node.
		/// </summary>
		internal ArrayConstant(byte[] formula, int start, int end, Expression2[] operands)
			: base(operands)
		{
			this.formula = formula;
			this.start = start;
			this.end = end;
		}
	}

	/// <summary>
	/// Rewrites a visited token when it matches one of the names at items[start], items[start +
	/// step], … below end, giving a new kind-0 token made of the pool prefix followed by the
	/// token's text. For example, with start 0, end 3 and step 2 only items[0] and items[2] are
	/// compared.
	/// </summary>
	private sealed class ArgumentReplacer : Transformer
	{
		private readonly char[] word;

		private readonly FormulaParser context;

		private readonly Expression2[] items;

		private readonly int start;

		private readonly int end;

		private readonly int step;

		private readonly StringBuilder buffer;

		internal ArgumentReplacer(char[] word, FormulaParser context, Expression2[] items, int start, int end, int step, StringBuilder buffer)
			: base(2)
		{
			this.word = word;
			this.context = context;
			this.items = items;
			this.start = start;
			this.end = end;
			this.step = step;
			this.buffer = buffer;
		}

		internal override Expression2 Apply(Expression2 ff)
		{
			// The cast requires every visited expression to be a Token; any other type throws
			// InvalidCastException.
			Token token = (Token)ff;
			int index = start;
			while (index < end)
			{
				if (((Token)items[index]).Matches(token, word))
				{
					// The builder is shared with the caller and across calls, so it is cleared
					// before each use to keep earlier text out of the new token.
					StringBuilder stringBuilder = buffer;
					stringBuilder.Length = 0;
					stringBuilder.Append(StringPool.Lookup(-187802147));
					ff.AppendToWithContext(word, context, stringBuilder);
					// The first matching name wins; later positions are not checked.
					return Token.Create(0, stringBuilder.ToString());
				}
				index += step;
			}
			// Tokens that match no name come back unchanged, as the same instance.
			return ff;
		}
	}

	private sealed class LetFunction : GenericFunction
	{
		/// <summary>
		/// Cleared at the start of ValidateBindings, so the checks and argument rewriting run at
		/// most once per node, whichever parse pass reaches them first, even when the check fails.
		/// </summary>
		private bool pendingValidation = true;

		internal LetFunction(Expression2[] function)
			: base(FunctionInfo4.FromIndex(582), function)
		{
		}

		internal override FunctionInfo4 GetFunctionInfo()
		{
			return FunctionInfo4.FromIndex(582);
		}

		public override CellFlags ValueType()
		{
			return CellFlags.REF;
		}

		private bool ValidateBindings(char[] word, FormulaParser context)
		{
			pendingValidation = false;
			// In the WORKBOOK dialect the bindings are neither checked nor rewritten.
			if (context.Dialect == ParseMode2.WORKBOOK)
			{
				return true;
			}
			StringBuilder stringBuilder = new StringBuilder(64);
			// With three arguments or fewer there is no later value that could refer to an earlier
			// name, so only the body is handled below.
			if (arguments.Length > 3)
			{
				// Each value at an odd index from 3 upward has references to the names at even
				// indexes below it rewritten. With five arguments, only i = 3 runs, and the names
				// at 0 and 2 are compared.
				for (int i = 3; i < arguments.Length; i += 2)
				{
					arguments[i] = arguments[i].Accept(new ArgumentReplacer(word, context, arguments, 0, i, 2, stringBuilder));
				}
			}
			// Names sit at even indexes below the last argument and the last argument is the body.
			// With five arguments the names at 0 and 2 are validated and the body at index 4 is
			// rewritten.
			if (!ValidateArguments(word, context, 0, arguments.Length - 1, 2, arguments.Length - 1))
			{
				return false;
			}
			return true;
		}

		public override Expression2 ParseWithContext(char[] word, FormulaParser context, ByteWriter2 stats)
		{
			// A null return means ValidateBindings has already put an error on the context.
			if (pendingValidation && !ValidateBindings(word, context))
			{
				return null;
			}
			return base.ParseWithContext(word, context, stats);
		}

		public override Expression2 ParseLenient(char[] word, FormulaParser context, ByteWriter2 stats)
		{
			if (pendingValidation && !ValidateBindings(word, context))
			{
				return null;
			}
			return base.ParseLenient(word, context, stats);
		}
	}

	private sealed partial class ImplicitIntersection : FunctionToken
	{
		internal override FunctionInfo4 GetFunctionInfo()
		{
			return FunctionInfo4.FromIndex(591);
		}

		protected override void AppendFunctionName(StringBuilder buffer)
		{
			buffer.Append(StringPool.Lookup(-187802368));
		}

		public override CellFlags ValueType()
		{
			return CellFlags.VALUE;
		}

		public override Expression2 ParseWithContext(char[] word, FormulaParser context, ByteWriter2 stats)
		{
			// The argument is parsed before this node's own flags are written, so its output comes
			// first.
			Expression2 result = arguments[0].ParseWithContext(word, context, stats);
			if (result == null)
			{
				return null;
			}
			arguments[0] = result;
			stats.Position += 9;
			WriteFlags(stats);
			return this;
		}

		public override Expression2 ParseLenient(char[] word, FormulaParser context, ByteWriter2 stats)
		{
			// A label operand is emitted ahead of the argument, so its bytes come before the
			// argument's in stats.
			OperandEncoder.CreateLabelOperand(StringPool.Lookup(-187785085)).ParseLenient(word, context, stats);
			byte savedOperandClass = context.OperandClass;
			// byte.MaxValue acts as the "no enclosing operand class" marker for the nested parse;
			// the saved value is put back after the argument is written.
			context.OperandClass = byte.MaxValue;
			// Outside an array context the argument is parsed as a VALUE; in an array context the
			// context is left as it is.
			if (context.ExpectedClass != CellFlags.ARRAY)
			{
				CellFlags savedExpectedClass = context.ExpectedClass;
				context.ExpectedClass = CellFlags.VALUE;
				Expression2 result = arguments[0].ParseLenient(word, context, stats);
				if (result == null)
				{
					return null;
				}
				arguments[0] = result;
				context.ExpectedClass = savedExpectedClass;
			}
			else
			{
				Expression2 result = arguments[0].ParseLenient(word, context, stats);
				if (result == null)
				{
					return null;
				}
				arguments[0] = result;
			}
			WriteTo(stats);
			context.OperandClass = savedOperandClass;
			// When the caller had an operand class, its 0x60 bits are kept and the low bits are
			// set to 2, e.g. 0x40 becomes 0x42; otherwise the byte depends only on ExpectedClass.
			if (savedOperandClass != byte.MaxValue)
			{
				stats.Buffer[stats.Position++] = (byte)((context.OperandClass & 0x60) | 2);
			}
			else
			{
				stats.Buffer[stats.Position++] = (byte)((context.ExpectedClass == CellFlags.ARRAY) ? 98 : 66);
			}
			// The count byte is one more than the argument count, so with a single argument it is
			// 2.
			stats.Buffer[stats.Position++] = (byte)(arguments.Length + 1);
			stats.Buffer[stats.Position++] = byte.MaxValue;
			stats.Buffer[stats.Position++] = 0;
			return this;
		}

		public override void AppendToWithContext(char[] word, FormulaParser context, StringBuilder buffer)
		{
			// Only the low flags are printed and no parentheses are added, so the text is the
			// flags, '@', then the argument.
			int flags = GetLowFlags();
			if (flags != 0)
			{
				BitOps2.Write(flags, buffer);
			}
			buffer.Append('@');
			arguments[0].AppendToWithContext(word, context, buffer);
		}

		public override void AppendTo(StringBuilder buffer)
		{
			int flags = GetLowFlags();
			if (flags != 0)
			{
				BitOps2.Write(flags, buffer);
			}
			buffer.Append('@');
			arguments[0].AppendTo(buffer);
		}
	}

	/// <summary>
	/// Call whose callee is an arbitrary expression held in target. Because GetFunctionInfo returns
	/// null, ParseSimple builds a user-defined function info from the target's printed text.
	/// </summary>
	private sealed class FunctionCall : FunctionToken
	{
		private Expression2 target;

		internal FunctionCall(Expression2 ctrl, Expression2[] function)
			: base(function)
		{
			target = ctrl;
		}

		internal override FunctionInfo4 GetFunctionInfo()
		{
			return null;
		}

		protected override void AppendFunctionName(StringBuilder buffer)
		{
			target.AppendTo(buffer);
		}

		protected override void AppendFunctionNameWithArgs(char[] word, FormulaParser context, StringBuilder buffer)
		{
			target.AppendToWithContext(word, context, buffer);
		}

		public override CellFlags ValueType()
		{
			return CellFlags.REF;
		}

		public override bool IsConstant()
		{
			return true;
		}

		public override Expression2 ParseWithContext(char[] word, FormulaParser context, ByteWriter2 stats)
		{
			// The target is parsed before the arguments, so its output precedes theirs; a null
			// target aborts the whole call.
			target = target.ParseWithContext(word, context, stats);
			if (target == null)
			{
				return null;
			}
			stats.Position += 4;
			if (arguments.Length != 0)
			{
				for (int i = 0; i < arguments.Length; i++)
				{
					Expression2 result = arguments[i].ParseWithContext(word, context, stats);
					if (result == null)
					{
						return null;
					}
					arguments[i] = result;
				}
			}
			WriteFlags(stats);
			return this;
		}

		public override Expression2 ParseLenient(char[] word, FormulaParser context, ByteWriter2 stats)
		{
			byte savedOperandClass = context.OperandClass;
			context.OperandClass = byte.MaxValue;
			CellFlags savedExpectedClass = context.ExpectedClass;
			// Outside an array context the callee is parsed as a reference.
			if (savedExpectedClass != CellFlags.ARRAY)
			{
				context.ExpectedClass = CellFlags.REF;
			}
			target = target.ParseLenient(word, context, stats);
			if (target == null)
			{
				return null;
			}
			if (arguments.Length != 0)
			{
				bool parseAll = true;
				// When the reference table lists argument indexes for the callee's printed,
				// trimmed name, those arguments are parsed as ARRAY and the rest as REF. For
				// example, indexes {1} with three arguments give REF, ARRAY, REF.
				if (savedExpectedClass != CellFlags.ARRAY && context.ReferenceTable != null)
				{
					StringBuilder stringBuilder = new StringBuilder();
					target.AppendToWithContext(word, context, stringBuilder);
					int[] referenceIndexes = context.ReferenceTable.GetReferenceArguments(stringBuilder.ToString().Trim());
					if (referenceIndexes != null && referenceIndexes.Length != 0)
					{
						BitArrayBase flags = BitArrayBase.Create(arguments.Length);
						foreach (int index in referenceIndexes)
						{
							flags[index] = true;
						}
						for (int j = 0; j < arguments.Length; j++)
						{
							context.ExpectedClass = (flags[j] ? CellFlags.ARRAY : CellFlags.REF);
							Expression2 result = arguments[j].ParseLenient(word, context, stats);
							if (result == null)
							{
								return null;
							}
							arguments[j] = result;
						}
						parseAll = false;
					}
				}
				// Without a reference table entry, every argument is parsed under the
				// ExpectedClass set for the target: REF, or ARRAY when the caller was in an array
				// context.
				if (parseAll)
				{
					for (int k = 0; k < arguments.Length; k++)
					{
						Expression2 result = arguments[k].ParseLenient(word, context, stats);
						if (result == null)
						{
							return null;
						}
						arguments[k] = result;
					}
				}
			}
			// The caller's ExpectedClass is restored before the trailing class byte is chosen, so
			// that byte reflects the caller's context, not the last argument's.
			context.ExpectedClass = savedExpectedClass;
			WriteTo(stats);
			if (savedOperandClass != byte.MaxValue)
			{
				stats.Buffer[stats.Position++] = (byte)((savedOperandClass & 0x60) | 2);
			}
			else
			{
				stats.Buffer[stats.Position++] = (byte)((context.ExpectedClass == CellFlags.ARRAY) ? 98 : ((context.ExpectedClass == CellFlags.REF) ? 34 : 66));
			}
			// The count byte is one more than the argument count, so a call with two arguments
			// writes 3.
			stats.Buffer[stats.Position++] = (byte)(arguments.Length + 1);
			stats.Buffer[stats.Position++] = byte.MaxValue;
			stats.Buffer[stats.Position++] = 0;
			return this;
		}
	}

	/// <summary>
	/// Holds a callee that has not yet been resolved. It does nothing with stats itself: both parse
	/// passes first Rebind to a concrete node and then delegate to it.
	/// </summary>
	private sealed class NameReference : FunctionToken
	{
		private Expression2 nameExpression;

		public NameReference(Expression2 ctrl)
		{
			nameExpression = ctrl;
		}

		internal override FunctionInfo4 GetFunctionInfo()
		{
			return null;
		}

		protected override void AppendFunctionName(StringBuilder buffer)
		{
			nameExpression.AppendTo(buffer);
		}

		protected override void AppendFunctionNameWithArgs(char[] word, FormulaParser context, StringBuilder buffer)
		{
			nameExpression.AppendToWithContext(word, context, buffer);
		}

		/// <summary>
		/// arguments stays null until CheckCompatible assigns it, which is what makes this node
		/// valid.
		/// </summary>
		public override bool IsValid()
		{
			return arguments != null;
		}

		public override CellFlags ValueType()
		{
			return CellFlags.REF;
		}

		public override bool CheckCompatible(Expression2 ctrl, FormulaParser context)
		{
			// A missing argument list becomes an empty array. A value of kind 16 is split into its
			// groups by ArrayConstant.GetGroups. Anything else becomes a single argument. This
			// override always accepts.
			if (ctrl == null)
			{
				arguments = new Expression2[0];
			}
			else if (ctrl.ValueKind() == 16)
			{
				arguments = global::ArrayConstant.GetGroups((FilterNode)ctrl);
			}
			else
			{
				arguments = new Expression2[1] { ctrl };
			}
			return true;
		}

		public override Expression2 ParseWithContext(char[] word, FormulaParser context, ByteWriter2 stats)
		{
			Expression2 result = Rebind(word, context);
			if (result == null)
			{
				return null;
			}
			result = result.ParseWithContext(word, context, stats);
			return result;
		}

		public override Expression2 ParseLenient(char[] word, FormulaParser context, ByteWriter2 stats)
		{
			Expression2 result = Rebind(word, context);
			if (result == null)
			{
				return null;
			}
			result = result.ParseLenient(word, context, stats);
			return result;
		}

		public override Expression2 Rebind(char[] word, FormulaParser context)
		{
			// Dispatches on the callee's kind: 28 for error values, 255 for a plain name token,
			// and the default case for any other expression, which is rebound and must yield a
			// reference.
			switch (nameExpression.ValueKind())
			{
			case 28:
				// Of the error values, only InvalidReference is accepted as a callee; any other
				// error produces a message built from the error's text and a closing ')'.
				if (nameExpression != ErrorValue.InvalidReference)
				{
					StringBuilder errorBuilder = new StringBuilder(StringPool.Lookup(-187784764));
					errorBuilder.Append(((ErrorValue)nameExpression).Text());
					errorBuilder.Append(')');
					context.SetErrorMessage(errorBuilder);
					return null;
				}
				return new FunctionCall(nameExpression, arguments)
				{
					packedFlags = packedFlags
				};
			default:
				{
					Expression2 rebound = nameExpression.Rebind(word, context);
					if (rebound == null)
					{
						return null;
					}
					// A rebound callee that is not of REF type cannot be called, so an error
					// naming the original callee text is recorded instead.
					if (rebound.ValueType() != CellFlags.REF)
					{
						StringBuilder errorBuilder = new StringBuilder(StringPool.Lookup(-187784764));
						nameExpression.AppendToWithContext(word, context, errorBuilder);
						errorBuilder.Append(')');
						context.SetErrorMessage(errorBuilder);
						return null;
					}
					return new FunctionCall(rebound, arguments)
					{
						packedFlags = packedFlags
					};
				}
			case byte.MaxValue:
				{
					string name = ((Token)nameExpression).Encode(word);
					// With the alternate delimiter, leading '$' characters are stripped: "$$ABS"
					// gives prefixLength 2 and the name "ABS", while a name made only of '$'
					// characters is rejected.
					if (context.HasAlternateDelimiter && name[0] == '$')
					{
						int prefixLength;
						for (prefixLength = 1; prefixLength < name.Length && name[prefixLength] == '$'; prefixLength++)
						{
						}
						if (prefixLength == name.Length)
						{
							StringBuilder errorBuilder = new StringBuilder(StringPool.Lookup(-187784764));
							errorBuilder.Append(name);
							errorBuilder.Append(')');
							context.SetErrorMessage(errorBuilder);
							return null;
						}
						name = name.Substring(prefixLength);
					}
					if (context.UsesInvariantCulture)
					{
						// Under the invariant culture, the localized name is mapped to its
						// standard name before it is looked up.
						name = context.Provider.GetSettings().GetFunctionNames().ToStandardName(name);
					}
					string normalizedName = FunctionInfo4.NormalizeName(name);
					// wasNormalized records whether NormalizeName changed the name; the built-in
					// lookup then uses the upper-cased normalized form.
					bool wasNormalized = normalizedName != name;
					normalizedName = normalizedName.ToUpper();
					FunctionInfo4 info = FunctionInfo4.FindByName(normalizedName);
					if (info == null)
					{
						// With the alternate delimiter, one specific unmatched name is redirected
						// to the built-in found under a second pool name.
						if (context.HasAlternateDelimiter && normalizedName.Equals(StringPool.Lookup(-187802928)))
						{
							info = FunctionInfo4.FindByName(StringPool.Lookup(-187802929));
						}
						else
						{
							// If no built-in matches, the fallbacks run in this order: an
							// immediate operand when the context has a header, a defined name, a
							// normalized string pair, an entry in the locale's function list, and
							// finally a plain name operand.
							if (context.hasHeader)
							{
								long encodedReference = ((Token)nameExpression).ParseLong(word, context);
								if (encodedReference != 13510798882111488L || (encodedReference & 13510798882111488L) == 0L)
								{
									return new FunctionCall(OperandEncoder.CreateImmediateOperand(encodedReference), arguments)
									{
										packedFlags = packedFlags
									};
								}
							}
							// Defined names are looked up by the normalized, upper-cased name, not
							// by the name as typed.
							Expression2 definedName = context.FindDefinedName(normalizedName);
							if (definedName != null)
							{
								return new FunctionCall(definedName, arguments)
								{
									packedFlags = packedFlags
								};
							}
							if (wasNormalized)
							{
								// The pair keeps both the typed and the normalized form and is
								// cached on the context under the normalized name.
								definedName = OperandEncoder.CreateStringPairOperand(name, normalizedName);
								context.CacheDefinedName(normalizedName, definedName);
								return new FunctionCall(definedName, arguments)
								{
									packedFlags = packedFlags
								};
							}
							int addInIndex = context.Locale.GetFunctionList().IndexOf(name, -1, false);
							if (addInIndex > -1)
							{
								return new FunctionCall(OperandEncoder.CreateLabelOperand(addInIndex), arguments)
								{
									packedFlags = packedFlags
								};
							}
							// The last fallback accepts the name only after NameEntry.ValidateName
							// returns no error text.
							string nameError = NameEntry.ValidateName(name, context.Locale);
							if (nameError != null)
							{
								context.SetError(nameError);
								return null;
							}
							return new FunctionCall(OperandEncoder.CreateNameOperand(name), arguments)
							{
								packedFlags = packedFlags
							};
						}
					}
					CellFormatTable range = info.GetArgumentRange();
					// A uniform range means a fixed argument count equal to LowerBound.
					if (range.IsUniform())
					{
						if (range.LowerBound() != arguments.Length)
						{
							// ROUND, ROUNDDOWN and ROUNDUP called with one argument get a literal
							// 0 as the second argument, so ROUND(x) is treated as ROUND(x, 0).
							if (arguments.Length == 1 && (info.GetId() == FunctionId.ROUND || info.GetId() == FunctionId.ROUNDDOWN || info.GetId() == FunctionId.ROUNDUP))
							{
								arguments = new Expression2[2] { arguments[0], NumericValue.FromInt(0) };
							}
							else
							{
								// With the alternate delimiter, ISOWEEKNUM called with two
								// arguments is switched to the built-in found under another pool
								// name instead of being rejected.
								if (context.HasAlternateDelimiter && arguments.Length == 2 && info.GetId() == FunctionId.ISOWEEKNUM)
								{
									info = FunctionInfo4.FindByName(StringPool.Lookup(-187784741));
								}
								else
								{
									// The message is built from the name, the expected count and
									// the actual count.
									StringBuilder errorBuilder = new StringBuilder(StringPool.Lookup(-187784791));
									errorBuilder.Append(name);
									errorBuilder.Append(StringPool.Lookup(-187784810));
									errorBuilder.Append(range.LowerBound());
									errorBuilder.Append(StringPool.Lookup(-187785120));
									errorBuilder.Append(arguments.Length);
									context.SetErrorMessage(errorBuilder);
									return null;
								}
							}
						}
					}
					else
					{
						// For a variable range, too few arguments is an error whose wording
						// switches to a singular form when LowerBound is 1.
						if (range.LowerBound() > arguments.Length)
						{
							StringBuilder errorBuilder = new StringBuilder(StringPool.Lookup(-187785147));
							errorBuilder.Append(name);
							errorBuilder.Append(StringPool.Lookup(-187785131));
							if (range.LowerBound() == 1)
							{
								errorBuilder.Append(StringPool.Lookup(-187785169));
							}
							else
							{
								errorBuilder.Append(range.LowerBound());
								errorBuilder.Append(StringPool.Lookup(-187785157));
							}
							context.SetErrorMessage(errorBuilder);
							return null;
						}
						// When QuotedOutput is set, the upper bound is capped at 30, so a function
						// allowing 255 arguments rejects a 31-argument call.
						if ((context.QuotedOutput ? Math.Min(30, range.UpperBound()) : range.UpperBound()) < arguments.Length)
						{
							StringBuilder errorBuilder = new StringBuilder(StringPool.Lookup(-187785195));
							errorBuilder.Append(name);
							errorBuilder.Append(StringPool.Lookup(-187784963));
							if (range.UpperBound() == 1)
							{
								errorBuilder.Append(StringPool.Lookup(-187785012));
							}
							else
							{
								errorBuilder.Append(range.UpperBound());
								errorBuilder.Append(StringPool.Lookup(-187785043));
							}
							context.SetErrorMessage(errorBuilder);
							return null;
						}
					}
					// CreateFunction can still return null, for example for a bad IFS, LAMBDA or
					// LET argument count, after it has set the error itself.
					FunctionToken created = CreateFunction(info, arguments, context);
					if (created == null)
					{
						return null;
					}
					created.packedFlags = packedFlags;
					return created;
				}
			}
		}
	}

	private sealed partial class ChooseFunction : FunctionToken
	{
		private int chosenIndex = -1;

		internal ChooseFunction(Expression2[] function)
			: base(function)
		{
		}
	}

	private sealed partial class LookupFunction : FunctionToken
	{
		internal override FunctionInfo4 GetFunctionInfo()
		{
			return FunctionInfo4.FromIndex(28);
		}

		protected override void AppendFunctionName(StringBuilder buffer)
		{
			buffer.Append(StringPool.Lookup(-187805832));
		}

		public override CellFlags ValueType()
		{
			return CellFlags.REF;
		}

		/// <summary>
		/// The arguments are written first, then the flags, and then the position is advanced by
		/// four bytes.
		/// </summary>
		public override Expression2 ParseWithContext(char[] word, FormulaParser context, ByteWriter2 stats)
		{
			for (int i = 0; i < arguments.Length; i++)
			{
				Expression2 result = arguments[i].ParseWithContext(word, context, stats);
				if (result == null)
				{
					return null;
				}
				arguments[i] = result;
			}
			WriteFlags(stats);
			stats.Position += 4;
			return this;
		}

		public override Expression2 ParseLenient(char[] word, FormulaParser context, ByteWriter2 stats)
		{
			// Outside an array context, the first argument is parsed as a VALUE, while the second
			// and optional third are rebound first and then parsed by their type.
			if (context.ExpectedClass != CellFlags.ARRAY)
			{
				byte savedOperandClass = context.OperandClass;
				context.OperandClass = byte.MaxValue;
				CellFlags savedExpectedClass = context.ExpectedClass;
				context.ExpectedClass = CellFlags.VALUE;
				Expression2 result = arguments[0].ParseLenient(word, context, stats);
				if (result == null)
				{
					return null;
				}
				arguments[0] = result;
				bool savedInFunctionArgument = context.InFunctionArgument;
				context.InFunctionArgument = true;
				result = arguments[1].Rebind(word, context);
				if (result == null)
				{
					return null;
				}
				// A REF-typed lookup argument is parsed as REF with InFunctionArgument set; any
				// other type is parsed as ARRAY with InFunctionArgument cleared.
				if (result.ValueType() == CellFlags.REF)
				{
					context.ExpectedClass = CellFlags.REF;
				}
				else
				{
					context.ExpectedClass = CellFlags.ARRAY;
					context.InFunctionArgument = false;
				}
				result = result.ParseLenient(word, context, stats);
				if (result == null)
				{
					return null;
				}
				arguments[1] = result;
				if (arguments.Length > 2)
				{
					result = arguments[2].Rebind(word, context);
					if (result == null)
					{
						return null;
					}
					if (result.ValueType() == CellFlags.REF)
					{
						context.ExpectedClass = CellFlags.REF;
						context.InFunctionArgument = true;
					}
					else
					{
						context.ExpectedClass = CellFlags.ARRAY;
						context.InFunctionArgument = false;
					}
					result = result.ParseLenient(word, context, stats);
					if (result == null)
					{
						return null;
					}
					arguments[2] = result;
				}
				// The caller's ExpectedClass and InFunctionArgument are restored before the
				// trailing bytes, which are chosen from the saved values.
				context.ExpectedClass = savedExpectedClass;
				context.InFunctionArgument = savedInFunctionArgument;
				WriteTo(stats);
				if (savedOperandClass != byte.MaxValue)
				{
					stats.Buffer[stats.Position++] = (byte)((savedOperandClass & 0x60) | 2);
				}
				else if (savedInFunctionArgument && context.IsArrayFormula && savedExpectedClass == CellFlags.VALUE)
				{
					stats.Buffer[stats.Position++] = 98;
				}
				else
				{
					stats.Buffer[stats.Position++] = 66;
				}
			}
			else
			{
				// In an array context, every argument is parsed with the context unchanged and the
				// class byte is always 98.
				Expression2 result = arguments[0].ParseLenient(word, context, stats);
				if (result == null)
				{
					return null;
				}
				arguments[0] = result;
				result = arguments[1].ParseLenient(word, context, stats);
				if (result == null)
				{
					return null;
				}
				arguments[1] = result;
				if (arguments.Length > 2)
				{
					result = arguments[2].ParseLenient(word, context, stats);
					if (result == null)
					{
						return null;
					}
					arguments[2] = result;
				}
				WriteTo(stats);
				stats.Buffer[stats.Position++] = 98;
			}
			stats.Buffer[stats.Position++] = (byte)arguments.Length;
			// The 28 written here equals the index passed to FunctionInfo4.FromIndex in
			// GetFunctionInfo.
			stats.Buffer[stats.Position++] = 28;
			stats.Buffer[stats.Position++] = 0;
			return this;
		}
	}

	private partial class GenericFunction : FunctionToken
	{
		private readonly FunctionInfo4 functionInfo;

		internal GenericFunction(FunctionInfo4 fi, Expression2[] function)
			: base(function)
		{
			functionInfo = fi;
		}
	}

	private sealed partial class SumFunction : FunctionToken
	{
		internal override FunctionInfo4 GetFunctionInfo()
		{
			return FunctionInfo4.FromIndex(4);
		}

		protected override void AppendFunctionName(StringBuilder buffer)
		{
			buffer.Append(StringPool.Lookup(-187807637));
		}

		public override CellFlags ValueType()
		{
			return CellFlags.VALUE;
		}

		public override Expression2 ParseWithContext(char[] word, FormulaParser context, ByteWriter2 stats)
		{
			Expression2 result = arguments[0].ParseWithContext(word, context, stats);
			if (result == null)
			{
				return null;
			}
			arguments[0] = result;
			if (arguments.Length > 1)
			{
				for (int i = 1; i < arguments.Length; i++)
				{
					result = arguments[i].ParseWithContext(word, context, stats);
					if (result == null)
					{
						return null;
					}
					arguments[i] = result;
				}
			}
			WriteFlags(stats);
			stats.Position += 4;
			return this;
		}

		public override Expression2 ParseLenient(char[] word, FormulaParser context, ByteWriter2 stats)
		{
			// The saved ExpectedClass and InFunctionArgument are restored at the end on both
			// branches, but only when no argument parse fails.
			CellFlags savedExpectedClass = context.ExpectedClass;
			bool savedInFunctionArgument = context.InFunctionArgument;
			context.InFunctionArgument = true;
			// With several arguments the tail is a class byte, the argument count, 4 (the same
			// index used in GetFunctionInfo) and 0.
			if (arguments.Length > 1)
			{
				byte savedOperandClass = context.OperandClass;
				context.OperandClass = byte.MaxValue;
				if (savedExpectedClass != CellFlags.ARRAY)
				{
					context.ExpectedClass = CellFlags.REF;
				}
				for (int i = 0; i < arguments.Length; i++)
				{
					Expression2 result = arguments[i].ParseLenient(word, context, stats);
					if (result == null)
					{
						return null;
					}
					arguments[i] = result;
				}
				WriteTo(stats);
				if (savedOperandClass != byte.MaxValue)
				{
					stats.Buffer[stats.Position++] = (byte)((savedOperandClass & 0x60) | 2);
				}
				else
				{
					stats.Buffer[stats.Position++] = (byte)((savedExpectedClass == CellFlags.ARRAY) ? 98 : 66);
				}
				stats.Buffer[stats.Position++] = (byte)arguments.Length;
				stats.Buffer[stats.Position++] = 4;
				stats.Buffer[stats.Position++] = 0;
			}
			else
			{
				if (savedExpectedClass != CellFlags.ARRAY)
				{
					context.ExpectedClass = CellFlags.REF;
				}
				Expression2 result = arguments[0].ParseLenient(word, context, stats);
				if (result == null)
				{
					return null;
				}
				arguments[0] = result;
				WriteTo(stats);
				stats.Buffer[stats.Position++] = 25;
				stats.Buffer[stats.Position++] = 16;
				stats.Buffer[stats.Position++] = 0;
				stats.Buffer[stats.Position++] = 0;
			}
			context.ExpectedClass = savedExpectedClass;
			context.InFunctionArgument = savedInFunctionArgument;
			return this;
		}
	}

	private sealed partial class LambdaFunction : GenericFunction
	{
		private bool hasParameters;

		internal LambdaFunction(Expression2[] function)
			: base(FunctionInfo4.FromIndex(581), function)
		{
			// Set when the constructor receives more than one argument.
			hasParameters = function.Length > 1;
		}
	}

	private sealed partial class TypeFunction : FunctionToken
	{
		internal override FunctionInfo4 GetFunctionInfo()
		{
			return FunctionInfo4.FromIndex(86);
		}

		protected override void AppendFunctionName(StringBuilder buffer)
		{
			buffer.Append(StringPool.Lookup(-187794999));
		}

		public override CellFlags ValueType()
		{
			return CellFlags.VALUE;
		}

		public override Expression2 ParseWithContext(char[] word, FormulaParser context, ByteWriter2 stats)
		{
			Expression2 result = arguments[0].ParseWithContext(word, context, stats);
			if (result == null)
			{
				return null;
			}
			arguments[0] = result;
			WriteFlags(stats);
			// Unlike the other subclasses, the position advances by three bytes after the flags.
			stats.Position += 3;
			return this;
		}

		public override Expression2 ParseLenient(char[] word, FormulaParser context, ByteWriter2 stats)
		{
			if (context.ExpectedClass != CellFlags.ARRAY)
			{
				// The argument is rebound before parsing so that its kind can be checked; a kind
				// of 32 is parsed under ARRAY, and the previous class is put back afterwards.
				Expression2 result = arguments[0].Rebind(word, context);
				if (result == null)
				{
					return null;
				}
				byte savedOperandClass = context.OperandClass;
				context.OperandClass = byte.MaxValue;
				if (result.ValueKind() == 32)
				{
					CellFlags savedExpectedClass = context.ExpectedClass;
					context.ExpectedClass = CellFlags.ARRAY;
					result = result.ParseLenient(word, context, stats);
					context.ExpectedClass = savedExpectedClass;
				}
				else
				{
					result = result.ParseLenient(word, context, stats);
				}
				if (result == null)
				{
					return null;
				}
				arguments[0] = result;
				WriteTo(stats);
				if (savedOperandClass != byte.MaxValue)
				{
					// The inherited operand class keeps its 0x60 bits, with the low bits set to 1:
					// 0x20 becomes 0x21.
					stats.Buffer[stats.Position++] = (byte)((savedOperandClass & 0x60) | 1);
				}
				else if (context.InFunctionArgument && context.IsArrayFormula && context.ExpectedClass == CellFlags.VALUE)
				{
					stats.Buffer[stats.Position++] = 97;
				}
				else
				{
					stats.Buffer[stats.Position++] = 65;
				}
			}
			else
			{
				Expression2 result = arguments[0].ParseLenient(word, context, stats);
				if (result == null)
				{
					return null;
				}
				arguments[0] = result;
				WriteTo(stats);
				stats.Buffer[stats.Position++] = 97;
			}
			// Only 86 (the same index used in GetFunctionInfo) and 0 follow the class byte; no
			// argument count is written.
			stats.Buffer[stats.Position++] = 86;
			stats.Buffer[stats.Position++] = 0;
			return this;
		}
	}

	/// <summary>
	/// The low 16 bits are printed before the function name, and bits 16 to 30 plus the sign bit
	/// are printed inside the closing parenthesis. For example, 0x00030005 gives low flags 5 and
	/// high flags 3.
	/// </summary>
	internal int packedFlags;

	/// <summary>
	/// The array is shared, not copied, with nodes built by Rebind, WithFunction and WithArgs, so a
	/// replacement made through one node is seen by the others.
	/// </summary>
	internal Expression2[] arguments;

	internal abstract FunctionInfo4 GetFunctionInfo();

	protected abstract void AppendFunctionName(StringBuilder buffer);

	protected FunctionToken(Expression2[] function)
	{
		arguments = function;
	}

	internal static FunctionToken Create(Expression2 ctrl)
	{
		// A nonzero Width is moved onto the new node and the callee is passed in its Simplified
		// form; with zero width the callee is kept as it is.
		int flags = ctrl.Width();
		if (flags != 0)
		{
			return new NameReference(ctrl.Simplify())
			{
				packedFlags = flags
			};
		}
		return new NameReference(ctrl);
	}

	internal static FunctionToken CreateFunction(FunctionInfo4 fi, Expression2[] function, EvalContext2 context)
	{
		switch (fi.GetId())
		{
		case FunctionId.IF:
			return new IfFunction(function);
		case FunctionId.SUM:
			return new SumFunction(function);
		case FunctionId.LOOKUP:
			return new LookupFunction(function);
		case FunctionId.INDEX:
			return new IndexFunction(function);
		case FunctionId.TYPE:
			return new TypeFunction(function);
		case FunctionId.CHOOSE:
			return new ChooseFunction(function);
		case FunctionId.SINGLE:
			return new ImplicitIntersection(function);
		case FunctionId.IFERROR:
			return new IfErrorFunction(function);
		case FunctionId.CELL:
		case FunctionId.INDIRECT:
		case FunctionId.TODAY:
		case FunctionId.NOW:
		case FunctionId.RAND:
		case FunctionId.RANDBETWEEN:
		case FunctionId.OFFSET:
			// These functions mark the context with IsInString when its kind is MARK_OF_CURR_CELL;
			// the cast assumes such a context is a FormulaParser.
			if (context.GetKind() == ValueKind10.MARK_OF_CURR_CELL)
			{
				((FormulaParser)context).IsInString = true;
			}
			return new GenericFunction(fi, function);
		case FunctionId.USER_DEFINED:
			return new FunctionCall(OperandEncoder.CreateLabelOperand(fi.GetName()), function);
		case FunctionId.IFS:
			// IFS needs an even argument count: IFS(a, b) is accepted, while IFS(a, b, c) sets an
			// error and returns null.
			if (function.Length % 2 == 0)
			{
				return new GenericFunction(fi, function);
			}
			context.SetError(StringPool.Lookup(-187785060));
			return null;
		case FunctionId.LAMBDA:
			if (function.Length < 1)
			{
				context.SetError(StringPool.Lookup(-187784406));
				return null;
			}
			return new LambdaFunction(function);
		case FunctionId.LET:
			// LET needs an odd count, i.e. name/value pairs plus a body: three arguments are
			// accepted, four are rejected.
			if (function.Length % 2 == 0)
			{
				context.SetError(StringPool.Lookup(-187784224));
				return null;
			}
			return new LetFunction(function);
		default:
			return new GenericFunction(fi, function);
		}
	}

	internal static FunctionToken CreateCall(Expression2 ctrl, Expression2[] function)
	{
		return new FunctionCall(ctrl, function);
	}

	internal static FunctionToken CreateArray(byte[] formula, int start, int end, Expression2[] operands)
	{
		return new ArrayConstant(formula, start, end, operands);
	}

	/// <summary>
	/// Both rebuilders reuse the same arguments array and carry packedFlags over to the new node.
	/// </summary>
	internal FunctionToken WithFunction(FunctionInfo4 fi)
	{
		return new GenericFunction(fi, arguments)
		{
			packedFlags = packedFlags
		};
	}

	internal FunctionToken WithArgs(Expression2 ctrl)
	{
		return new FunctionCall(ctrl, arguments)
		{
			packedFlags = packedFlags
		};
	}

	protected bool ValidateArguments(char[] word, FormulaParser context, int payloadStart, int payloadEnd, int paramInc, int lastPayloadPos)
	{
		StringBuilder stringBuilder = new StringBuilder(64);
		// Every name position must be a plain token (kind 255). A token without the pool prefix
		// that contains '.' is rejected, and so is any token whose ParseLong result lacks the
		// tested bit.
		for (int i = payloadStart; i < payloadEnd; i += paramInc)
		{
			if (arguments[i].ValueKind() != byte.MaxValue)
			{
				stringBuilder.Append(StringPool.Lookup(-187784310));
				AppendFunctionName(stringBuilder);
				stringBuilder.Append(StringPool.Lookup(-187784595));
				stringBuilder.Append(arguments[i].ValueKind());
				stringBuilder.Append('-');
				arguments[i].AppendToWithContext(word, context, stringBuilder);
				context.SetError(stringBuilder.ToString());
				return false;
			}
			Token token = (Token)arguments[i];
			if ((!token.MatchesText(StringPool.Lookup(-187802147), word, 0) && token.IndexOfChar('.', word, 0) > -1) || (token.ParseLong(word, context) & 9007199254740992L) == 0L)
			{
				stringBuilder.Append(StringPool.Lookup(-187784584));
				AppendFunctionName(stringBuilder);
				stringBuilder.Append(StringPool.Lookup(-187701292));
				token.AppendToWithContext(word, context, stringBuilder);
				context.SetError(stringBuilder.ToString());
				return false;
			}
		}
		// The body is rewritten before the names are prefixed, so the replacer compares the body's
		// tokens against the names as they were written.
		arguments[lastPayloadPos] = arguments[lastPayloadPos].Accept(new ArgumentReplacer(word, context, arguments, payloadStart, payloadEnd, paramInc, stringBuilder));
		for (int j = payloadStart; j < payloadEnd; j += paramInc)
		{
			// Names that already carry the prefix are left as they are, so repeated validation
			// never prefixes a name twice.
			if (!((Token)arguments[j]).MatchesText(StringPool.Lookup(-187802147), word, 0))
			{
				stringBuilder.Length = 0;
				stringBuilder.Append(StringPool.Lookup(-187802147));
				arguments[j].AppendToWithContext(word, context, stringBuilder);
				arguments[j] = Token.Create(0, stringBuilder.ToString());
			}
		}
		return true;
	}

	protected virtual void AppendFunctionNameWithArgs(char[] word, FormulaParser context, StringBuilder buffer)
	{
		AppendFunctionName(buffer);
	}

	public override byte ValueKind()
	{
		return 249;
	}

	/// <summary>
	/// A generic function node cannot take an argument list afterwards, so this always records an
	/// error and returns false; NameReference overrides it.
	/// </summary>
	public override bool CheckCompatible(Expression2 ctrl, FormulaParser context)
	{
		context.SetError(StringPool.Lookup(-187784609));
		return false;
	}

	public override int Width()
	{
		return packedFlags;
	}

	public override Expression2 ElementAt(int nd)
	{
		if (nd != 0)
		{
			// A nonzero value is merged into the existing flags through BitOps2.Combine; zero
			// leaves them unchanged.
			packedFlags = BitOps2.Combine(packedFlags, nd);
		}
		return this;
	}

	public override Expression2 Simplify()
	{
		packedFlags = 0;
		return this;
	}

	internal void SetFlags(int pd)
	{
		packedFlags = pd;
	}

	internal void SetHighFlags(int pd)
	{
		// The value is shifted into the high half: 3 gives 0x30000. A value of 0x8001 sets the
		// sign bit, and GetHighFlags maps that bit back, returning 0x8001 again.
		packedFlags |= pd << 16;
	}

	internal void WriteFlags(ByteWriter2 dt)
	{
		// With no flags nothing is written. Otherwise the low part is written first, then the high
		// part, and zero parts are skipped.
		if (packedFlags == 0)
		{
			return;
		}
		int flags = GetLowFlags();
		if (flags != 0)
		{
			BitOps2.Write(flags, dt);
		}
		flags = GetHighFlags();
		if (flags != 0)
		{
			BitOps2.Write(flags, dt);
		}
	}

	internal int ComputeSize()
	{
		if (packedFlags == 0)
		{
			return 0;
		}
		// Zero when there are no flags; otherwise the sum of BitOps2.GetSize for the low and the
		// high part.
		return BitOps2.GetSize(GetLowFlags()) + BitOps2.GetSize(GetHighFlags());
	}

	internal void WriteTo(ByteWriter2 dt)
	{
		if (packedFlags == 0)
		{
			return;
		}
		// Unlike WriteFlags, this writes the high part first, with a 4 passed to BitOps2.Write,
		// and then the low part with a 0.
		int flags = GetHighFlags();
		if (flags != 0)
		{
			BitOps2.Write(flags, dt, 4);
		}
		flags = GetLowFlags();
		if (flags != 0)
		{
			BitOps2.Write(flags, dt, 0);
		}
	}

	protected int GetLowFlags()
	{
		return packedFlags & 0xFFFF;
	}

	protected int GetHighFlags()
	{
		if (packedFlags < 0)
		{
			// A negative packedFlags means bit 31 was set, and it is reported as 0x8000 on top of
			// bits 16 to 30; for example, 0x80010000 gives 0x8001.
			return 32768 | ((packedFlags & 0x7FFF0000) >> 16);
		}
		return (packedFlags & 0x7FFF0000) >> 16;
	}

	public override void OnAccepted(Transformer re)
	{
		if (arguments != null && arguments.Length != 0)
		{
			// Arguments are transformed from last to first, and each result replaces its slot in
			// place.
			for (int index = arguments.Length - 1; index > -1; index--)
			{
				arguments[index] = arguments[index].Accept(re);
			}
		}
	}

	public override Cell2 ParseSimple(char[] word, FormulaParser context)
	{
		// When Rebind produces a different node, that node does the conversion; a null result
		// stops it with the error already on the context.
		FunctionToken rebound = (FunctionToken)Rebind(word, context);
		if (rebound == null)
		{
			return null;
		}
		if (rebound != this)
		{
			return rebound.ParseSimple(word, context);
		}
		Cell2[] cells = new Cell2[arguments.Length];
		if (cells.Length != 0)
		{
			for (int i = 0; i < cells.Length; i++)
			{
				cells[i] = arguments[i].ParseSimple(word, context);
			}
		}
		// Known built-ins use their own info. Callees without one get a user-defined info named
		// after their printed callee text.
		if (GetFunctionInfo() != null)
		{
			return new FormulaFunctionContext(ValueType(), GetFunctionInfo(), cells);
		}
		StringBuilder stringBuilder = new StringBuilder();
		AppendFunctionNameWithArgs(word, context, stringBuilder);
		return new FormulaFunctionContext(ValueType(), FunctionInfo4.CreateUserDefined(stringBuilder.ToString()), cells);
	}

	public override void AppendToWithContext(char[] word, FormulaParser context, StringBuilder buffer)
	{
		int flags = GetLowFlags();
		if (flags != 0)
		{
			BitOps2.Write(flags, buffer);
		}
		// The high flags are read here but written only at the end, just before the closing
		// parenthesis.
		flags = GetHighFlags();
		AppendFunctionNameWithArgs(word, context, buffer);
		if (arguments != null && arguments.Length >= 1)
		{
			buffer.Append('(');
			Expression2[] items = arguments;
			// Every argument is followed by a comma. The last comma is then either overwritten
			// with ')' or removed so that the high flags can go before ')'. For example, two
			// arguments a and b with high flags h give name(a,b then h then ).
			foreach (Expression2 argument in items)
			{
				argument.AppendToWithContext(word, context, buffer);
				buffer.Append(',');
			}
			if (flags != 0)
			{
				buffer.Length--;
				BitOps2.Write(flags, buffer);
				buffer.Append(')');
			}
			else
			{
				buffer[buffer.Length - 1] = ')';
			}
		}
		else if (flags != 0)
		{
			buffer.Append('(');
			BitOps2.Write(flags, buffer);
			buffer.Append(')');
		}
		else
		{
			// With no arguments and no high flags, a fixed suffix from the pool is appended
			// instead of parentheses.
			buffer.Append(StringPool.Lookup(-187799606));
		}
	}

	public override void AppendTo(StringBuilder buffer)
	{
		int flags = GetLowFlags();
		if (flags != 0)
		{
			BitOps2.Write(flags, buffer);
		}
		flags = GetHighFlags();
		// This is the same layout as AppendToWithContext, but it uses AppendFunctionName and each
		// argument's context-free AppendTo.
		AppendFunctionName(buffer);
		if (arguments != null && arguments.Length >= 1)
		{
			buffer.Append('(');
			Expression2[] items = arguments;
			foreach (Expression2 argument in items)
			{
				argument.AppendTo(buffer);
				buffer.Append(',');
			}
			if (flags != 0)
			{
				buffer.Length--;
				BitOps2.Write(flags, buffer);
				buffer.Append(')');
			}
			else
			{
				buffer[buffer.Length - 1] = ')';
			}
		}
		else if (flags != 0)
		{
			buffer.Append('(');
			BitOps2.Write(flags, buffer);
			buffer.Append(')');
		}
		else
		{
			buffer.Append(StringPool.Lookup(-187799606));
		}
	}
}
