/// <summary>
/// Picks one best candidate for a call from a stream of offered candidates. Value(Candidate3) keeps
/// only candidates that AcceptsInvocation allows, storing the fbip() result instead of any
/// candidate that IsNormalForm rejects. Value() then returns the single stored candidate that
/// IsBetterThan every other. MatchesArguments and IsMoreSpecific give subclasses arity, binding and
/// specificity tests, all measured against the argument types fixed at construction. CanBind and
/// the conversion checks defer to TypeConversionRules.IsBindable.
/// </summary>
internal abstract class CandidateResolver : IValueHolder3
{
	/// <summary>
	/// Fixed at construction; every arity, binding and specificity check compares candidate
	/// parameters position by position against this array.
	/// </summary>
	private readonly Argument2[] argumentTypes;

	/// <summary>
	/// Stays null until the first accepted candidate, which is how Value() knows to return null
	/// when nothing was accepted.
	/// </summary>
	private System.Collections.Generic.List<Candidate3> candidates;

	protected abstract bool AcceptsInvocation(Candidate3 candidate);

	protected abstract bool IsBetterThan(Candidate3 candidate, Candidate3 other);

	protected CandidateResolver(Argument2[] argumentTypes)
	{
		this.argumentTypes = argumentTypes;
	}

	public void Value(Candidate3 candidate)
	{
		if (!this.AcceptsInvocation(candidate))
		{
			return;
		}
		if (this.candidates == null)
		{
			this.candidates = new System.Collections.Generic.List<Candidate3>();
		}
		// The stored entry is the fbip() result rather than the candidate itself, so later
		// comparisons see that replacement.
		if (!this.IsNormalForm(candidate))
		{
			candidate = candidate.fbip();
		}
		this.candidates.Add(candidate);
	}

	/// <summary>
	/// In var-args mode the parameter count must equal the argument count. Otherwise a
	/// parameterless candidate matches only an empty argument list, surplus arguments must bind to
	/// the last parameter's cdsn() type, and surplus parameters must each pass cdsp() or cdsm().
	/// For example, 3 arguments against 2 parameters passes arity if the third argument binds to
	/// that type; ArgumentsMatch then checks the first two.
	/// </summary>
	protected bool MatchesArguments(Candidate3 candidate)
	{
		if (this.IsVarArgs())
		{
			if (candidate.GetParameters().Length != this.argumentTypes.Length)
			{
				return false;
			}
		}
		else
		{
			if (candidate.GetParameters().Length == 0)
			{
				return this.argumentTypes.Length == 0;
			}
			if (!this.CoversMissingArguments(candidate))
			{
				return false;
			}
			if (!this.AcceptsExtraParameters(candidate))
			{
				return false;
			}
		}
		return this.ArgumentsMatch(candidate);
	}

	private bool CoversMissingArguments(Candidate3 candidate)
	{
		int num = candidate.GetParameters().Length;
		if (num >= this.argumentTypes.Length)
		{
			return true;
		}
		// num is at least 1 here because MatchesArguments returns earlier for zero parameters, so
		// num - 1 is the last parameter.
		ArgumentInfo2 parameter = this.GetArgument(candidate, num - 1);
		if (!parameter.cdsm())
		{
			return false;
		}
		Argument2 item = parameter.cdsn();
		for (int i = num; i < this.argumentTypes.Length; i++)
		{
			if (!CandidateResolver.CanBind(this.argumentTypes[i], item))
			{
				return false;
			}
		}
		return true;
	}

