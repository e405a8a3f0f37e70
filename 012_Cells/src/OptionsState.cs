/// <summary>
/// Holds string settings for an Options-kind node. Most default to empty and three default to
/// pooled strings. Initialize only sets acmd the first time and returns early after that. Link
/// copies Title, Format, Culture, Comment, Source, Encoding, Version and Signature from another
/// node. It does nothing when that node is null or not of kind Options. Key, Path, Author, the
/// other strings and Parent keep their own values.
/// </summary>
internal sealed class OptionsState : ObjectNode
{
	internal string Key = string.Empty;
	internal string Title = string.Empty;
	internal string Format = StringPool.Lookup(-187816258);
	internal string Culture = StringPool.Lookup(-187721598);
	internal string Comment = string.Empty;
	internal string Source = string.Empty;
	internal string Encoding = StringPool.Lookup(-187856146);
	internal string Version = string.Empty;
	internal string Signature = string.Empty;
	internal string Path = string.Empty;
	internal string Author = string.Empty;
	internal string Tag = string.Empty;
	internal string Label = string.Empty;
	internal string Group = string.Empty;
	internal string Owner = string.Empty;
	internal string Extra = string.Empty;
	internal string Identifier = string.Empty;
	internal string Kind = string.Empty;
	internal string Value = string.Empty;
	internal OwnerType Parent;
	internal OptionsState() : base(ComponentKind.Options)
	{
	}
	internal OptionsState(ComponentParent parent) : base(ComponentKind.Options, parent)
	{
	}
	internal override void Initialize()
	{
		if (this.acmd)
		{
			return;
		}
		this.acmd = true;
	}
	internal override void Link(ObjectNode node)
	{
		if (node == null || node.acme != ComponentKind.Options)
		{
			return;
		}
		OptionsState other = (OptionsState)node;
		this.Title = other.Title;
		this.Format = other.Format;
		this.Culture = other.Culture;
		this.Comment = other.Comment;
		this.Source = other.Source;
		this.Encoding = other.Encoding;
		this.Version = other.Version;
		this.Signature = other.Signature;
	}
}
