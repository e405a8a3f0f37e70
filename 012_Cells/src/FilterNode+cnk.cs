/*
 * Nested FilterNode subclasses that give each operator its ValueKind code, precedence, printed
 * operator text and result factory, plus binding and rewriting rules for the operators with
 * operand constraints. ChoiceNode checks operands as they are bound. Its Rebind reshapes the tree:
 * it rotates across kind-252 nodes when HasSheetName accepts both names, folds token, bracketed
 * and numeric endpoints into one OperandEncoder operand when their flag bits agree, and otherwise
 * wraps the two sides in a PairNode. BinaryOperatorNode requires value-typed operands. Its
 * ParseWithContext only advances bvbv and bvbw, while ParseLenient writes bytes into bvbx, and
 * their branches add matching amounts. RepeatNode rewrites the tree in Rebind so it applies to the
 * nearest operands and chains from left to right.
 */
using System.Text;

internal abstract partial class FilterNode
{
	/// <summary>
	/// Kind 5 at precedence 4. It keeps the base FilterNode binding, rebinding and emission, and
	/// differs only in its factory, ResultFactory.ajse.
	/// </summary>
	private sealed class EqualityNode : FilterNode
	{
		public override byte ValueKind()
		{
			return 5;
		}

		public override int Precedence()
		{
			return 4;
		}

		public override string OperatorText()
		{
			return StringPool.Lookup(-187752008);
		}

		protected override ResultFactory CreateResult()
		{
			return ResultFactory.ajse();
		}
	}

	/// <summary>
	/// Kind 13 at precedence 7, the level it shares with ContainsNode, StartsNode and EndsNode;
	/// ParseSimple results come from ComparisonBuilder.atzy.
	/// </summary>
	private sealed class MatchNode : FilterNode
	{
		public override byte ValueKind()
		{
			return 13;
		}

		public override int Precedence()
		{
			return 7;
		}

		public override string OperatorText()
		{
			return StringPool.Lookup(-187698678);
		}

		protected override ResultFactory CreateResult()
		{
			return ComparisonBuilder.atzy();
		}
	}

	/// <summary>
	/// Node that ChoiceNode.RebindRange builds when the two endpoints cannot be folded into one
	/// operand. It shares kind 17, precedence 1 and operator text with ChoiceNode, and it refuses
	/// every later bind, so the operands it is constructed with are final.
	/// </summary>
	[CompactAttribute]
	private sealed class PairNode : BinaryOperatorNode
	{
		/// <summary>
		/// Sets both operands directly, bypassing the FLAG_VALUE checks in
		/// BinaryOperatorNode.TryBindLeft and TryBindRight; the inherited BinaryOperatorNode.Rebind
		/// still checks them during the parse passes.
		/// </summary>
		internal PairNode(Expression2 a, Expression2 b)
		{
			left = a;
			right = b;
		}

		public override byte ValueKind()
		{
			return 17;
		}

		public override int Precedence()
		{
			return 1;
		}

		public override string OperatorText()
		{
			return StringPool.Lookup(-187745934);
		}

		protected override ResultFactory CreateResult()
		{
			return ResultFactory.ajsb();
		}

		/// <summary>
		/// Binding on either side and the compatibility check all pass the same looked-up message
		/// to bkyk and fail, so no new operand can be attached to a PairNode.
		/// </summary>
		public override bool TryBindLeft(Expression2 a, FormulaParser b)
		{
			b.bkyk(StringPool.Lookup(-187783805));
			return false;
		}

		public override bool TryBindRight(Expression2 a, FormulaParser b)
		{
			b.bkyk(StringPool.Lookup(-187783805));
			return false;
		}

		public override bool CheckCompatible(Expression2 a, FormulaParser b)
		{
			b.bkyk(StringPool.Lookup(-187783805));
			return false;
		}

		/// <summary>
		/// A kind-30 operand on either side is rejected before anything is counted; otherwise
		/// BinaryOperatorNode rebinds, type-checks and counts the pair. ParseLenient applies the
		/// same check, so both passes reject the same trees.
		/// </summary>
		public override Expression2 ParseWithContext(char[] a, FormulaParser b, ByteWriter2 e)
		{
			if (left.ValueKind() == 30 || right.ValueKind() == 30)
			{
				ReportInvalidRange(a, b);
				return null;
			}
			return base.ParseWithContext(a, b, e);
		}

		public override Expression2 ParseLenient(char[] a, FormulaParser b, ByteWriter2 e)
		{
			if (left.ValueKind() == 30 || right.ValueKind() == 30)
			{
				ReportInvalidRange(a, b);
				return null;
			}
			return base.ParseLenient(a, b, e);
		}

