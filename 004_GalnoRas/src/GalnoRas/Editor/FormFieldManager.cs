namespace GalnoRas.Editor
{
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using GalnoRas.Editor.Common;
    using GalnoRas.Editor.Words.FieldManagement;
    using GalnoRas.Editor.Options;

    /// <summary>
    /// Provides methods for Manupulate FormFields available in a document.
    /// </summary>
    /// <threadsafety instance="false"/>
    [ComVisible(false)]
    public sealed class FormFieldManager
    {
        #region Fields
        /// <summary>
        /// These are the editor's own stream, options and storage, not copies. Every operation here
        /// passes that same stream, and nothing resets its position between calls.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly Stream stream;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly ILoadOptions loadOptions;
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly OfficeDocumentsContainer exporterImagesStorage;
        #endregion
        #region Construsctors
        internal FormFieldManager(Stream documentStream, ILoadOptions loadOptions, OfficeDocumentsContainer exporterImagesStorage)
        {
            this.stream = documentStream;
            this.loadOptions = loadOptions;
            this.exporterImagesStorage = exporterImagesStorage;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets a collection of <see cref="FormFieldCollection"/>
        /// </summary>
        public FormFieldCollection FormFieldCollection
        {
            // Each access calls ReadFormFields again, and nothing is cached here. A null
            // loadOptions passes a null password.
            get { return FormFieldLoader.ReadFormFields(this.stream, this.loadOptions?.Password, this.exporterImagesStorage); }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Updates FormFields in document.
        /// </summary>
        public void UpdateFormFiled(FormFieldCollection formFieldCollection)
        {
            FormFieldLoader.WriteFormFieldCollection(this.stream, this.loadOptions?.Password, this.exporterImagesStorage, formFieldCollection);
        }

        /// <summary>
        /// Fixes invalid FormFields in document.
        /// </summary>
        public void FixInvalidFormFieldNames(IEnumerable<InvalidFormField> updateInvalidFormFieldNames)
        {
            // This is the same loader call that RemoveFormFields uses. Only the element type of
            // the list differs: InvalidFormField here, IFormField there.
            FormFieldLoader.WriteFormFieldList(this.stream, this.loadOptions?.Password, this.exporterImagesStorage, updateInvalidFormFieldNames);
        }
        /// <summary>
        /// Checks if document contains invalid FormFields.
        /// </summary>
        public bool HasInvalidFormFields()
        {
            return FormFieldLoader.HasFormFields(this.stream, this.loadOptions?.Password, this.exporterImagesStorage);
        }

        /// <summary>
        /// Removes FormFields specified in <paramref name="formField"/>.
        /// </summary>
        /// <param name="formField"></param>
        public void RemoveFormFiled(IFormField formField)
        {
            FormFieldLoader.WriteFormField(this.stream, this.loadOptions?.Password, this.exporterImagesStorage, formField);
        }

        /// <summary>
        /// Gets a collection of <see cref="InvalidFormField"/>.
        /// </summary>
        public IEnumerable<InvalidFormField> GetInvalidFormFieldNames()
        {
            return FormFieldLoader.ReadInvalidFormFields(this.stream, this.loadOptions?.Password, this.exporterImagesStorage);
        }

        /// <summary>
        /// Removes FormFields specified in <paramref name="formFields"/>.
        /// </summary>
        /// <param name="formFields"></param>
        public void RemoveFormFields(IEnumerable<IFormField> formFields)
        {
            FormFieldLoader.WriteFormFieldList(this.stream, this.loadOptions?.Password, this.exporterImagesStorage, formFields);
        }
        #endregion
    }
}
