/*
 * Converts SMS objects to and from text of the form SMSTO:number:message. Serialize returns an
 * empty string for anything that is not an SMS. Deserialize creates a T with its parameterless
 * constructor and fills it only when T is an SMS and the text starts with the prefix; otherwise it
 * returns the new instance as it was created.
 */
using GalnoRas.Signature.Domain.Extensions;
using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

internal sealed class SmsDataSerializer : FormattedTextBase, IDataSerializer
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly string SmsPrefix;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly string Separator;

    static SmsDataSerializer()
    {
        SmsPrefix = "SMSTO";
        Separator = ":";
    }

    public string Serialize(object obj)
    {
        var secObj = string.Empty;
        var sms = obj as SMS;
        if (sms != null)
        {
            secObj = SmsPrefix + Separator + sms.Number + Separator + sms.Message;
        }
        return secObj;
    }

    public T Deserialize<T>(string obj) where T : class
    {
        var objInst = (T)Activator.CreateInstance(typeof(T));
        if (objInst is SMS)
        {
            var sms = objInst as SMS;

            if ((obj.StartsWith(SmsPrefix)))
            {
                // The number stops at the first colon and the message takes the rest, newlines
                // included, so "SMSTO:123:hi:there" gives the number 123 and the message
                // "hi:there". A match that runs past 100 ms throws RegexMatchTimeoutException.
                var regexp = new Regex(SmsPrefix + Separator + "(?<NUMBER>[^:]*)" + Separator + "(?<MESSAGE>(.|\\n)*)", RegexOptions.None, TimeSpan.FromMilliseconds(100));
                var match = regexp.Match(obj);
                if (!match.Success)
                    return objInst;

                var numberGroup = match.Groups["NUMBER"];
                if (numberGroup != null && numberGroup.Success)
                    sms.Number = numberGroup.Value;

                var messageGroup = match.Groups["MESSAGE"];
                if (messageGroup != null && messageGroup.Success)
                    sms.Message = messageGroup.Value;
            }

        }
        return objInst;
    }
}
