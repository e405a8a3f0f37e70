/*
 * Fills a new instance of a given type from text by searching it with regular expressions for each
 * public property's key, without building a parse tree. For each property, Deserialize first tries
 * a scalar match and converts it to the property's type. Failing that, it extracts a
 * brace-delimited block and recurses into it, or extracts a bracketed list of brace-delimited
 * items and recurses into each one. MatchTopLevel is shared by all three lookups, so a key inside
 * a nested object is not taken for the outer one. A failure in one property is swallowed and
 * leaves that property as the constructor set it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Globalization;
using System.Text.RegularExpressions;

internal sealed class ObjectDeserializer2{

    /// <summary>
    /// Encodes to UTF-8 so both overloads share the byte-based path, which decodes the bytes back
    /// to a string.
    /// </summary>
    public static object Deserialize(string text,Type type){
        byte[] bytes=Encoding.UTF8.GetBytes(text);
        return Deserialize(bytes,type);
    }

    public static object Deserialize(byte[] data,Type type){
        // Requires a public parameterless constructor; properties whose keys are absent keep
        // whatever value it sets.
        object instance=Activator.CreateInstance(type);
        PropertyInfo[] properties=type.GetProperties();
        // Each property is handled on its own: the empty catch at the end of the body stops an
        // exception in one property, including one inside a nested or list recursion, from ending
        // the loop.
        foreach(var PropertyInfo in properties){
            try{
                string propertyName=PropertyInfo.Name;
                string key=ToJsonName(propertyName);
                // Unlike the escaped lookups in the extract methods, this string is used as a real
                // regular expression, and Groups[1] below relies on it defining a capture group.
                string pattern=ResourceStrings2.GetString(-922964412)+key+ResourceStrings2.GetString(-922964405);
                string text=Encoding.UTF8.GetString(data);
                Match match=MatchTopLevel(text,pattern,key);
                if(match.Success){
                    string value=match.Groups[1].Value;
                    int intValue;
                    long longValue;
                    decimal decimalValue;
                    bool boolValue;
                    DateTime dateValue;
                    // A value that starts and ends with this resource string loses its first and
                    // last character and is kept as text. Otherwise the parses below are tried in
                    // turn, and the first one that succeeds rewrites value.
                    if(value.StartsWith(ResourceStrings2.GetString(-923309250),StringComparison.Ordinal)&&value.EndsWith(ResourceStrings2.GetString(-923309250),StringComparison.Ordinal)){
                        value=value.Substring(1,value.Length-2);
                    }else if(int.TryParse(value,out intValue)){
                        // These earlier parses only normalise the text. A decimal is read and
                        // written in the invariant culture, which the typed parses further down use.
                        value=intValue.ToString();
                    }else if(long.TryParse(value,out longValue)){
                        value=longValue.ToString();
                    }else if(decimal.TryParse(value,NumberStyles.Number,CultureInfo.InvariantCulture,out decimalValue)){
                        value=decimalValue.ToString(CultureInfo.InvariantCulture);
                    }else if(bool.TryParse(value,out boolValue)){
                        value=boolValue.ToString();
                    }else if(DateTime.TryParse(value,out dateValue)){
                        // Written in the current culture, which matches the culture-default
                        // DateTime.TryParse used for DateTime properties below.
                        value=dateValue.ToString();
                    }else if(value.Equals(ResourceStrings2.GetString(-923330112),StringComparison.OrdinalIgnoreCase)){
                        value=null;
                    }
                    // Only string and six value types, plain or nullable, are assigned; a matched
                    // key of any other property type is ignored.
                    if(PropertyInfo.PropertyType==typeof(string)){
                        PropertyInfo.SetValue(instance,value,null);
                    }else if(PropertyInfo.PropertyType==typeof(int)||PropertyInfo.PropertyType==typeof(int?)){
                        // A value that fails to parse leaves the property untouched. For example,
                        // "1.5" passes the decimal normalisation above but is rejected here,
                        // because integral parsing allows only zero fractional digits.
                        if(int.TryParse(value,NumberStyles.Any,CultureInfo.InvariantCulture,out intValue)){
                            PropertyInfo.SetValue(instance,intValue,null);
                        }
                    }else if(PropertyInfo.PropertyType==typeof(long)||PropertyInfo.PropertyType==typeof(long?)){
                        if(long.TryParse(value,NumberStyles.Any,CultureInfo.InvariantCulture,out longValue)){
                            PropertyInfo.SetValue(instance,longValue,null);
                        }
                    }else if(PropertyInfo.PropertyType==typeof(decimal)||PropertyInfo.PropertyType==typeof(decimal?)){
                        if(decimal.TryParse(value,NumberStyles.Any,CultureInfo.InvariantCulture,out decimalValue)){
                            PropertyInfo.SetValue(instance,decimalValue,null);
                        }
                    }else if(PropertyInfo.PropertyType==typeof(bool)||PropertyInfo.PropertyType==typeof(bool?)){
                        boolValue=false;
                        if(bool.TryParse(value,out boolValue)){
                            PropertyInfo.SetValue(instance,boolValue,null);
                        }
                    }else if(PropertyInfo.PropertyType==typeof(DateTime)||PropertyInfo.PropertyType==typeof(DateTime?)){
                        if(DateTime.TryParse(value,out dateValue)){
                            PropertyInfo.SetValue(instance,dateValue,null);
                        }
                    }else if(PropertyInfo.PropertyType==typeof(Guid)||PropertyInfo.PropertyType==typeof(Guid?)){
                        Guid guidValue;
                        if(GuidParser.TryParseGuid(value,out guidValue)){
                            PropertyInfo.SetValue(instance,guidValue,null);
                        }
                    }
                }else{
                    // Reached when the scalar pattern does not match. The block lookup is tried
                    // first, and an empty block falls through to the list lookup.
                    string block=ExtractTemplateBlock(text,key);
                    if(!string.IsNullOrEmpty(block)){
                        object nested=Deserialize(Encoding.UTF8.GetBytes(block.ToString()),PropertyInfo.PropertyType);
                        PropertyInfo.SetValue(instance,nested,null);
                    }else{
                        List<string> items=ExtractTemplateList(text,key);
                        if(items.Count>0){
                            // The property type must be constructible and implement IList, and its
                            // first generic argument is taken as the element type. Otherwise the
                            // exception is caught and the property keeps its constructed value.
                            object list=Activator.CreateInstance(PropertyInfo.PropertyType);
                            foreach(var item in items){
                                object element=Deserialize(Encoding.UTF8.GetBytes(item.ToString()),PropertyInfo.PropertyType.GetGenericArguments()[0]);
                                (list as System.Collections.IList).Add(element);
                            }
                            PropertyInfo.SetValue(instance,list,null);
                        }
                    }
                }
            }catch{
            }
        }
        return instance;
    }

    internal static string ExtractTemplateBlock(string text,string key){
        StringBuilder builder=new StringBuilder();
        try{
            // The literal is escaped, so it matches the text exactly; only the match position is
            // used.
            Match found=MatchTopLevel(text,Regex.Escape(ResourceStrings2.GetString(-923309250)+key+ResourceStrings2.GetString(-922964465)),key);
            int keyIndex=found.Success?found.Index:-1;
            int start;
            int depth;
            if(keyIndex>=0){
                // Skips the key plus three characters of the literal. For example, a match at
                // index 10 for key "items" gives start 18, which should land on the opening brace.
                start=keyIndex+key.Length+3;
                depth=0;
                for(var index=start;index<text.Length;index++){
                    if(text[index]=='{'){
                        depth++;
                    }
                    if(text[index]=='}'){
                        depth--;
                    }
                    builder.Append(text[index]);
                    // Tested after appending, so the closing brace is kept: for "{a{b}c}" depth
                    // runs 1,2,1,0 and the whole text is returned. If start is not on a brace,
                    // only one character comes back.
                    if(depth<=0){
                        break;
                    }
                }
            }
        }catch{
        }
        return builder.ToString();
    }

    /// <summary>
    /// Collects each brace-delimited element of the array after a top-level key; scalar elements
    /// and separators are dropped.
    /// </summary>
    internal static List<string> ExtractTemplateList(string text,string key){
        var items=new List<string>();
        try{
            Match found=MatchTopLevel(text,Regex.Escape(ResourceStrings2.GetString(-923309250)+key+ResourceStrings2.GetString(-922964459)),key);
            int keyIndex=found.Success?found.Index:-1;
            int start;
            int bracketDepth;
            int braceDepth;
            StringBuilder builder;
            if(keyIndex>=0){
                start=keyIndex+key.Length+3;
                bracketDepth=0;
                braceDepth=0;
                builder=new StringBuilder();
                for(var index=start;index<text.Length;index++){
                    if(text[index]=='['){
                        bracketDepth++;
                    }
                    if(text[index]==']'){
                        bracketDepth--;
                    }
                    if(text[index]=='{'){
                        braceDepth++;
                    }
                    if(text[index]=='}'){
                        braceDepth--;
                    }
                    if(braceDepth>0){
                        builder.Append(text[index]);
                    }
                    // Fires on an element's closing brace, which the test above skipped because
                    // braceDepth had already reached 0. For "[{a},{b}]" this yields "{a}" and then
                    // "{b}".
                    if(braceDepth<=0&&builder.Length>0){
                        builder.Append(text[index]);
                        items.Add(builder.ToString());
                        builder=new StringBuilder();
                    }
                    if(bracketDepth<=0){
                        break;
                    }
                }
            }
        }catch{
        }
        return items;
    }

    /// <summary>
    /// Returns the first match whose key sits at nesting depth 0 or 1, or the final unsuccessful
    /// match when none does.
    /// </summary>
    private static Match MatchTopLevel(string text,string pattern,string key){
        Match match=Regex.Match(text,pattern);
        while(match.Success){
            int position=match.Index+Math.Max(0,match.Value.IndexOf(key,StringComparison.Ordinal));
            int depth=0;
            bool quoted=false;
            // Rescans from the start of the text for each candidate and counts braces and brackets
            // outside double-quoted strings. A backslash skips the next character so that an
            // escaped quote does not end a string.
            for(var index=0;index<position;index++){
                if(quoted){
                    if(text[index]=='\\'){
                        index++;
                    }else if(text[index]=='"'){
                        quoted=false;
                    }
                }else if(text[index]=='"'){
                    quoted=true;
                }else if(text[index]=='{'||text[index]=='['){
                    depth++;
                }else if(text[index]=='}'||text[index]==']'){
                    depth--;
                }
            }
            // Depth 1 is directly inside the outermost object, so a key one object deeper, at
            // depth 2, is passed over.
            if(depth<=1){
                return match;
            }
            match=match.NextMatch();
        }
        return match;
    }

    private static string ToJsonName(string name){
        if(name==ResourceStrings2.GetString(-922964453)){
            return ResourceStrings2.GetString(-922963991);
        }
        // For example, "OrderId" becomes "orderId"; only the one resource-named property gets a
        // fixed key instead.
        return char.ToLowerInvariant(name[0])+name.Substring(1);
    }
}
