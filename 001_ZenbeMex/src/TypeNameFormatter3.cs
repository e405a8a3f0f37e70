/// <summary>
/// Turns a certificate-chain attribute into a display name. GetQualifiedName reads an identifier
/// through GetCertificate and an intermediate value. When EntryResolver.eyvh returns false for the
/// value and the identifier matches Algorithms.agfa or ArrayKind.dcdl, the identifier nested in the
/// value is named by GetAlgorithmName and a fixed suffix is appended. The two matches unwrap the
/// value differently: through ArgumentAccessor.dzsg or through CertificateChain.Wrap.
/// GetAlgorithmName tests its identifier against a fixed sequence of known identifiers with aszc
/// and returns the lookup-table name of the first match, else eocj(). All other cases use
/// EntryFactory.cfaw, falling back to eocj() when that returns null.
/// </summary>
internal sealed class TypeNameFormatter3
{
	public TypeNameFormatter3()
	{
	}

	private static string GetAlgorithmName(ResourceKey2 derObj)
	{
		if (Algorithms.agga.aszc(derObj))
		{
			return StringTable2.Lookup(-2076898273);
		}
		if (BoolKinds.euya.aszc(derObj))
		{
			return StringTable2.Lookup(-2076897897);
		}
		if (CipherSuites.dwot.aszc(derObj))
		{
			return StringTable2.Lookup(-2076897908);
		}
		if (CipherSuites.dwoq.aszc(derObj))
		{
			return StringTable2.Lookup(-2076897857);
		}
		if (CipherSuites.dwor.aszc(derObj))
		{
			return StringTable2.Lookup(-2076897878);
		}
		if (CipherSuites.dwos.aszc(derObj))
		{
			return StringTable2.Lookup(-2076897883);
		}
		if (CipherSuites.dwou.aszc(derObj))
		{
			return StringTable2.Lookup(-2077973311);
		}
		if (CipherSuites.dwov.aszc(derObj))
		{
			return StringTable2.Lookup(-2077973257);
		}
		if (ArrayTypes.aeoh.aszc(derObj))
		{
			return StringTable2.Lookup(-2077972720);
		}
		if (ArrayTypes.aeog.aszc(derObj))
		{
			return StringTable2.Lookup(-2077982031);
		}
		if (ArrayTypes.aeoi.aszc(derObj))
		{
			return StringTable2.Lookup(-2077972736);
		}
		if (StyleIdentifiers.boby.aszc(derObj))
		{
			return StringTable2.Lookup(-2077972697);
		}
		if (ListTypes.ewsi.aszc(derObj))
		{
			return StringTable2.Lookup(-2077972624);
		}
		if (ListTypes.ewsj.aszc(derObj))
		{
			return StringTable2.Lookup(-2077972602);
		}
		return derObj.eocj();
	}

	internal static string GetQualifiedName(CertificateChain attribute)
	{
		ResourceKey2 type = attribute.GetCertificate();
		NodeBase2 value = attribute.GetIntermediate();
		if (!EntryResolver.eyvh(value))
		{
			if (Algorithms.agfa.aszc(type))
			{
				return GetAlgorithmName(ArgumentAccessor.dzsg(value).dzsg().GetCertificate()) + StringTable2.Lookup(-2077784712);
			}
			if (ArrayKind.dcdl.aszc(type))
			{
				return GetAlgorithmName(CertificateChain.Wrap(value).GetCertificate()) + StringTable2.Lookup(-2077834702);
			}
		}
		return EntryFactory.cfaw(type) ?? type.eocj();
	}
}
