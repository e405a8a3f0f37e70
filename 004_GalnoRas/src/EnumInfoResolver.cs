/*
 * Maps a ResultCode to DomainParameters by passing the code's enum name to kru.bkjk. It returns
 * null for undefined codes and for names that lookup doesn't find.
 */
using System;

internal sealed class EnumInfoResolver {
	internal static DomainParameters ResolveInfo(ResultCode code) {
		if (!Enum.IsDefined(typeof(ResultCode), code))
			return null;
		string codeName = code.ToString();
		CurveParameters parameters = kru.bkjk(codeName);
		if (parameters == null)
			return null;
		return new DomainParameters(parameters.Curve(), parameters.Generator(), parameters.Order(), parameters.Cofactor(), parameters.Seed());
	}
}
