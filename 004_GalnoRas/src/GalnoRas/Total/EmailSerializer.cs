/*
 * Converts Email objects to and from MATMSG text holding TO, SUB and BODY fields; Deserialize
 * fills a new instance from the first regex match.
 */
using System;
using System.Text.RegularExpressions;
using GalnoRas.Signature.Domain.Extensions;

namespace GalnoRas.Total
{
    internal sealed class EmailSerializer : IDataSerializer
    {
        public string Serialize(object obj)
        {
            Email email;

            string result = string.Empty;

            // Any other object, including null, yields an empty string.
            if ((email = obj as Email) != null)
            {
                result = string.Format("MATMSG:TO:{0};SUB:{1};BODY:{2};;", email.Address, email.Subject, email.Body);
            }

            return result;
        }

        public T Deserialize<T>(string resource) where T : class
        {
            Email email;

            // T needs a public parameterless constructor; a T other than Email comes back
            // unfilled.
            T result = (T)Activator.CreateInstance(typeof(T));

            if ((email = result as Email) != null)
            {
                // Each field stops at ';', '^' or a newline, and the match may start anywhere in
                // resource.
                Regex regex = new Regex("MATMSG:TO:(?<ADDR>[^;^\\n]*);SUB:(?<SUBJ>[^;^\\n]*);BODY:(?<BODY>[^;^\\n]*);;");
                Match match2 = regex.Match(resource);

                // Without a match the new Email keeps the values its constructor gave it.
                if (match2.Success)
                {
                    email.Address = match2.Groups["ADDR"].Value;
                    email.Subject = match2.Groups["SUBJ"].Value;
                    email.Body = match2.Groups["BODY"].Value;
                }
            }

            return result;
        }
    }
}
