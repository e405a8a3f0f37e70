/*
 * Stores an OLE form control as a kind plus a Unicode text. ReadOleData reads a 16-byte GUID from
 * a named stream, maps it to a ControlKind through ParseKind and decodes the rest as the text.
 * WriteOleData writes the same layout in reverse using ClsidVirtual. WriteToDocument wraps those
 * bytes into storage and marks the format record as a typed control. ClsidVirtual and ParseKind
 * share the same five strings, so a known kind maps to a string and back.
 */
using System;
using System.IO;

internal class TypedOleControl : ZenbeMex.Drawing.Ole.OleControl
{
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
   private ControlKind kind;
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
   private string clsidText;
   internal TypedOleControl(string name, ControlKind controlKind, string text) : base(name)
   {
      this.SetControlKind(controlKind);
      this.SetClsidText(text);
   }

   /// <summary>
   /// Leaves kind at its default and the text null until ReadOleData runs; WriteOleData needs the
   /// text to be set.
   /// </summary>
   internal TypedOleControl(string name) : base(name)
   {
   }

   internal override void ReadOleData(CompoundStorage storage)
   {
      System.IO.BinaryReader reader = new System.IO.BinaryReader(storage.exnb(StringTable.cgza(1247245350)));
      // Guid.ToString gives the lowercase hyphenated form, and ParseKind matches that string
      // exactly; any other GUID gives ControlKind.Unknown.
      System.Guid guid = new System.Guid(reader.ReadBytes(16));
      this.SetControlKind(TypedOleControl.ParseKind(guid.ToString()));
      // Everything after the 16 GUID bytes is taken as UTF-16 text, with no length prefix.
      byte[] bytes = reader.ReadBytes((int)reader.BaseStream.Length - (int)reader.BaseStream.Position);
      this.SetClsidText(System.Text.Encoding.Unicode.GetString(bytes));
   }

   internal override uint WriteOleData(System.IO.BinaryWriter writer)
   {
      long position = writer.BaseStream.Position;
      // new Guid(string) throws FormatException when ClsidVirtual is not in a GUID format.
      System.Guid guid = new System.Guid(this.ClsidVirtual);
      writer.Write(guid.ToByteArray());
      writer.Write(System.Text.Encoding.Unicode.GetBytes(this.GetClsidText()));
      // Counts only the bytes written by this call, measured from the starting position: 16 GUID
      // bytes plus 2 bytes per UTF-16 character, so "ab" gives 20.
      return (uint)(writer.BaseStream.Position - position);
   }

   internal override void WriteToDocument(CompoundStorage storage)
   {
      System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
      this.WriteOleData(new System.IO.BinaryWriter(memoryStream));
      OleStreamWriter streamWriter = new OleStreamWriter();
      streamWriter.efuy(memoryStream.ToArray());
      streamWriter.eoaw(storage);
      // The record is read from storage after the stream has been written, then written back with
      // TypedControl added to its existing flags.
      FormatRecord record = FormatRecord.FromDictionary(storage);
      record.SetFlags(record.GetFlags() | OleFlagValue.TypedControl);
      record.eoaw(storage);
   }

   protected override string ClsidVirtual
   {
      get
      {
         switch (this.GetControlKind())
         {
            case ControlKind.CheckBox:
               return StringTable.cgza(1247245335);
            case ControlKind.OptionButton:
               return StringTable.cgza(1247243244);
            case ControlKind.TextBox:
               return StringTable.cgza(1247243193);
            case ControlKind.ListBox:
               return StringTable.cgza(1247243158);
            case ControlKind.ComboBox:
               return StringTable.cgza(1247243107);
            default:
            {
               // Any other kind, including Unknown, yields the string form of Guid.Empty.
               System.Guid empty = System.Guid.Empty;
               return empty.ToString();
            }
         }
      }
   }

   private static ControlKind ParseKind(string clsid)
   {
      if (clsid == StringTable.cgza(1247245335))
      {
         return ControlKind.CheckBox;
      }
      if (clsid == StringTable.cgza(1247243244))
      {
         return ControlKind.OptionButton;
      }
      if (clsid == StringTable.cgza(1247243193))
      {
         return ControlKind.TextBox;
      }
      if (clsid == StringTable.cgza(1247243158))
      {
         return ControlKind.ListBox;
      }
      if (clsid == StringTable.cgza(1247243107))
      {
         return ControlKind.ComboBox;
      }
      return ControlKind.Unknown;
   }

   internal ControlKind GetControlKind()
   {
      return this.kind;
   }

   private void SetControlKind(ControlKind value)
   {
      this.kind = value;
   }

   internal string GetClsidText()
   {
      return this.clsidText;
   }

   private void SetClsidText(string value)
   {
      this.clsidText = value;
   }
}
