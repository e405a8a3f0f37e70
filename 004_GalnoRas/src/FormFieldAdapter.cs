using ZenbeMex.Fields;

/// <summary>
/// Represents a helper that delegates calls to a <see cref="ZenbeMex.Fields.FormField" /> object.
/// </summary>
internal sealed class FormFieldAdapter
{
	/// <summary>
	/// Holds the ZenbeMex form field that the constructor's second argument is stored in.
	/// </summary>
	private ZenbeMex.Fields.FormField formField;
	/// <summary>
	/// The constructor never sets this field; it stays null until SetField is called.
	/// </summary>
	private ZenbeMex.Fields.Field field;
	private GalnoRas.Editor.Words.FieldManagement.IFormField desktopFormFieldProxy;
	/// <summary>
	/// Initializes a new instance of the <see cref="FormFieldAdapter" /> class.
	/// </summary>
	/// <param name="formField">The <see cref="GalnoRas.Editor.Words.FieldManagement.IFormField"/> object.</param>
	/// <param name="field">The <see cref="ZenbeMex.Fields.FormField"/> object.</param>
	public FormFieldAdapter(GalnoRas.Editor.Words.FieldManagement.IFormField formField, ZenbeMex.Fields.FormField field)
	{
		// Only the editor form field and the form field are set here, so HasAllFields returns
		// false until SetField has also been called.
		this.SetEditorFormField(formField);
		this.SetFormField(field);
	}
	/// <summary>
	/// Gets the name of the form field.
	/// </summary>
	internal string GetName()
	{
		// The name comes from the editor form field, so the adapter needs a non-null one before
		// this is called.
		return this.GetEditorFormField().Name;
	}
	/// <summary>
	/// Gets the <see cref="ZenbeMex.Fields.FormField" /> object.
	/// </summary>
	internal ZenbeMex.Fields.FormField GetFormField()
	{
		return this.formField;
	}
	/// <summary>
	/// Sets the <see cref="ZenbeMex.Fields.FormField" /> object.
	/// </summary>
	internal void SetFormField(ZenbeMex.Fields.FormField value)
	{
		this.formField = value;
	}
	/// <summary>
	/// Gets the <see cref="ZenbeMex.Fields.Field" /> object.
	/// </summary>
	internal ZenbeMex.Fields.Field GetField()
	{
		return this.field;
	}
	/// <summary>
	/// Sets the <see cref="ZenbeMex.Fields.Field" /> object.
	/// </summary>
	internal void SetField(ZenbeMex.Fields.Field value)
	{
		this.field = value;
	}
	/// <summary>
	/// Gets the <see cref="GalnoRas.Editor.Words.FieldManagement.IFormField" /> object.
	/// </summary>
	internal GalnoRas.Editor.Words.FieldManagement.IFormField GetEditorFormField()
	{
		return this.desktopFormFieldProxy;
	}
	/// <summary>
	/// Sets the <see cref="GalnoRas.Editor.Words.FieldManagement.IFormField" /> object.
	/// </summary>
	internal void SetEditorFormField(GalnoRas.Editor.Words.FieldManagement.IFormField value)
	{
		this.desktopFormFieldProxy = value;
	}
	/// <summary>
	/// Checks if the field, the editor form field and the form field are all set.
	/// </summary>
	/// <returns>true if all three objects are set; otherwise false.</returns>
	internal bool HasAllFields()
	{
		// Short-circuits in order: field, then editor form field, then form field.
		return this.GetField() != null && this.GetEditorFormField() != null && this.GetFormField() != null;
	}
}
