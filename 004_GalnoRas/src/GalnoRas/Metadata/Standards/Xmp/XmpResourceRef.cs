/*
 * Models a resource reference as a complex XMP value. Its fields are stored under stRef-prefixed
 * property names through the inherited typed getters and setters. Each public property maps one
 * name to a getter and setter pair: alternate paths are kept as an ordered text array and the
 * last-modify date as a date. Text writes pass through the SetText override, which sends the date
 * name to date handling. FetchKnownPropertyDescriptors declares the same thirteen names with their
 * XMP value types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;
#pragma warning disable 1591
namespace GalnoRas.Metadata.Standards.Xmp
{
    /// <summary>
    /// The XMP resource reference type is used for most resource references.
    /// </summary>
    [ComVisible(false)]
    public sealed class XmpResourceRef : XmpComplexType
    {
        /// <summary>
        /// Stored as an ordered array, so element order is part of the value; the Ordered flag
        /// passed here matches the array descriptor declared for the same name.
        /// </summary>
        public string[] AlternatePaths
        {
            get { return GetStringArray("stRef:alternatePaths"); }
            set
            {
                SetValue("stRef:alternatePaths", value, XmpArrayType.Ordered);
            }
        }

        public string DocumentID
        {
            get { return GetString("stRef:documentID"); }
            set { SetText("stRef:documentID", value); }
        }

        public string FilePath
        {
            get { return GetString("stRef:filePath"); }
            set { SetText("stRef:filePath", value); }
        }

        public string InstanceID
        {
            get { return GetString("stRef:instanceID"); }
            set { SetText("stRef:instanceID", value); }
        }

        public DateTime? LastModifyDate
        {
            get { return GetDate("stRef:lastModifyDate"); }
            // Written through SetValue with an explicit pattern rather than through SetText; the
            // pattern stops at whole seconds and has no time-zone offset part.
            set { SetValue("stRef:lastModifyDate", value, "yyyy-MM-ddTHH:mm:ss"); }
        }

        public string Manager
        {
            get { return GetString("stRef:manager"); }
            set { SetText("stRef:manager", value); }
        }

        public string ManagerVariant
        {
            get { return GetString("stRef:managerVariant"); }
            set { SetText("stRef:managerVariant", value); }
        }

        public string ManageTo
        {
            get { return GetString("stRef:manageTo"); }
            set { SetText("stRef:manageTo", value); }
        }

        public string ManageUI
        {
            get { return GetString("stRef:manageUI"); }
            set { SetText("stRef:manageUI", value); }
        }

        public string PartMapping
        {
            get { return GetString("stRef:partMapping"); }
            set { SetText("stRef:partMapping", value); }
        }

        public string RenditionClass
        {
            get { return GetString("stRef:renditionClass"); }
            set { SetText("stRef:renditionClass", value); }
        }

        public string RenditionParams
        {
            get { return GetString("stRef:renditionParams"); }
            set { SetText("stRef:renditionParams", value); }
        }

        public string VersionID
        {
            get { return GetString("stRef:versionID"); }
            set { SetText("stRef:versionID", value); }
        }

        /// <summary>
        /// Text writes for most names go to the base class unchanged, but the last-modify name is
        /// sent to SetDate so text arriving for it is handled as a date, matching the XmpDate type
        /// declared for it below.
        /// </summary>
        internal override void SetText(string propertyName, string value)
        {
            if (propertyName == "stRef:lastModifyDate")
            {
                SetDate(propertyName, value);
                return;
            }

            base.SetText(propertyName, value);
        }

        /// <summary>
        /// Lazily yields one descriptor per public property, thirteen in all, and builds new
        /// descriptor objects on each enumeration. Every entry grants full access; only alternate
        /// paths is an array, and only last-modify date uses XmpDate. A name added here without a
        /// matching property, or the reverse, leaves the two lists out of step.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            yield return XmpPropertyDescriptor.CreateArray("stRef:alternatePaths", typeof(XmpText), XmpArrayType.Ordered, PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stRef:documentID", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stRef:filePath", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stRef:instanceID", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stRef:lastModifyDate", typeof(XmpDate), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stRef:manager", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stRef:managerVariant", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stRef:manageTo", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stRef:manageUI", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stRef:partMapping", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stRef:renditionClass", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stRef:renditionParams", typeof(XmpText), PropertyAccessLevels.Full);
            yield return XmpPropertyDescriptor.CreateScalar("stRef:versionID", typeof(XmpText), PropertyAccessLevels.Full);
        }
    }
}
