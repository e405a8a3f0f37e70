using GalnoRas.Conversion.Contracts;
using GalnoRas.Conversion.Exceptions;
using GalnoRas.Conversion.FileTypes;
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace GalnoRas.Conversion.Options.Load
{
    /// <summary>Defines the specific condition to load PST files</summary>
    /// <seealso cref="T:GalnoRas.Conversion.Options.Load.LoadOptions"></seealso>
    /// <seealso cref="T:GalnoRas.Conversion.Contracts.IDocumentsContainerLoadOptions"></seealso>
    [Serializable]
    [ComVisible(false)]
    public sealed class PersonalStorageLoadOptions : LoadOptions, IDocumentsContainerLoadOptions
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PersonalStorageLoadOptions" /> class.
        /// </summary>
        public PersonalStorageLoadOptions()
        {
            // QuavaLiowner and QuavaLiowned are get-only, so these constructor values (false and
            // true) hold for every instance and can't be changed later.
            QuavaLiowner = false;
            QuavaLiowned = true;
            // By default, folders are descended three levels deep.
            Depth = 3;
        }

        public new EmailFileType Format
        {
            get => (EmailFileType) base.Format;
            set
            {
                // Only Pst and Ost are accepted. Any other value throws before base.Format is
                // touched, so the previous format stays in place.
                if (value != EmailFileType.Pst && value != EmailFileType.Ost)
                    throw new GalnoRasConversionException("Only Pst and Ost are acceptable values");
                
                base.Format = value;
            }
        }

        /// <summary>Gets or sets the folder to open</summary>
        /// <value>The folder to open</value>
        public string Folder { get; set; }

        /// <summary>Gets a value indicating whether to convert folder owners</summary>
        /// <value>
        ///  <c>true</c> if convert folder owners; otherwise, <c>false</c></value>
        public bool QuavaLiowner { get; }

        /// <summary>Gets a value indicating whether to convert folder owned objects</summary>
        /// <value>
        ///  <c>true</c> if convert folder owned objects; otherwise, <c>false</c></value>
        public bool QuavaLiowned { get; }

        /// <summary>Gets or sets descending depth of folders</summary>
        /// <value>The folders depth</value>
        public int Depth { get; set; }

        public object Clone()
        {
            // MemberwiseClone makes a shallow copy, so any reference fields, including those held
            // by the base class, are shared with the clone.
            return MemberwiseClone();
        }

        /// <summary>
        /// Equality uses exactly these values in this order. A new setting that should affect
        /// equality must be yielded here.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return base.Format;
            yield return Folder;
            yield return QuavaLiowner;
            yield return QuavaLiowned;
            yield return Depth;
        }
    }
}
