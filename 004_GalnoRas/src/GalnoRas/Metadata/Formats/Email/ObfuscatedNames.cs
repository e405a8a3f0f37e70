/*
 * Moves metadata between property maps and three formats: Outlook MSG messages read through
 * Aspose.Email's MapiMessage, FB2 ebook description blocks, and OpenType name records. For MSG,
 * CreateEmailPackage copies fields out of the loaded message into a MsgPackage. SaveDocument
 * writes an edited package back through UpdateMessage, which reconciles recipients per type and
 * upserts headers, and then re-saves the message into the stream. Each MSG operation reaches the
 * message through the one loader field. The FB2 and OpenType classes keep each field under a fixed
 * string key, written by internal or private setters and read by typed getters.
 */
namespace GalnoRas.Metadata.Formats.Email {
	[System.Runtime.InteropServices.ComVisible(false)]
	public class MsgRootPackage : EmailRootPackage {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly MapiMessageLoader messageLoader;
		
		internal MsgRootPackage(System.IO.Stream stream) : base(stream) {
			this.messageLoader = new MapiMessageLoader(stream);
		}
		
		public MsgPackage EmailPackage {
			get {
				return this.GetValue("Email").ToClass<MsgPackage>();
			}
		}
		
		internal override Common.FileTypePackage GetFileTypePackage() {
			return new Common.FileTypePackage(Common.FileFormat.Msg, "application/vnd.ms-outlook", this.GetFileExtension());
		}
		
		internal override EmailPackage CreateEmailPackage() {
			Aspose.Email.Mapi.MapiMessage message = this.messageLoader.GetValue();
			System.Collections.Generic.List<string> to = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<string> carbonCopy = new System.Collections.Generic.List<string>();
			System.Collections.Generic.List<string> blindCarbonCopy = new System.Collections.Generic.List<string>();
			foreach (Aspose.Email.Mapi.MapiRecipient recipient in message.Recipients) {
				string address = recipient.EmailAddress;
				// A recipient of any other type matches no case and lands in none of the three
				// lists.
				switch (recipient.RecipientType) {
				case Aspose.Email.Mapi.MapiRecipientType.MAPI_TO:
					to.Add(address);
					break;
				case Aspose.Email.Mapi.MapiRecipientType.MAPI_CC:
					carbonCopy.Add(address);
					break;
				case Aspose.Email.Mapi.MapiRecipientType.MAPI_BCC:
					blindCarbonCopy.Add(address);
					break;
				}
			}
			System.Collections.Generic.List<string> attachmentNames = new System.Collections.Generic.List<string>();
			foreach (Aspose.Email.Mapi.MapiAttachment attachment in message.Attachments) {
				attachmentNames.Add(attachment.DisplayName);
			}
			// Headers go in through the constructor and the other fields are set afterwards, so
			// attachments contribute only their display names.
			MsgPackage package = new MsgPackage(message.Headers);
			package.SetBody(message.Body);
			package.DeliveryTime = message.DeliveryTime;
			package.SetCategories(message.Categories);
			package.Subject = message.Subject;
			package.SetAttachedFileNames(attachmentNames.ToArray());
			package.Recipients = to.ToArray();
			package.CarbonCopyRecipients = carbonCopy.ToArray();
			package.BlindCarbonCopyRecipients = blindCarbonCopy.ToArray();
			package.Sender = message.SenderEmailAddress;
			package.ClientSubmitTime = message.ClientSubmitTime;
			return package;
		}
		
		internal override void ClearAttachments() {
			this.messageLoader.GetValue().Attachments.Clear();
		}
		
		internal override void SaveDocument(System.IO.Stream stream) {
			Aspose.Email.Mapi.MapiMessage message = this.messageLoader.GetValue();
			// Without an "Email" entry in the property map, nothing is written back and the loaded
			// message is saved unchanged.
			if (this.GetPropertyMap().ContainsKey("Email")) {
				this.UpdateMessage(this.EmailPackage);
			}
			// Truncating first keeps a shorter message from leaving bytes of the earlier content
			// at the end of the stream.
			stream.SetLength(0L);
			message.Save(stream);
		}
		
		internal override void SaveEmail(System.IO.Stream stream) {
			// Writes the message as MHTML with the library's default MHTML options, not as MSG.
			this.messageLoader.GetValue().Save(stream, Aspose.Email.SaveOptions.DefaultMhtml);
		}
		
		internal override System.Collections.Generic.IEnumerable<System.IDisposable> EnumerateDisposables() {
			yield return this.messageLoader;
		}
		
		/// <summary>
		/// Only recipients, subject, sender, the two times and headers are written back; body,
		/// categories and attachment names are not. Headers are added or overwritten by name, and
		/// message headers absent from the package stay as they are.
		/// </summary>
		private void UpdateMessage(MsgPackage package) {
			Aspose.Email.Mapi.MapiMessage message = this.messageLoader.GetValue();
			this.UpdateRecipients(message.Recipients, package.Recipients, Aspose.Email.Mapi.MapiRecipientType.MAPI_TO);
			this.UpdateRecipients(message.Recipients, package.CarbonCopyRecipients, Aspose.Email.Mapi.MapiRecipientType.MAPI_CC);
			this.UpdateRecipients(message.Recipients, package.BlindCarbonCopyRecipients, Aspose.Email.Mapi.MapiRecipientType.MAPI_BCC);
			message.Subject = package.Subject;
			message.SenderEmailAddress = package.Sender;
			message.DeliveryTime = package.DeliveryTime;
			message.ClientSubmitTime = package.ClientSubmitTime;
			foreach (Common.MetadataProperty header in package.Headers) {
				if (message.Headers.Contains(header.Name)) {
					message.Headers[header.Name] = header.Value.ToClass<string>();
				} else {
					message.Headers.Add(header.Name, header.Value.ToClass<string>());
				}
			}
		}
		
