/// <summary>
/// Load options whose constructors also build the Aspose.Note LoadOptions through
/// LoadOptionsFactory. The factory gets the Format and Password that the base constructor has
/// already set from the arguments.
/// </summary>
internal sealed class NoteLoadOptions2 : LoadOptionsBase
{
	public Aspose.Note.LoadOptions AsposeLoadOptions;
	public NoteLoadOptions2(DocumentFormat format, string path) : base(format, path)
	{
		this.AsposeLoadOptions = LoadOptionsFactory.CreateNoteLoadOptions(this.Format, this.Password);
	}
	public NoteLoadOptions2(DocumentFormat format, string path, bool leaveOpen) : base(format, path, leaveOpen)
	{
		this.AsposeLoadOptions = LoadOptionsFactory.CreateNoteLoadOptions(this.Format, this.Password);
	}
	public NoteLoadOptions2(DocumentFormat format, string path, string password, bool leaveOpen) : base(format, path, password, leaveOpen)
	{
		this.AsposeLoadOptions = LoadOptionsFactory.CreateNoteLoadOptions(this.Format, this.Password);
	}
}
