/*
 * Parses a Guid only from non-empty text that matches a regular expression loaded from the
 * resource strings, otherwise returning false with Guid.Empty.
 */
using System;using System.Text.RegularExpressions;

internal static class GuidParser
{public static bool TryParseGuid(string text,out Guid result){result=Guid.Empty;if(!string.IsNullOrEmpty(text)){if(new Regex(ResourceStrings2.GetString(-922964717)).Match(text).Success){result=new Guid(text);return true;}}return false;}
}