		/// <summary>
		/// Reconciles the recipients of one type with the given addresses. Example: the message has
		/// TO a and b, the package has TO b and c; the loop removes a, keeps b and drops it from
		/// pending, and then c is added. A null array removes every recipient of that type.
		/// </summary>
		private void UpdateRecipients(Aspose.Email.Mapi.MapiRecipientCollection recipients, string[] addresses, Aspose.Email.Mapi.MapiRecipientType type) {
			UniqueSet<string> pending = new UniqueSet<string>(addresses ?? new string[0]);
			// Walking backwards means RemoveAt only shifts entries that were already visited.
			for (int i = recipients.Count - 1; i >= 0; i--) {
				if (recipients[i].RecipientType == type) {
					if (pending.Contains(recipients[i].EmailAddress)) {
						pending.Remove(recipients[i].EmailAddress);
					} else {
						recipients.RemoveAt(i);
					}
				}
			}
			foreach (string address in pending) {
				// New recipients get an empty display name.
				recipients.Add(address, string.Empty, type);
			}
		}
	}
}

namespace GalnoRas.Metadata.Formats.Fb2 {
	[System.Runtime.InteropServices.ComVisible(false)]
	public sealed class Fb2Package : Common.CustomPackage {
		public Ebook.Fb2.Fb2TitleInfo TitleInfo {
			get {
				return this.GetValue("title-info").ToClass<Ebook.Fb2.Fb2TitleInfo>();
			}
		}
		
		internal void SetTitleInfo(Ebook.Fb2.Fb2TitleInfo value) {
			this.SetValue("title-info", value);
		}
		
		public Ebook.Fb2.Fb2TitleInfo SrcTitleInfo {
			get {
				return this.GetValue("src-title-info").ToClass<Ebook.Fb2.Fb2TitleInfo>();
			}
		}
		
		internal void SetSrcTitleInfo(Ebook.Fb2.Fb2TitleInfo value) {
			this.SetValue("src-title-info", value);
		}
		
		public Ebook.Fb2.Fb2DocumentInfo DocumentInfo {
			get {
				return this.GetValue("document-info").ToClass<Ebook.Fb2.Fb2DocumentInfo>();
			}
		}
		
		internal void SetDocumentInfo(Ebook.Fb2.Fb2DocumentInfo value) {
			this.SetValue("document-info", value);
		}
		
		public Ebook.Fb2.Fb2PublishInfo PublishInfo {
			get {
				return this.GetValue("publish-info").ToClass<Ebook.Fb2.Fb2PublishInfo>();
			}
		}
		
		internal void SetPublishInfo(Ebook.Fb2.Fb2PublishInfo value) {
			this.SetValue("publish-info", value);
		}
		
		public string[] CustomInfo {
			get {
				// The custom-info values are read back as a string array rather than a class.
				return this.GetValue("custom-info").ToArray<string>();
			}
		}
		
		internal void SetCustomInfo(string[] value) {
			this.SetValue("custom-info", value);
		}
	}
}

namespace GalnoRas.Metadata.Formats.Font {
	[System.Runtime.InteropServices.ComVisible(false)]
	public abstract class OpenTypeBaseNameRecord : Common.CustomPackage {
		internal OpenTypeBaseNameRecord(OpenTypePlatform platform, OpenTypeName nameId, string value) : base(Common.MetadataType.OpenType) {
			this.SetPlatform(platform);
			this.SetNameId(nameId);
			this.SetNameValue(value);
		}
		public OpenTypeName NameID {
			get {
				return (OpenTypeName)this.GetValue("NameId").ToStruct<int>(default(int));
			}
		}
		private void SetNameId(OpenTypeName value) {
			// The cast to ushort keeps only the low 16 bits of the enum value before it is stored
			// as an int, so the stored number falls in 0 to 65535.
			this.SetValue("NameId", (int)(ushort)value);
		}
		public OpenTypePlatform Platform {
			get {
				return (OpenTypePlatform)this.GetValue("NamePlatform").ToStruct<int>(default(int));
			}
		}
		private void SetPlatform(OpenTypePlatform value) {
			this.SetValue("NamePlatform", (int)(ushort)value);
		}
		public string Value {
			get {
				// The text is read with ToString on the stored value rather than with a typed
				// conversion.
				return this.GetValue("NameValue").ToString();
			}
		}
		private void SetNameValue(string value) {
			this.SetValue("NameValue", value);
		}
		/// <summary>
		/// Only the two numeric keys are described, both read-only, and each has an enum
		/// interpreter for its integer. NameValue has no descriptor here.
		/// </summary>
		internal override System.Collections.Generic.IEnumerable<Common.PropertyDescriptor> FetchKnownPropertyDescriptors() {
			yield return new Common.PropertyDescriptor("NameId", Common.MetadataPropertyType.Integer, Common.PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(OpenTypeName)));
			yield return new Common.PropertyDescriptor("NamePlatform", Common.MetadataPropertyType.Integer, Common.PropertyAccessLevels.Read, new EnumValueInterpreter2(typeof(OpenTypePlatform)));
		}
	}
}
