/*
 * Builds an ExecutionPlan by walking a SignatureSet's item list from the last item back to the
 * first, running ValidationHelper checks on each item and passing scope, format and counter state
 * from one item to the next. It first resolves a PackageSource from the last item and the option
 * targets. It then seeds a root scope, one scope list per distance from the end, and three
 * counters whose start values come from option flags. Later items supply the formats that earlier
 * items are checked against, so the walk order matters. Failures surface as SignatureException
 * carrying the index of the item at fault, or -1 when no single item applies.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class PlanBuilder
{
	public PlanBuilder()
	{
	}

	/// <summary>
	/// Bad options throw ArgumentException; every problem with the signature list throws
	/// SignatureException instead.
	/// </summary>
	public ExecutionPlan BuildPlan(SignatureSet signatures, RenderOptions3 options)
	{
		if (options.GetTargets() == null)
		{
			throw new ArgumentException(StringTable2.Lookup(-2077798445), StringTable2.Lookup(-2077798912));
		}
		int index;
		int k;
		TreeNode2 scope;
		ContentItem2 item;
		int count;
		// count sizes the scope lists and also gives count + 1, the start value for counters that
		// options leave off.
		count = signatures.cpkb().Count;
		if (count == 0)
		{
			throw new SignatureException(StringTable2.Lookup(-2077798851), (Exception)(null), 0);
		}
		System.Collections.Generic.ISet<string> forcedScopes = options.GetNames();
		PackageSource source;
		try
		{
			// The null case thrown just below is caught by this same handler, so it reaches the
			// caller rewrapped with index count - 1 rather than -1.
			source = SignatureHelper.dxcf(signatures.cpkb()[signatures.cpkb().Count - 1], options.GetTargets());
			if (source == null)
			{
				throw new SignatureException(StringTable2.Lookup(-2077798830), (Exception)(null), -1);
			}
		}
		catch (Exception inner)
		{
			throw new SignatureException(inner.Message, inner.InnerException, signatures.cpkb().Count - 1);
		}
		index = 0;
		// Builds count + 1 lists, slots 0 through count; slot 0 receives the root scope below, and
		// the whole array is handed to the helpers.
		System.Collections.Generic.List<TreeNode2>[] scopeStacks = new System.Collections.Generic.List<TreeNode2>[count + 1];
		for (k = 0; k < scopeStacks.Length; k++)
		{
			scopeStacks[k] = new System.Collections.Generic.List<TreeNode2>();
		}
		{
			System.Collections.Generic.HashSet<string> rootScopes = new System.Collections.Generic.HashSet<string>();
			rootScopes.Add(ValidationHelper.bhuf);
			scope = new TreeNode2(null, 0, rootScopes, null, new System.Collections.Generic.HashSet<PropertyValueWrapper>(), ValidationHelper.bhuf, false);
		}
		scopeStacks[0].Add(scope);
		bzz cellFormats = new bzz();
		System.Collections.Generic.HashSet<string> cellAbsorbedScopes = new System.Collections.Generic.HashSet<string>();
		int innerReadableAfter, innerStoreAfter, outerStoreAfter;
		// Each counter starts at 0 when its option is set and at count + 1 otherwise, which is
		// beyond any absDist the loop reaches (1 to count); with three items the off value is 4.
		if (options.GetAllowOverlap())
		{
			innerReadableAfter = 0;
		}
		else
		{
			innerReadableAfter = count + 1;
		}
		if (options.GetHidden())
		{
			innerStoreAfter = 0;
		}
		else
		{
			innerStoreAfter = count + 1;
		}
		if (options.GetLocked())
		{
			outerStoreAfter = 0;
		}
		else
		{
			outerStoreAfter = count + 1;
		}

		CertificateChain2 cellParaFormat;
		CipherBase4 cellSectionFormat;
		// The stream of the last item supplies the starting formats; without one, they come from
		// the source name and the source options.
		ContentItem2 last = source.GetStream();
		try
		{
			if (last != null)
			{
				cellParaFormat = last.dwfl();
				cellSectionFormat = last.dwgf();
			}
			else
			{
				cellParaFormat = new CertificateChain2(source.GetSourceName());
				cellSectionFormat = source.GetOptions();
			}
		}
		catch (ArgumentException inner)
		{
			throw new SignatureException(StringTable2.Lookup(-2077798811), (Exception)inner, -1);
		}
		try
		{
			// The starting section format is checked once here, so a bad one is reported with
			// index -1 before any item is visited.
			SignatureHelper.dxcf(cellSectionFormat);
		}
		catch (SignatureException inner)
		{
			throw new SignatureException(StringTable2.Lookup(-2077798739), (Exception)inner, -1);
		}

		int RowInStyle = count;
		IAcceptor2<ContentItem2> et = options.GetSagTemplate();
		// The optional acceptor tests the first item (index 0), not the last one the walk starts
		// from.
		if (et != null && !et.Accept(signatures.cpkb()[0]))
		{
			throw new SignatureException(StringTable2.Lookup(-2077802215), (Exception)(null), 0);
		}

		System.Collections.Generic.IList<hkv> flags = options.GetItems();
		// Every flag is reset before the walk, so each call starts from the same flag state.
		foreach (hkv tab in flags)
			tab.bqdy(false);

		item = null;
		// Walking backward gives absDist = count - index: with three items, index 2, 1, 0 yields
		// 1, 2, 3, so the first item always has absDist equal to count.
		for (index = signatures.cpkb().Count - 1; index >= 0; index--)
		{
			int absDist = count - index;
			item = signatures.cpkb()[index];
			// These five checks run for every item, the first included, and may replace the
			// current scope.
			ValidationHelper.bhuk(signatures, options, index, cellSectionFormat, cellParaFormat, last);
			ValidationHelper.bhuk(signatures, index, cellFormats);
			scope = ValidationHelper.bhuk(signatures, index, cellAbsorbedScopes, scope, scopeStacks, innerStoreAfter);
			scope = ValidationHelper.bhuk(signatures, index, scope);
			ValidationHelper.bhuk(signatures, index, scope, innerReadableAfter);
			// The first item skips the rest of the body and gets its remaining checks after the
			// loop; with a single item the body below never runs.
			if (absDist != count)
			{
				// An item whose dwfi() is 1 is accepted only as the last item (absDist 1) and only
				// when it equals the source's stream; anywhere else it aborts the build with its
				// index.
				if (item != null && item.dwfi() == 1)
				{
					if (absDist != 1 || !item.Equals(source.GetStream()))
						throw new SignatureException(StringTable2.Lookup(-2077802168), (Exception)null, index);
				}
				else
				{
					// These calls run in this order, and each counter or scope a call returns
					// feeds the next call and the next item.
					ValidationHelper.bhuk(signatures, index);
					scope = ValidationHelper.bhuk(signatures, index, scopeStacks, scope, outerStoreAfter);
					ValidationHelper.bhul(signatures, index, cellFormats);
					innerReadableAfter = ValidationHelper.bhup(signatures, index, innerReadableAfter);
					outerStoreAfter = ValidationHelper.bhuq(signatures, index, outerStoreAfter);
					innerStoreAfter = ValidationHelper.bhur(signatures, index, innerStoreAfter);
					innerReadableAfter = ValidationHelper.bhuk(signatures, index, innerReadableAfter);
					outerStoreAfter = ValidationHelper.bhul(signatures, index, outerStoreAfter);
					innerStoreAfter = ValidationHelper.bhum(signatures, index, innerStoreAfter);
					ValidationHelper.bhul(signatures, index);
					RowInStyle = ValidationHelper.bhun(signatures, index, RowInStyle);
					RowInStyle = ValidationHelper.bhuo(signatures, index, RowInStyle);
					ValidationHelper.bhum(signatures, index);
					// The item's set is copied before the ten listed keys are removed, so the item
					// itself is left unchanged; a null set is treated as empty.
					System.Collections.Generic.ISet<string> set2 = item.ecod();
					if (set2 != null)
					{
						set2 = new System.Collections.Generic.HashSet<string>((System.Collections.Generic.IEnumerable<string>)set2);
						((System.Collections.Generic.ICollection<string>)set2).Remove(OrderedMap2.ConstantKey3.eock());
						((System.Collections.Generic.ICollection<string>)set2).Remove(OrderedMap2.ConstantKey17.eock());
						((System.Collections.Generic.ICollection<string>)set2).Remove(OrderedMap2.ConstantKey18.eock());
						((System.Collections.Generic.ICollection<string>)set2).Remove(OrderedMap2.ConstantKey23.eock());
						((System.Collections.Generic.ICollection<string>)set2).Remove(OrderedMap2.ConstantKey13.eock());
						((System.Collections.Generic.ICollection<string>)set2).Remove(OrderedMap2.ConstantKey12.eock());
						((System.Collections.Generic.ICollection<string>)set2).Remove(OrderedMap2.ConstantKey20.eock());
						((System.Collections.Generic.ICollection<string>)set2).Remove(OrderedMap2.ConstantKey7.eock());
						((System.Collections.Generic.ICollection<string>)set2).Remove(OrderedMap2.ConstantKey5.eock());
						((System.Collections.Generic.ICollection<string>)set2).Remove(OrderedMap2.ConstantKey15.eock());
					}
					else
					{
						set2 = new System.Collections.Generic.HashSet<string>();
					}
					ValidationHelper.bhuk(signatures, index, set2, (System.Collections.Generic.IEnumerable<hkv>)flags);
					// The checked item becomes the reference for the next, earlier item, so its
					// formats replace the ones in use.
					last = item;
					cellParaFormat = last.dwfl();
					try
					{
						// Section-format failures are rewrapped with this item's index.
						cellSectionFormat = SignatureHelper.dxcf(signatures.cpkb(), index);
					}
					catch (SignatureException inner)
					{
						throw new SignatureException(StringTable2.Lookup(-2077802095), (Exception)inner, index);
					}
					SignatureHelper.dxcf(cellSectionFormat);
				}
			}
		}

		// After the loop index is -1 and item is the first in the list, so index + 1 addresses
		// that first item.
		innerReadableAfter = ValidationHelper.bhuk(innerReadableAfter, item);
		innerReadableAfter = ValidationHelper.bhus(signatures, index + 1, innerReadableAfter);

		// This is the same copy-and-strip as in the loop, but it removes twelve keys:
		// ConstantKey16 and ConstantKey21 as well as the ten removed there.
		System.Collections.Generic.ISet<string> set = item.ecod();
		if (set != null)
		{
			set = new System.Collections.Generic.HashSet<string>((System.Collections.Generic.IEnumerable<string>)set);
			((System.Collections.Generic.ICollection<string>)set).Remove(OrderedMap2.ConstantKey3.eock());
			((System.Collections.Generic.ICollection<string>)set).Remove(OrderedMap2.ConstantKey17.eock());
			((System.Collections.Generic.ICollection<string>)set).Remove(OrderedMap2.ConstantKey18.eock());
			((System.Collections.Generic.ICollection<string>)set).Remove(OrderedMap2.ConstantKey23.eock());
			((System.Collections.Generic.ICollection<string>)set).Remove(OrderedMap2.ConstantKey13.eock());
			((System.Collections.Generic.ICollection<string>)set).Remove(OrderedMap2.ConstantKey12.eock());
			((System.Collections.Generic.ICollection<string>)set).Remove(OrderedMap2.ConstantKey20.eock());
			((System.Collections.Generic.ICollection<string>)set).Remove(OrderedMap2.ConstantKey7.eock());
			((System.Collections.Generic.ICollection<string>)set).Remove(OrderedMap2.ConstantKey5.eock());
			((System.Collections.Generic.ICollection<string>)set).Remove(OrderedMap2.ConstantKey15.eock());
			((System.Collections.Generic.ICollection<string>)set).Remove(OrderedMap2.ConstantKey16.eock());
			((System.Collections.Generic.ICollection<string>)set).Remove(OrderedMap2.ConstantKey21.eock());
		}
		else
		{
			set = new System.Collections.Generic.HashSet<string>();
		}

		ValidationHelper.bhuk(signatures, index + 1, (System.Collections.Generic.IEnumerable<hkv>)flags, set);

		// The final scope step receives the forced names from options together with the scope
		// lists and absorbed scopes built up during the walk.
		TreeNode2 res = ValidationHelper.bhuk(signatures, options, forcedScopes, index + 1, scopeStacks, scope, cellAbsorbedScopes);
		// A plan is returned when the readable counter is positive or a scope result exists; its
		// section format comes from the first item.
		if (innerReadableAfter > 0 || res != null)
			return new ExecutionPlan(source, res, item.dwgf());

		// index is still -1 here, so this exception carries -1.
		throw new SignatureException(StringTable2.Lookup(-2077802078), (Exception)null, index);
	}
}