		/// <summary>
		/// Builds the looked-up prefix followed by left ':' right in source form and hands it to
		/// bkym. Unlike ChoiceNode's version, it reads both operands without a null check.
		/// </summary>
		private void ReportInvalidRange(char[] a, FormulaParser b)
		{
			StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187783040));
			left.AppendToWithContext(a, b, stringBuilder);
			stringBuilder.Append(':');
			right.AppendToWithContext(a, b, stringBuilder);
			b.bkym(stringBuilder);
		}
	}

	/// <summary>
	/// Kind 9 at precedence 7. Its operator text comes from the same lookup as StartsNode's, so the
	/// two print identically and differ only in ValueKind and result factory.
	/// </summary>
	private sealed class ContainsNode : FilterNode
	{
		public override byte ValueKind()
		{
			return 9;
		}

		public override int Precedence()
		{
			return 7;
		}

		public override string OperatorText()
		{
			return StringPool.Lookup(-187698629);
		}

		protected override ResultFactory CreateResult()
		{
			return ComparisonBuilder.auaa();
		}
	}

	/// <summary>
	/// Kind 7 at precedence 3, with results from ResultFactory.ajsf.
	/// </summary>
	private sealed class ConcatNode : FilterNode
	{
		public override byte ValueKind()
		{
			return 7;
		}

		public override int Precedence()
		{
			return 3;
		}

		public override string OperatorText()
		{
			return StringPool.Lookup(-187800416);
		}

		protected override ResultFactory CreateResult()
		{
			return ResultFactory.ajsf();
		}
	}

	/// <summary>
	/// Kind 15 at precedence 2, the level that RepeatNode.Rebind does not rotate through. It
	/// inherits the value-only operand checks and byte emission of BinaryOperatorNode.
	/// </summary>
	[CompactAttribute]
	private sealed class AssignNode : BinaryOperatorNode
	{
		public override byte ValueKind()
		{
			return 15;
		}

		public override int Precedence()
		{
			return 2;
		}

		public override string OperatorText()
		{
			return StringPool.Lookup(-187746057);
		}

		protected override ResultFactory CreateResult()
		{
			return ResultFactory.ajsc();
		}
	}

	/// <summary>
	/// Two-sided node whose endpoints ReportInvalidRange prints as left ':' right. It is checked
	/// while binding. Each parse pass then replaces it with what Rebind returns: a folded
	/// OperandEncoder operand, a PairNode or a rearranged tree.
	/// </summary>
	private sealed class ChoiceNode : FilterNode
	{
		public override byte ValueKind()
		{
			return 17;
		}

		/// <summary>
		/// Overrides the base FLAG_REF, so parents that require FLAG_VALUE operands, such as
		/// BinaryOperatorNode, accept a ChoiceNode.
		/// </summary>
		public override CellFlags ValueType()
		{
			return CellFlags.FLAG_VALUE;
		}

		public override int Precedence()
		{
			return 1;
		}

		public override string OperatorText()
		{
			return StringPool.Lookup(-187745934);
		}

		protected override ResultFactory CreateResult()
		{
			return ResultFactory.ajsb();
		}

		/// <summary>
		/// Accepts constants, the shared ErrorValue.InvalidReference instance (the only kind-28
		/// operand allowed, compared by reference), kind-30 NumericValue operands whose Order lies
		/// in 1..MaxColumns+1, and any kind not listed below. Listed kinds produce a message from
		/// the looked-up prefix and the operand's text, passed to bkym. Example: with MaxColumns
		/// 100, Order 101 binds, while Order 102 or 0 is rejected.
		/// </summary>
		public override bool TryBindLeft(Expression2 a, FormulaParser b)
		{
			if (a.IsConstant())
			{
				left = a;
				return true;
			}
			switch (a.ValueKind())
			{
			case 28:
				if ((object)a != ErrorValue.InvalidReference)
				{
					break;
				}
				left = a;
				return true;
			case 30:
			{
				int order = ((NumericValue)a).Order();
				if (order <= 0 || order > b.MaxColumns + 1)
				{
					break;
				}
				left = a;
				return true;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 18:
			case 19:
			case 20:
			case 22:
			case 23:
			case 24:
			case 25:
			case 29:
			case 31:
			case 32:
			case 64:
			case 96:
			case 247:
				break;
			default:
				left = a;
				return true;
			}
			StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187783891));
			a.AppendTo(stringBuilder);
			b.bkym(stringBuilder);
			return false;
		}

		/// <summary>
		/// Uses the same rules as TryBindLeft, plus a null check. A valid kind-30 right side is
		/// taken only when left is kind 30, a kind-255 token, or a kind-252 node whose right
		/// operand is kind 30, so in that case left must already be bound.
		/// </summary>
		public override bool TryBindRight(Expression2 a, FormulaParser b)
		{
			if (a == null)
			{
				b.bkyk(StringPool.Lookup(-187783914));
				return false;
			}
			if (a.IsConstant())
			{
				right = a;
				return true;
			}
			switch (a.ValueKind())
			{
			case 28:
				if ((object)a != ErrorValue.InvalidReference)
				{
					break;
				}
				right = a;
				return true;
			case 30:
			{
				int order = ((NumericValue)a).Order();
				if (order <= 0 || order > b.MaxColumns + 1 || (left.ValueKind() != 30 && left.ValueKind() != byte.MaxValue && (left.ValueKind() != 252 || ((FilterNode)left).right.ValueKind() != 30)))
				{
					break;
				}
				right = a;
				return true;
			}
			case 3:
			case 4:
			case 5:
			case 6:
			case 7:
			case 8:
			case 9:
			case 10:
			case 11:
			case 12:
			case 13:
			case 14:
			case 15:
			case 16:
			case 18:
			case 19:
			case 20:
			case 22:
			case 23:
			case 24:
			case 25:
			case 29:
			case 31:
			case 32:
			case 64:
			case 96:
			case 247:
				break;
			default:
				right = a;
				return true;
			}
			StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187783695));
			a.AppendTo(stringBuilder);
			b.bkym(stringBuilder);
			return false;
		}

		/// <summary>
		/// Routes through TryBindRight, so a missing operand gets this class's own message rather
		/// than the base FilterNode one, and the same kind rules apply.
		/// </summary>
		public override bool CheckCompatible(Expression2 a, FormulaParser b)
		{
			return TryBindRight(a, b);
		}

		/// <summary>
		/// Each parse pass rebinds first. The pass then continues on whatever Rebind returned, and
		/// a null from Rebind is passed up unchanged.
		/// </summary>
		public override Expression2 ParseWithContext(char[] a, FormulaParser b, ByteWriter2 e)
		{
			Expression2 rebound = Rebind(a, b);
			if (rebound == null)
			{
				return null;
			}
			return rebound.ParseWithContext(a, b, e);
		}

		public override Expression2 ParseLenient(char[] a, FormulaParser b, ByteWriter2 e)
		{
			Expression2 rebound = Rebind(a, b);
			if (rebound == null)
			{
				return null;
			}
			return rebound.ParseLenient(a, b, e);
		}

		public override Cell2 ParseSimple(char[] a, FormulaParser b)
		{
			Expression2 rebound = Rebind(a, b);
			if (rebound == null)
			{
				return null;
			}
			return rebound.ParseSimple(a, b);
		}

		/// <summary>
		/// The public entry always lets RebindRange rebind the right side. skipRight is true only
		/// for the nested call at the start of the kind-17 case, where the inner node's right
		/// operand is about to become this node's left.
		/// </summary>
		public override Expression2 Rebind(char[] a, FormulaParser b)
		{
			return RebindRange(a, b, false);
		}

		/// <summary>
		/// Dispatches on the kind of the left operand. Kinds 17 and 252 are rotated so this node
		/// joins the nearest endpoints. Kinds 255, 253 and 30 are parsed into encoded positions and
		/// folded into one OperandEncoder operand when possible. Every other case reaches the end,
		/// which rebinds the right side unless skipRight and wraps both sides in a PairNode
		/// carrying this node's width.
		/// </summary>
		private Expression2 RebindRange(char[] a, FormulaParser b, bool skipRight)
		{
			switch (left.ValueKind())
			{
			// Left is another kind-17 node, inner(A, K). When K is a kind-252 node (B, C) with a
			// token B and the right side D is not kind 252, this(inner(A, K), D) is regrouped as
			// K(inner(A, B), this(C, D)), provided HasSheetName accepts both A and B.
			case 17:
			{
				FilterNode inner = (FilterNode)left;
				if (inner.right.ValueKind() == 252)
				{
					FilterNode chain = (FilterNode)inner.right;
					if (chain.left.ValueKind() == byte.MaxValue && right.ValueKind() != 252)
					{
						if (inner.left.ValueKind() == byte.MaxValue)
						{
							if (b.HasSheetName(((Token)inner.left).Encode(a)) && b.HasSheetName(((Token)chain.left).Encode(a)))
							{
								inner.right = chain.left;
								chain.left = inner;
								left = chain.right;
								chain.right = this;
								return chain.Rebind(a, b);
							}
						}
						else if (inner.left.IsNullable())
						{
							// When A is itself an operator node O(P, Q) whose precedence is not
							// below this node's and Q is an accepted token, the same regrouping
							// happens inside O's right slot: O(P, K(inner(Q, B), this(C, D))),
							// rebound from O.
							FilterNode outer = (FilterNode)inner.left;
							if (outer.Precedence() >= Precedence())
							{
								if (outer.right.ValueKind() == byte.MaxValue)
								{
									if (b.HasSheetName(((Token)outer.right).Encode(a)) && b.HasSheetName(((Token)chain.left).Encode(a)))
									{
										inner.right = chain.left;
										inner.left = outer.right;
										chain.left = inner;
										left = chain.right;
										chain.right = this;
										outer.right = chain;
										return outer.Rebind(a, b);
									}
								}
								else if (b.Dialect == ParseMode2.Structured && outer.right.ValueKind() == 253)
								{
									// In the Structured dialect a BracketedRef Q whose nhv() is a
									// token has that token paired with B inside inner. The pair
									// goes to bracketed.nhu, and the BracketedRef takes K's left
									// slot.
									BracketedRef bracketed = (BracketedRef)outer.right;
									Expression2 column = bracketed.nhv();
									if (column != null && column.ValueKind() == byte.MaxValue)
									{
										inner.right = chain.left;
										inner.left = column;
										bracketed.nhu(inner);
										chain.left = bracketed;
										left = chain.right;
										chain.right = this;
										outer.right = chain;
										return outer.Rebind(a, b);
									}
								}
							}
						}
						else if (b.Dialect == ParseMode2.Structured && inner.left.ValueKind() == 253)
						{
							// Same BracketedRef handling when A itself is the BracketedRef, with K
							// becoming the new root.
							BracketedRef bracketed = (BracketedRef)inner.left;
							Expression2 column = bracketed.nhv();
							if (column != null && column.ValueKind() == byte.MaxValue)
							{
								inner.right = chain.left;
								inner.left = column;
								bracketed.nhu(inner);
								chain.left = bracketed;
								left = chain.right;
								chain.right = this;
								return chain.Rebind(a, b);
							}
						}
						// No regrouping applies. K keeps B, this node takes C, and the tree
						// becomes inner(A, K(B, this(C, D))). K is rebound before inner, so a null
						// from K stops the rewrite.
						left = chain.right;
						chain.right = this;
						inner.right = chain.Rebind(a, b);
						if (inner.right == null)
						{
							return null;
						}
						return inner.Rebind(a, b);
					}
				}
				// Otherwise the nested node is folded first, with skipRight. If it is still a
				// kind-17 node M(X, Y), this node takes Y and folds (Y, D), and a non-operator
				// result gives M(X, result). If the fold yields an operator node N(Y', Z'), the
				// lines below reorder it to N(X, Y'), with this node as (N, Z'), so grouping runs
				// left to right before the final PairNode.
				left = ((ChoiceNode)left).RebindRange(a, b, true);
				if (left == null)
				{
					return null;
				}
				if (left.ValueKind() == 17)
				{
					FilterNode merged = (FilterNode)left;
					left = merged.right;
					merged.right = RebindRange(a, b, false);
					if (merged.right == null)
					{
						return null;
					}
					if (!merged.right.IsNullable())
					{
						return merged;
					}
					left = merged.left;
					merged = (FilterNode)merged.right;
					right = merged.right;
					merged.right = merged.left;
					merged.left = left;
					left = merged;
				}
				break;
			}
			// Left is a token, and ParseLong gives its encoded position. The mask
			// 13510798882111488 is the single-bit masks 4503599627370496 and 9007199254740992
			// combined. A start equal to that mask skips straight to the kind-252 rotation after
			// this block.
			case byte.MaxValue:
			{
				long start = ((Token)left).ParseLong(a, b);
				if (start != 13510798882111488L)
				{
					long end = 13510798882111488L;
					byte rightKind = right.ValueKind();
					// A numeric right endpoint is rejected under hasHeader. Without hasHeader it
					// is folded only when start has the 4503599627370496 bit: its 1-based Order
					// becomes EncodeBaseOperand(Order - 1, true), and equal endpoints give one
					// immediate operand rather than a pair. Without that bit, end stays at the
					// combined mask and the code falls through.
					if (rightKind == 30)
					{
						if (b.hasHeader)
						{
							ReportInvalidRange(a, b);
							return null;
						}
						if ((start & 4503599627370496L) != 0L)
						{
							end = OperandEncoder.EncodeBaseOperand(((NumericValue)right).Order() - 1, true);
							Expression2 rows = (start == end) ? OperandEncoder.CreateImmediateOperand(start) : OperandEncoder.CreatePairOperand(start, end);
							if (left.Width() != 0)
							{
								rows = rows.ElementAt(left.Width());
							}
							return rows;
						}
					}
					else if (rightKind == 252)
					{
						// this(A, K(B, C)) becomes K(this(A, B), C) when HasSheetName accepts both
						// encoded token texts.
						FilterNode chain = (FilterNode)right;
						if (chain.left.ValueKind() == byte.MaxValue && b.HasSheetName(((Token)left).Encode(a)) && b.HasSheetName(((Token)chain.left).Encode(a)))
						{
							right = chain.left;
							chain.left = this;
							return chain.Rebind(a, b);
						}
					}
					else if (rightKind == 253)
					{
						if (b.hasHeader)
						{
							end = ((BracketedRef)right).nht(a, b);
						}
					}
					else if (rightKind == byte.MaxValue)
					{
						end = ((Token)right).ParseLong(a, b);
					}
					// Equal positions with a mask bit set collapse to one immediate operand.
					// Otherwise equal mask bits, including both zero, give a pair operand.
					// Example: start and end that differ but both carry only the 9007199254740992
					// bit produce CreatePairOperand(start, end), with the left token's width
					// applied.
					if (start == end && (start & 13510798882111488L) != 0L)
					{
						Expression2 single = OperandEncoder.CreateImmediateOperand(start);
						if (left.Width() != 0)
						{
							single = single.ElementAt(left.Width());
						}
						return single;
					}
					if ((start & 13510798882111488L) == (end & 13510798882111488L))
					{
						Expression2 range = OperandEncoder.CreatePairOperand(start, end);
						if (left.Width() != 0)
						{
							range = range.ElementAt(left.Width());
						}
						return range;
					}
					// Mismatched bits are an error when start has the 4503599627370496 bit. Other
					// mismatches keep the right side as a separate operand inside a PairNode.
					if ((start & 4503599627370496L) != 0L)
					{
						ReportInvalidRange(a, b);
						return null;
					}
					if (!skipRight)
					{
						right = right.Rebind(a, b);
						if (right == null)
						{
							return null;
						}
					}
					// With the 9007199254740992 bit, the left token is resolved by name through
					// ResolveSymbolOperand; otherwise its parsed position becomes an immediate
					// operand. The token's width goes on that left operand and this node's width
					// on the PairNode.
					if ((start & 9007199254740992L) != 0L)
					{
						Expression2 named = OperandEncoder.ResolveSymbolOperand(null, ((Token)left).Encode(a), b);
						if (named == null)
						{
							return null;
						}
						named = new PairNode(named.ElementAt(left.Width()), right);
						if (width != 0)
						{
							named = named.ElementAt(width);
						}
						return named;
					}
					Expression2 pair = new PairNode(OperandEncoder.CreateImmediateOperand(start).ElementAt(left.Width()), right);
					if (width != 0)
					{
						pair = pair.ElementAt(width);
					}
					return pair;
				}
				// start equals the combined mask, so only the kind-252 rotation remains; anything
				// else reaches the generic PairNode at the end.
				if (right.ValueKind() != 252)
				{
					break;
				}
				FilterNode next = (FilterNode)right;
				if (next.left.ValueKind() != byte.MaxValue || !b.HasSheetName(((Token)left).Encode(a)) || !b.HasSheetName(((Token)next.left).Encode(a)))
				{
					break;
				}
				right = next.left;
				next.left = this;
				return next.Rebind(a, b);
			}
			// BracketedRef endpoints are parsed through nht only under hasHeader. Matching mask
			// bits fold into a pair operand; otherwise a PairNode is built. In the Structured
			// dialect, a BracketedRef with non-null nhv() is rotated into a kind-252 right side
			// whose left is a token, as in the token case.
			case 253:
			{
				if (b.hasHeader)
				{
					long start = ((BracketedRef)left).nht(a, b);
					if (start != 13510798882111488L)
					{
						long end = 13510798882111488L;
						if (right.ValueKind() == byte.MaxValue)
						{
							end = ((Token)right).ParseLong(a, b);
						}
						else if (right.ValueKind() == 253)
						{
							end = ((BracketedRef)right).nht(a, b);
						}
						if ((start & 13510798882111488L) == (end & 13510798882111488L))
						{
							return OperandEncoder.CreatePairOperand(start, end).ElementAt(left.Width());
						}
						if (!skipRight)
						{
							right = right.Rebind(a, b);
							if (right == null)
							{
								return null;
							}
						}
						Expression2 pair = new PairNode(OperandEncoder.CreateImmediateOperand(start).ElementAt(left.Width()), right);
						if (width != 0)
						{
							pair = pair.ElementAt(width);
						}
						return pair;
					}
				}
				if (b.Dialect != ParseMode2.Structured || right.ValueKind() != 252 || ((BracketedRef)left).nhv() == null)
				{
					break;
				}
				FilterNode next = (FilterNode)right;
				if (next.left.ValueKind() != byte.MaxValue)
				{
					break;
				}
				right = next.left;
				next.left = this;
				return next.Rebind(a, b);
			}
			// A numeric left endpoint is an error under hasHeader. Two numeric endpoints both go
			// through EncodeBaseOperand(Order - 1, true): Orders 3 and 5 give a pair of
			// EncodeBaseOperand(2, true) and EncodeBaseOperand(4, true). A token right side is
			// accepted only if it parses to something other than the combined mask and carries the
			// 4503599627370496 bit; anything else is reported.
			case 30:
			{
				if (b.hasHeader)
				{
					StringBuilder message = new StringBuilder(StringPool.Lookup(-187783717));
					left.AppendToWithContext(a, b, message);
					b.bkym(message);
					return null;
				}
				if (right.ValueKind() == 30)
				{
					Expression2 rows = OperandEncoder.CreatePairOperand(OperandEncoder.EncodeBaseOperand(((NumericValue)left).Order() - 1, true), OperandEncoder.EncodeBaseOperand(((NumericValue)right).Order() - 1, true));
					if (left.Width() != 0)
					{
						rows = rows.ElementAt(left.Width());
					}
					return rows;
				}
				if (right.ValueKind() == byte.MaxValue)
				{
					long end = ((Token)right).ParseLong(a, b);
					if (end != 13510798882111488L && (end & 4503599627370496L) != 0L)
					{
						Expression2 rows = OperandEncoder.CreatePairOperand(OperandEncoder.EncodeBaseOperand(((NumericValue)left).Order() - 1, true), end);
						if (left.Width() != 0)
						{
							rows = rows.ElementAt(left.Width());
						}
						return rows;
					}
				}
				ReportInvalidRange(a, b);
				return null;
			}
			// Left is a kind-252 node K(P, X), and this node first takes X. With
			// HasAlternateDelimiter, bkyb equal to Context2.NamedRange, and D a kind-252 node
			// whose token prefix has the same length and encoded text as P, D's prefix is dropped,
			// so K(P, X) with K'(P, Y) is treated as K(P, X with Y).
			case 252:
			{
				cnz node = (cnz)left;
				left = node.right;
				if (b.HasAlternateDelimiter && right.ValueKind() == 252 && b.bkyb == Context2.NamedRange && node.left.ValueKind() == byte.MaxValue)
				{
					cnz other = (cnz)right;
					if (other.left.ValueKind() == byte.MaxValue)
					{
						Token first = (Token)node.left;
						Token second = (Token)other.left;
						if (first.Length() == second.Length() && first.Encode(a).Equals(second.Encode(a)))
						{
							right = other.right;
						}
					}
				}
				node.right = RebindRange(a, b, false);
				if (node.right == null)
				{
					return null;
				}
				// Only a fold of kind 251 or 250 stays inside K. Any other result is discarded: K
				// gets this node's current left back, and K and the rebound right side are joined
				// by a PairNode.
				if (node.right.ValueKind() == 251 || node.right.ValueKind() == 250)
				{
					return node.Rebind(a, b);
				}
				node.right = left;
				if (!skipRight)
				{
					right = right.Rebind(a, b);
					if (right == null)
					{
						return null;
					}
				}
				Expression2 result = node.Rebind(a, b);
				if (result == null)
				{
					return null;
				}
				result = new PairNode(result, right);
				if (width != 0)
				{
					result = result.ElementAt(width);
				}
				return result;
			}
			default:
				break;
			}
			// Generic end for unhandled kinds and for branches that break out. The right side is
			// rebound unless skipRight, and ElementAt applies this node's width to the new
			// PairNode.
			if (!skipRight)
			{
				right = right.Rebind(a, b);
				if (right == null)
				{
					return null;
				}
			}
			Expression2 combined = new PairNode(left, right);
			if (width != 0)
			{
				combined = combined.ElementAt(width);
			}
			return combined;
		}

		/// <summary>
		/// Null-tolerant version: a missing side contributes nothing, leaving only the ':' in its
		/// place.
		/// </summary>
		private void ReportInvalidRange(char[] a, FormulaParser b)
		{
			StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187783040));
			if (left != null)
			{
				left.AppendToWithContext(a, b, stringBuilder);
			}
			stringBuilder.Append(':');
			if (right != null)
			{
				right.AppendToWithContext(a, b, stringBuilder);
			}
			b.bkym(stringBuilder);
		}
	}

	/// <summary>
	/// Kind 10 at precedence 7, printed with the same text as ContainsNode; results come from
	/// ComparisonBuilder.atzz.
	/// </summary>
	private sealed class StartsNode : FilterNode
	{
		public override byte ValueKind()
		{
			return 10;
		}

		public override int Precedence()
		{
			return 7;
		}

		public override string OperatorText()
		{
			return StringPool.Lookup(-187698629);
		}

		protected override ResultFactory CreateResult()
		{
			return ComparisonBuilder.atzz();
		}
	}

	/// <summary>
	/// Kind 14 at precedence 7, with results from ComparisonBuilder.auab.
	/// </summary>
	private sealed class EndsNode : FilterNode
	{
		public override byte ValueKind()
		{
			return 14;
		}

		public override int Precedence()
		{
			return 7;
		}

		public override string OperatorText()
		{
			return StringPool.Lookup(-187794871);
		}

		protected override ResultFactory CreateResult()
		{
			return ComparisonBuilder.auab();
		}
	}

	/// <summary>
	/// Base for operators whose operands must be FLAG_VALUE typed. Type errors name the operator
	/// through OperatorText, and the header ParseLenient writes depends on operandClass.
	/// </summary>
	[CompactAttribute]
	private abstract class BinaryOperatorNode : FilterNode
	{
		/// <summary>
		/// Cached ClassifyOperand result for this node. 0 works as the not-yet-computed marker
		/// because ClassifyOperand only returns 6, 7 or 9.
		/// </summary>
		private byte operandClass;

		/// <summary>
		/// Binding accepts only FLAG_VALUE operands and makes no exception for constants, whereas
		/// Rebind lets constants through.
		/// </summary>
		public override bool TryBindLeft(Expression2 a, FormulaParser b)
		{
			if (a.ValueType() == CellFlags.FLAG_VALUE)
			{
				left = a;
				return true;
			}
			ReportTypeError(b);
			return false;
		}

		public override bool TryBindRight(Expression2 a, FormulaParser b)
		{
			if (a.ValueType() == CellFlags.FLAG_VALUE)
			{
				right = a;
				return true;
			}
			ReportTypeError(b);
			return false;
		}

		public override CellFlags ValueType()
		{
			return CellFlags.FLAG_VALUE;
		}

		/// <summary>
		/// Rebinds left before right and stops at the first null, or at the first operand that is
		/// neither constant nor value-typed, which also reports a type error. On success it returns
		/// this node unchanged.
		/// </summary>
		public override Expression2 Rebind(char[] a, FormulaParser b)
		{
			left = left.Rebind(a, b);
			if (left == null)
			{
				return null;
			}
			if (!left.IsConstant() && left.ValueType() != CellFlags.FLAG_VALUE)
			{
				ReportTypeError(b);
				return null;
			}
			right = right.Rebind(a, b);
			if (right == null)
			{
				return null;
			}
			if (!right.IsConstant() && right.ValueType() != CellFlags.FLAG_VALUE)
			{
				ReportTypeError(b);
				return null;
			}
			return this;
		}

		/// <summary>
		/// Appends the operator text and a closing quote to the looked-up prefix and passes the
		/// result to bkym.
		/// </summary>
		private void ReportTypeError(FormulaParser a)
		{
			StringBuilder stringBuilder = new StringBuilder(StringPool.Lookup(-187784123));
			stringBuilder.Append(OperatorText());
			stringBuilder.Append('\'');
			a.bkym(stringBuilder);
		}

		/// <summary>
		/// Counting counterpart of ParseLenient. A rebind that replaces this node hands the pass to
		/// the replacement. Kind-28 operands are not visited; each adds a fixed 5 (QuotedOutput) or
		/// 7 instead. Example with both sides kind 28 and QuotedOutput: 10 + 1 = 11, matching
		/// ParseLenient's two blocks of 1 + 4 plus its kind byte.
		/// </summary>
		public override Expression2 ParseWithContext(char[] a, FormulaParser b, ByteWriter2 e)
		{
			Expression2 rebound = Rebind(a, b);
			if (rebound == null)
			{
				return null;
			}
			if ((object)rebound != this)
			{
				return rebound.ParseWithContext(a, b, e);
			}
			if (left.ValueKind() == 28)
			{
				if (left.Width() != 0)
				{
					BitOps2.xxh(left.Width(), e);
				}
				if (right.ValueKind() == 28)
				{
					if (right.Width() != 0)
					{
						BitOps2.xxh(right.Width(), e);
					}
					e.bvbv += (b.QuotedOutput ? 10 : 14);
				}
				else
				{
					e.bvbv += (b.QuotedOutput ? 5 : 7);
					right = right.ParseWithContext(a, b, e);
				}
				e.bvbv++;
			}
			else if (right.ValueKind() == 28)
			{
				if (right.Width() != 0)
				{
					BitOps2.xxh(right.Width(), e);
				}
				left = left.ParseWithContext(a, b, e);
				// Only the right side is kind 28. The 6 or 8 covers its 5- or 7-byte block plus
				// the kind byte, since this branch skips the shared increment.
				e.bvbv += (b.QuotedOutput ? 6 : 8);
			}
			else if (b.airr)
			{
				left = left.ParseWithContext(a, b, e);
				if (left == null)
				{
					return null;
				}
				right = right.ParseWithContext(a, b, e);
				if (right == null)
				{
					return null;
				}
				e.bvbv++;
			}
			else
			{
				// Outermost operator: it counts header plus kind byte by operandClass, 4 for class
				// 9 (3 + 1) and 8 otherwise (7 + 1). Class 6 also reserves 20 in bvbw. airr is set
				// around the operands so nested operators skip their headers.
				if (operandClass == 0)
				{
					operandClass = ClassifyOperand(this);
				}
				if (operandClass == 9)
				{
					e.bvbv += 4;
				}
				else if (operandClass == 6)
				{
					e.bvbv += 8;
					e.bvbw += 20;
				}
				else
				{
					e.bvbv += 8;
				}
				b.airr = true;
				left = left.ParseWithContext(a, b, e);
				if (left == null)
				{
					return null;
				}
				right = right.ParseWithContext(a, b, e);
				if (right == null)
				{
					return null;
				}
				b.airr = false;
			}
			if (width != 0)
			{
				BitOps2.xxh(width, e);
			}
			return this;
		}

		/// <summary>
		/// Writing pass. airn is forced to FLAG_VALUE for the operands and restored from flags
		/// afterwards. Each kind-28 operand is not emitted; instead a byte 42 is written and 4 or 6
		/// further positions are skipped.
		/// </summary>
		public override Expression2 ParseLenient(char[] a, FormulaParser b, ByteWriter2 e)
		{
			Expression2 rebound = Rebind(a, b);
			if (rebound == null)
			{
				return null;
			}
			if ((object)rebound != this)
			{
				return rebound.ParseLenient(a, b, e);
			}
			CellFlags flags = b.airn;
			b.airn = CellFlags.FLAG_VALUE;
			if (left.ValueKind() == 28)
			{
				if (left.Width() != 0)
				{
					BitOps2.xxh(left.Width(), e, 0);
				}
				e.bvbx[e.bvbv++] = 42;
				e.bvbv += (b.QuotedOutput ? 4 : 6);
				if (right.ValueKind() == 28)
				{
					if (right.Width() != 0)
					{
						BitOps2.xxh(right.Width(), e, 0);
					}
					e.bvbx[e.bvbv++] = 42;
					e.bvbv += (b.QuotedOutput ? 4 : 6);
				}
				else
				{
					right = right.ParseLenient(a, b, e);
				}
			}
			else if (right.ValueKind() == 28)
			{
				left = left.ParseLenient(a, b, e);
				if (right.Width() != 0)
				{
					BitOps2.xxh(right.Width(), e, 0);
				}
				e.bvbx[e.bvbv++] = 42;
				e.bvbv += (b.QuotedOutput ? 4 : 6);
			}
			else if (b.airr)
			{
				left = left.ParseLenient(a, b, e);
				if (left == null)
				{
					return null;
				}
				right = right.ParseLenient(a, b, e);
				if (right == null)
				{
					return null;
				}
			}
			else
			{
				// The header byte at num combines operandClass with the caller's airn flags. Class
				// 9 takes 3 positions and moves num to the second. Other classes take 7 and move
				// num to offset 5; class 7 also writes 23 at offset 1, and class 6 writes 1 at
				// bvbx[bvbw] and reserves 20 in bvbw.
				if (operandClass == 0)
				{
					operandClass = ClassifyOperand(this);
				}
				int num = e.bvbv;
				if (operandClass == 9)
				{
					e.bvbx[num] = (byte)(9 | (int)flags);
					e.bvbv += 3;
					num++;
				}
				else
				{
					e.bvbx[num] = (byte)(operandClass | (int)flags);
					if (operandClass == 7)
					{
						e.bvbx[num + 1] = 23;
					}
					else if (operandClass == 6)
					{
						e.bvbx[e.bvbw] = 1;
						e.bvbw += 20;
					}
					e.bvbv += 7;
					num += 5;
				}
				b.airr = true;
				left = left.ParseLenient(a, b, e);
				if (left == null)
				{
					return null;
				}
				right = right.ParseLenient(a, b, e);
				if (right == null)
				{
					return null;
				}
				b.airr = false;
				b.airn = flags;
				if (width != 0)
				{
					BitOps2.xxh(width, e, 0);
				}
				// Back-fills bvbv - num - 1 at num before the kind byte is appended. Example:
				// class 9 starting at p with 10 operand bytes gives num = p + 1 and bvbv = p + 13,
				// so 11 is stored, counting the operand bytes and the kind byte written next.
				ValueConverter.WriteInt16(e.bvbx, num, (short)(e.bvbv - num - 1));
				e.bvbx[e.bvbv++] = this.ValueKind();
				return this;
			}
			// Branches without a header restore airn and append only the width and the kind byte.
			b.airn = flags;
			if (width != 0)
			{
				BitOps2.xxh(width, e, 0);
			}
			e.bvbx[e.bvbv++] = this.ValueKind();
			return this;
		}

		/// <summary>
		/// Kinds listed below give 9, kind 28 gives 7, and kinds 250 and 251 give 9 only when
		/// ExtractBase finds a base, else 6. Kind 21 defers to its TextDecorator inner. An operator
		/// node takes its left side's class unless that is 6, in which case the right side decides.
		/// Anything else is 6. Applied to this node, a token on the left therefore yields 9.
		/// </summary>
		private byte ClassifyOperand(Expression2 a)
		{
			byte b = a.ValueKind();
			switch (b)
			{
			case 33:
			case 34:
			case 35:
			case 57:
			case 58:
			case 59:
			case 65:
			case 66:
			case 67:
			case 89:
			case 90:
			case 91:
			case 97:
			case 98:
			case 99:
			case 121:
			case 122:
			case 123:
			case 248:
			case 249:
			case 252:
			case byte.MaxValue:
				return 9;
			case 21:
				return ClassifyOperand(((TextDecorator)a).GetInner());
			case 28:
				return 7;
			case 250:
			case 251:
				if (OperandEncoder.ExtractBase(a) != null)
				{
					return 9;
				}
				return 6;
			}
			if (a.IsNullable())
			{
				byte b2 = ClassifyOperand(((FilterNode)a).left);
				if (b2 != 6)
				{
					return b2;
				}
				return ClassifyOperand(((FilterNode)a).right);
			}
			return 6;
		}
	}

	/// <summary>
	/// Highest precedence in this file (8). It accepts any operand at bind time and leaves type
	/// checks and reassociation to Rebind.
	/// </summary>
	[CompactAttribute]
	private sealed class RepeatNode : BinaryOperatorNode
	{
		/// <summary>
		/// Sets width directly; CreateRepeatNode passes 0.
		/// </summary>
		internal RepeatNode(int a)
		{
			width = a;
		}

		public override byte ValueKind()
		{
			return 16;
		}

		public override int Precedence()
		{
			return 8;
		}

		public override string OperatorText()
		{
			return StringPool.Lookup(-187725979);
		}

		protected override ResultFactory CreateResult()
		{
			return ResultFactory.ajry();
		}

		public override bool TryBindLeft(Expression2 a, FormulaParser b)
		{
			left = a;
			return true;
		}

		public override bool TryBindRight(Expression2 a, FormulaParser b)
		{
			right = a;
			return true;
		}

		public override Expression2 Rebind(char[] a, FormulaParser b)
		{
			left = left.Rebind(a, b);
			if (left == null)
			{
				b.bkyk(StringPool.Lookup(-187783870));
				return null;
			}
			// A left side that is neither constant nor value-typed is searched down its right
			// spine, through operator nodes above precedence 2 and kind-18/19 TextDecorators, for
			// a value-typed operand. That operand becomes this node's left, this node takes its
			// place, and the original left subtree is returned as the new root: with left (P op Q)
			// and Q value-typed, the result is (P op (Q this R)).
			if (!left.IsConstant() && left.ValueType() != CellFlags.FLAG_VALUE)
			{
				Expression2 result = left;
				Expression2 current = left;
				while (true)
				{
					if (current.IsNullable())
					{
						FilterNode node = (FilterNode)current;
						if (node.Precedence() <= 2)
						{
							break;
						}
						if (node.right.ValueType() == CellFlags.FLAG_VALUE)
						{
							left = node.right;
							node.right = Rebind(a, b);
							if (node.right == null)
							{
								return null;
							}
							return result;
						}
						current = node.right;
						continue;
					}
					if (current.ValueKind() != 18 && current.ValueKind() != 19)
					{
						break;
					}
					TextDecorator decorator = (TextDecorator)current;
					left = decorator.GetInner();
					if (left.ValueType() != CellFlags.FLAG_VALUE)
					{
						current = left;
						continue;
					}
					current = Rebind(a, b);
					if (current == null)
					{
						return null;
					}
					decorator.SetInner(current);
					return result;
				}
				b.bkyk(StringPool.Lookup(-187783870));
				return null;
			}
			// A RepeatNode on the right is unrolled left to right: x this (y next z) becomes (x
			// next y) this z, repeated while the new right is still kind 16. If next's left is an
			// operator above precedence 2 other than kind 16, that operator is lifted instead: x
			// this ((L op M) next z) becomes (x this L) op (M next z).
			if (right.ValueKind() == 16)
			{
				do
				{
					FilterNode next = (FilterNode)right;
					if (next.left.IsNullable() && next.left.ValueKind() != 16)
					{
						FilterNode nested = (FilterNode)next.left;
						if (nested.Precedence() > 2)
						{
							right = nested.left;
							nested.left = this;
							next.left = nested.right;
							nested.right = next;
							return nested.Rebind(a, b);
						}
					}
					right = next.right;
					next.right = next.left.Rebind(a, b);
					if (next.right == null)
					{
						return null;
					}
					if (!next.right.IsConstant() && next.right.ValueType() != CellFlags.FLAG_VALUE)
					{
						b.bkyk(StringPool.Lookup(-187783870));
						return null;
					}
					next.left = left;
					left = next;
				}
				while (right.ValueKind() == 16);
			}
			// An operator above precedence 2 on the right is split: x this (p op q) becomes (x
			// this p) op q, and the whole tree is rebound from op. In this file, only precedences
			// 1 and 2 stay on the right.
			if (right.IsNullable())
			{
				FilterNode chain = (FilterNode)right;
				if (chain.Precedence() > 2)
				{
					right = chain.left;
					chain.left = this;
					return chain.Rebind(a, b);
				}
			}
			right = right.Rebind(a, b);
			if (right == null)
			{
				return null;
			}
			if (!right.IsConstant() && right.ValueType() != CellFlags.FLAG_VALUE)
			{
				b.bkyk(StringPool.Lookup(-187783870));
				return null;
			}
			return this;
		}

		/// <summary>
		/// Rebind can move this node under another. The simple pass continues from the returned
		/// root when it differs, and otherwise builds the result through FilterNode.ParseSimple.
		/// </summary>
		public override Cell2 ParseSimple(char[] a, FormulaParser b)
		{
			Expression2 rebound = Rebind(a, b);
			if (rebound == null)
			{
				return null;
			}
			if ((object)rebound != this)
			{
				return rebound.ParseSimple(a, b);
			}
			return base.ParseSimple(a, b);
		}
	}

	/// <summary>
	/// Kind 4 at precedence 5, with results from ResultFactory.ajsd.
	/// </summary>
	private sealed class OptionalNode : FilterNode
	{
		public override byte ValueKind()
		{
			return 4;
		}

		public override int Precedence()
		{
			return 5;
		}

		public override string OperatorText()
		{
			return StringPool.Lookup(-187815500);
		}

		protected override ResultFactory CreateResult()
		{
			return ResultFactory.ajsd();
		}
	}
}