	private bool AcceptsExtraParameters(Candidate3 candidate)
	{
		int num = candidate.GetParameters().Length;
		if (num <= this.argumentTypes.Length)
		{
			return true;
		}
		for (int i = this.argumentTypes.Length; i < num; i++)
		{
			ArgumentInfo2 parameter = this.GetArgument(candidate, i);
			if (!parameter.cdsp() && !parameter.cdsm())
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Only the overlapping prefix is compared. Outside var-args mode, a failed direct bind is
	/// forgiven when the parameter's cdsm() holds and the argument binds to its cdsn() type.
	/// </summary>
	private bool ArgumentsMatch(Candidate3 candidate)
	{
		int num = System.Math.Min(candidate.GetParameters().Length, this.argumentTypes.Length);
		for (int i = 0; i < num; i++)
		{
			Argument2 argumentType = this.argumentTypes[i];
			ArgumentInfo2 parameter = this.GetArgument(candidate, i);
			if (!CandidateResolver.CanBind(argumentType, parameter))
			{
				if (!this.IsVarArgs())
				{
					if (parameter.cdsm())
					{
						Argument2 elementType = parameter.cdsn();
						if (CandidateResolver.CanBind(argumentType, elementType))
						{
							continue;
						}
					}
				}
				return false;
			}
		}
		return true;
	}

	protected virtual ArgumentInfo2 GetArgument(Candidate3 candidate, int index)
	{
		return candidate.GetParameters()[index];
	}

	protected virtual Argument2 GetDeclaredType(Candidate3 candidate)
	{
		return candidate.GetMemberInfo();
	}

	private static bool CanBind(Argument2 target, Argument2 source)
	{
		return TypeConversionRules.IsBindable(target, source);
	}

	/// <summary>
	/// Always true in var-args mode. With no arguments, or with more parameters than arguments, it
	/// is true when the candidate has no params array. Otherwise it is true when the last argument
	/// needs no expanded form. Example: with 2 arguments and 2 parameters, where the second
	/// argument does not bind to parameter 1, UsesExpandedForm(candidate, 1) is true, so the result
	/// is false.
	/// </summary>
	private bool IsNormalForm(Candidate3 candidate)
	{
		return this.IsVarArgs() || ((this.argumentTypes.Length == 0 || this.argumentTypes.Length < candidate.GetParameters().Length) ? (!candidate.HasParamsArray()) : (!this.UsesExpandedForm(candidate, this.argumentTypes.Length - 1)));
	}

	/// <summary>
	/// True only at or past the last parameter: always past it, and at it only when the argument
	/// does not bind directly. With 3 parameters, index 1 gives false, index 2 depends on binding,
	/// and index 3 gives true.
	/// </summary>
	private bool UsesExpandedForm(Candidate3 candidate, int index)
	{
		if (this.IsVarArgs())
		{
			return false;
		}
		int num = candidate.GetParameters().Length;
		return index >= num - 1 && (index >= num || !CandidateResolver.CanBind(this.argumentTypes[index], this.GetArgument(candidate, index)));
	}

	/// <summary>
	/// A lone accepted candidate wins, since there is nothing to compare it with. If two candidates
	/// pass IsBestCandidate, or none do, the result is null.
	/// </summary>
	public virtual Candidate3 Value()
	{
		if (this.candidates == null)
		{
			return null;
		}
		Candidate3 result = null;
		foreach (Candidate3 item in this.candidates)
		{
			if (this.IsBestCandidate(item))
			{
				if (result != null)
				{
					return null;
				}
				result = item;
			}
		}
		return result;
	}

	/// <summary>
	/// Other entries are skipped by reference. The same instance added twice is therefore never
	/// compared with itself, both entries can pass, and Value() then returns null.
	/// </summary>
	private bool IsBestCandidate(Candidate3 candidate)
	{
		foreach (Candidate3 other in this.candidates)
		{
			if (candidate != other && !this.IsBetterThan(candidate, other))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// If other has the better conversion at any argument, the result is false at once; otherwise
	/// one strictly better position is enough. Without a strict win, and outside var-args mode, the
	/// tie-breaks run in order. Normal form beats expanded form. Lacking optional trailing
	/// parameters beats having them. Among expanded-form candidates without such parameters, the
	/// one with more parameters wins.
	/// </summary>
	protected bool IsMoreSpecific(Candidate3 candidate, Candidate3 other)
	{
		bool result = false;
		int i = 0;
		while (i < this.argumentTypes.Length)
		{
			Argument2 argumentType = this.argumentTypes[i];
			Argument2 firstType = this.GetEffectiveArgumentType(candidate, i);
			Argument2 secondType = this.GetEffectiveArgumentType(other, i);
			if (CandidateResolver.IsBetterConversion(argumentType, secondType, firstType))
			{
				return false;
			}
			if (CandidateResolver.IsBetterConversion(argumentType, firstType, secondType))
			{
				result = true;
			}
			i++;
		}
		if (result)
		{
			return true;
		}
		if (!this.IsVarArgs())
		{
			bool flag = this.IsNormalForm(candidate);
			bool flag2 = this.IsNormalForm(other);
			if (flag && !flag2)
			{
				return true;
			}
			if (!flag && flag2)
			{
				return false;
			}
			// Both casts require the compared candidates to be MemberInvoker instances; anything
			// else throws InvalidCastException.
			bool flag3 = this.HasOptionalTrailingParameters((MemberInvoker)candidate);
			bool flag4 = this.HasOptionalTrailingParameters((MemberInvoker)other);
			if (!flag3 && flag4)
			{
				return true;
			}
			if (flag3 && !flag4)
			{
				return false;
			}
			if (!flag && !flag3 && candidate.GetParameters().Length > other.GetParameters().Length)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// At an expanded-form position the last parameter's cdsn() type stands in, so arguments beyond
	/// the parameter list are compared against it.
	/// </summary>
	private Argument2 GetEffectiveArgumentType(Candidate3 candidate, int index)
	{
		return this.UsesExpandedForm(candidate, index) ? this.GetArgument(candidate, candidate.GetParameters().Length - 1).cdsn() : this.GetArgument(candidate, index);
	}

	/// <summary>
	/// Unless target.atzx() holds, equal bllp() values decide first: first matching alone wins, and
	/// second matching loses. Next, IsBindable(first, second) holding without IsBindable(second,
	/// first) wins. Last, when neither type sets bllt() or bllv(), a signed integral first beats an
	/// unsigned second unless second's type code is Char.
	/// </summary>
	private static bool IsBetterConversion(Argument2 target, Argument2 first, Argument2 second)
	{
		if (!target.atzx())
		{
			bool firstMatches = target.bllp() == first.bllp();
			bool secondMatches = target.bllp() == second.bllp();
			if (firstMatches && !secondMatches)
			{
				return true;
			}
			if (secondMatches)
			{
				return false;
			}
		}
		if (TypeConversionRules.IsBindable(first, second) && !TypeConversionRules.IsBindable(second, first))
		{
			return true;
		}
		if (TypeConversionRules.IsBindable(second, first))
		{
			return false;
		}
		if (!first.bllt() && !first.bllv() && !second.bllt() && !second.bllv() && TypeCodeConverter.IsIntegralType(first.bllr()) && !TypeCodeConverter.IsUnsignedType(first.bllr()) && TypeCodeConverter.IsUnsignedType(second.bllr()))
		{
			return second.bllr() != System.TypeCode.Char;
		}
		return false;
	}

	/// <summary>
	/// Only parameters past the argument count are checked for cdsp().
	/// </summary>
	private bool HasOptionalTrailingParameters(MemberInvoker invoker)
	{
		for (int i = this.argumentTypes.Length; i < invoker.GetParameters().Length; i++)
		{
			if (invoker.GetParameters()[i].cdsp())
			{
				return true;
			}
		}
		return false;
	}

	protected Argument2[] GetParameterTypes()
	{
		return this.argumentTypes;
	}

	protected virtual bool IsVarArgs()
	{
		return false;
	}

	protected System.Collections.Generic.IEnumerable<Candidate3> GetCandidates()
	{
		return this.candidates;
	}
}
