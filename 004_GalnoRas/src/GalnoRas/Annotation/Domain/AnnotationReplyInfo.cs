using System;
using System.Xml.Serialization;

namespace GalnoRas.Annotation.Domain
{
    /// <summary>
    /// Replies are flat records that link to each other only through ParentReplyGuid. The XML holds
    /// no nesting.
    /// </summary>
    [Serializable]
    internal sealed class AnnotationReplyInfo
    {
        #region Properties

        private string guid;
        /// <summary>
        /// Gets or sets Guid
        /// </summary>
        [XmlElement("guid")]
        public string Guid
        {
            get { return this.guid; }
            set { this.guid = value; }
        }

        private string userGuid;
        /// <summary>
        /// Gets or sets User Guid
        /// </summary>
        [XmlElement("userGuid")]
        public string UserGuid
        {
            get { return this.userGuid; }
            set { this.userGuid = value; }
        }

        private string userName;
        /// <summary>
        /// Gets or sets User Name
        /// </summary>
        [XmlElement("userName")]
        public string UserName
        {
            get { return this.userName; }
            set { this.userName = value; }
        }

        private string userEmail;
        /// <summary>
        /// Gets or sets User EmailAddress
        /// </summary>
        [XmlElement("userEmail")]
        public string UserEmail
        {
            get { return this.userEmail; }
            set { this.userEmail = value; }
        }

        private string text;
        /// <summary>
        /// Gets or sets Text
        /// </summary>
        [XmlElement("text")]
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        /// <summary>
        /// Only methods expose this field, so XmlSerializer does not write it. After
        /// deserialization it is DateTime.MinValue.
        /// </summary>
        private DateTime created;
        /// <summary>
        /// Gets created date and time
        /// </summary>
        /// <returns>returns created date and time</returns>
        public DateTime GetCreated()
        {
            return this.created;
        }
        /// <summary>
        /// Sets created date and time
        /// </summary>
        /// <param name="value">Created date and time</param>
        public void SetCreated(DateTime value)
        {
            this.created = value;
        }

        /// <summary>
        /// Refers to another reply's Guid by string. Nothing here checks that the target exists.
        /// </summary>
        private string parentReplyGuid;
        /// <summary>
        /// Gets or sets Guid of parent reply
        /// </summary>
        [XmlElement("parentReplyGuid")]
        public string ParentReplyGuid
        {
            get { return this.parentReplyGuid; }
            set { this.parentReplyGuid = value; }
        }

        /// <summary>
        /// Not nullable, so it is always written. If the element is absent, it reads as false.
        /// </summary>
        private bool isAvatarExist;
        /// <summary>
        /// Gets or sets IsAvatarExist
        /// </summary>
        [XmlElement("isAvatarExist")]
        public bool IsAvatarExist
        {
            get { return this.isAvatarExist; }
            set { this.isAvatarExist = value; }
        }
        #endregion
    }
}
