using System;
using System.Collections.Generic;
using GalnoRas.Conversion.FileTypes;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>
    /// Represents GML data load options
    /// </summary>
    [Serializable]
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class GmlLoadOptions : GisLoadOptions
    {
        private string _schemaLocation;
        private bool _restoreSchema;
        private bool _loadSchemasFromInternet;

        /// <summary>
        /// Initializes a new instance of GML load options.
        /// </summary>
        public GmlLoadOptions()
        {
            // Pins the format to GML. Format is read-only on this class, so callers cannot change
            // it afterwards.
            SetFormat(GisFileType.Gml);
        }

        /// <summary>
        /// Gets the source document <see cref="GisFileType"/> format.
        /// </summary>
        public new GisFileType Format => base.Format;

        /// <summary>
        /// Reaches the base setter, which is hidden here behind a read-only Format.
        /// </summary>
        private void SetFormat(GisFileType value)
        {
            base.Format = value;
        }

        /// <summary>
        /// Gets or sets path to default schema location if schema is missing in GML file
        /// </summary>
        public string SchemaLocation
        {
            get { return this._schemaLocation; }
            set { this._schemaLocation = value; }
        }

        /// <summary>
        /// Indicates whether is necessary to restore missing schemas and save them.
        /// Schemas are saved in 'Schemas' folder of application.
        /// </summary>
        public bool RestoreSchema
        {
            get { return this._restoreSchema; }
            set { this._restoreSchema = value; }
        }

        /// <summary>
        /// Indicates whether is necessary to attempt to load missing schemas from internet.
        /// Works only with RestoreSchema property = true
        /// </summary>
        public bool LoadSchemasFromInternet
        {
            get { return this._loadSchemasFromInternet; }
            // Takes effect only together with RestoreSchema, per its documentation. The setter
            // does not check this.
            set { this._loadSchemasFromInternet = value; }
        }

        /// <summary>
        /// Width and Height are listed again because this override replaces the base component list
        /// rather than extending it.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return Format;
            yield return Width;
            yield return Height;
            yield return SchemaLocation;
            yield return RestoreSchema;
            yield return LoadSchemasFromInternet;
        }
    }
}
