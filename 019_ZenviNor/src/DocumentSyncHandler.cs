/// <summary>
/// Accept flags a mismatch when either of two value pairs taken from the state's context and
/// options differs, and then calls two context methods in order. GetName reads a resource string,
/// ToString prefixes that string with TextSeparator, and IndexOf returns 0 for any input.
/// </summary>
internal sealed class DocumentSyncHandler : NumericFormatBase
{
	public override string GetName()
	{
		return ResourceStrings2.GetString(-923526744);
	}

	public override int IndexOf(string value)
	{
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		bool outOfSync = false;
		if (state.GetContext().__n33a48cd0af5392ba753844a4().cudc() != state.GetContext().__n8cd461a8d8c3682503abde35())
		{
			outOfSync = true;
		}

		if (state.GetContext().__nc295305540b8aeb9cc8e388c().bsxb() != state.GetOptions().__ncb4b64fd2909d49ad9aa7fce())
		{
			outOfSync = true;
		}

		if (outOfSync)
		{
			state.GetContext().__n662a9dbd8139810e86347923();
			state.GetContext().__n3ca374d27e8a5922a1394352();
		}
	}

	public override string ToString()
	{
		return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-923526744);
	}
}
