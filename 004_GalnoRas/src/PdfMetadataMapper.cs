/*
 * Copies PDF document-info entries into a PdfPackage and writes a package back into the document
 * info. BuildPackage turns the two dates and the trapped flag into typed fields and stores other
 * keys lower-cased. ApplyPackage clears the info and rewrites it from writable, non-null
 * properties. Date reads log a PdfException and return null, so an unreadable date falls back to
 * its raw string.
 */
using G=GalnoRas.Metadata;using DraneZo;using B=System.Nullable<System.DateTime>;using System;using System.Collections.Generic;using System.Globalization;using A=GalnoRas.Metadata.Common.PropertyValue;using Z=GalnoRas.Metadata.Common;

internal sealed class PdfMetadataMapper{
		private readonly PdfMetadataHandler handler;private readonly bool readAllProperties;
		public PdfMetadataMapper(PdfMetadataHandler handler,bool readAllProperties){this.handler=handler;this.readAllProperties=readAllProperties;}public G::Formats.Document.PdfPackage BuildPackage(){
		var r=new G::Formats.Document.PdfPackage();DocumentInfo i=handler.GetValue().Info;
		foreach(var kvp in(Dictionary<string,string>)i)
		{var n=kvp.Key;var v=kvp.Value;
		// Without readAllProperties, reading stops once the package holds five entries, checked
		// before each key.
		if(!readAllProperties&&r.Count>=5)break;
		// Keys already present are skipped, so the first occurrence wins.
		if(r.Contains(n))continue;
		var nl=n.ToLower(CultureInfo.InvariantCulture);
		switch(nl)
		{
		case"creationdate":
		var d=GetCreationDate(i);
		// A readable date becomes CreatedDate; a null one, from a thrown PdfException, keeps the
		// raw text under "creationdate".
		if(d!=null){r.CreatedDate=d.Value;break;}
		r.SetValue("creationdate",v);break;
		case"moddate":
		var md=GetModDate(i);
		if(md!=null){r.ModifiedDate=md.Value;break;}
		r.SetValue("moddate",v);break;
		case"trapped":
		bool t;
		// Only text that bool.TryParse accepts, such as "True" or "false", sets TrappedFlag; other
		// text is dropped.
		if(bool.TryParse(i.Trapped,out t))r.TrappedFlag=t;
		break;
		default:
		r.SetValue(n.ToLower(CultureInfo.InvariantCulture),v);break;
		}}
		return r;}public bool ApplyPackage(G::Formats.Document.PdfPackage package){
		A v;string nl;Z::MetadataProperty mp;
		// Clearing first means any entry not in the package is removed from the document.
		DocumentInfo i=handler.GetValue().Info;i.Clear();
		foreach(var t in package)
		{
		mp=t;
		if(mp.Value==null)continue;
		// Properties tagged read-only are never written back.
		if(!mp.Tags.Contains(G::Tagging.Tags.Document.ReadOnly))
		{
		v=mp.Value??A.CreateEmpty();
		nl=mp.Name.ToLower(CultureInfo.InvariantCulture);
		switch(nl)	
		{case"creator":
					if(v.Type!=Z::MetadataPropertyType.String)continue;
					i.Creator=v.ToClass<string>();continue;
		case"author":
					if(v.Type!=Z::MetadataPropertyType.String)continue;
					i.Author=v.ToClass<string>();continue;
		case"title":
					if(v.Type!=Z::MetadataPropertyType.String)continue;
					i.Title=v.ToClass<string>();continue;
		case"producer":
					if(v.Type!=Z::MetadataPropertyType.String)continue;
					i.Producer=v.ToClass<string>();continue;
		case"subject":
					if(v.Type!=Z::MetadataPropertyType.String)continue;
					i.Subject=v.ToClass<string>();continue;
		case"keywords":
					if(v.Type!=Z::MetadataPropertyType.String)continue;
					i.Keywords=v.ToClass<string>();continue;
		case"creationdate":
		if(v.Type==Z::MetadataPropertyType.DateTime)
		{
		var cd=v.ToStruct<DateTime>();
		if(cd!=null)i.CreationDate=cd.Value;
		continue;
		}
		if(!v.IsNull())i["creationdate"]=v.RawValue.ToString();
		continue;
		case"moddate":
		if(v.Type==Z::MetadataPropertyType.DateTime)
		{
		var md=v.ToStruct<DateTime>();
		if(md!=null)i.ModDate=md.Value;
		continue;
		}
		if(!v.IsNull())i["moddate"]=v.RawValue.ToString();
		continue;
		case"trapped":if(v.Type!=Z::MetadataPropertyType.Boolean)continue;
		i.Trapped=v.ToStruct<bool>(false).ToString();continue;
		// Other keys are written under the property's original-case name with its string form.
		default:i[mp.Name]=v.ToClass<string>();break;
		}}}
		return true;}
		/// <summary>
		/// Returns null, after logging, when DraneZo throws a PdfException while reading the
		/// date.
		/// </summary>
		B GetCreationDate(DocumentInfo info){
		try
		{
		return info.CreationDate;}
		catch(PdfException ex)
		{
		G::Logging.Logging.LogError("Error: ",ex);return null;}}
		B GetModDate(DocumentInfo info){
		try
		{
		return info.ModDate;}
		catch(PdfException ex)
		{
		G::Logging.Logging.LogError("Error: ",ex);return null;}}}
