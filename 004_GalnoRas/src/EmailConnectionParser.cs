/*
 * Turns a connection string of NAME=VALUE lines into an EmailConnection. Parse creates a
 * single-use parser whose fields collect the values as GetConnection reads them. The first line
 * must set MODE, which decides the names that must also appear. Each later line goes to
 * ProcessValue, which stores the value and strikes its name from that list. Any name still unseen
 * after the last line fails the parse; otherwise CreateConnection picks the connection class by
 * mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GalnoRas.Parser.Options;

/// <summary>
/// This class creates EmailConnection instance by parsing connection string 
/// </summary>
internal sealed class EmailConnectionParser
{
    private readonly string connectionString;
    private string mode;
    private string mailboxUri;
    private string domain;
    private string host;
    private string userName;
    private string password;
    private int port;

    private EmailConnectionParser(string connectionString)
    {
        // Null and empty input are rejected here; whitespace-only input passes this check but then
        // fails on its first line, which has no '='.
        if (string.IsNullOrEmpty(connectionString))
        {
            throw new ArgumentException("ConnectionString can't be null or an empty string.");
        }

        this.connectionString = connectionString;
    }

    /// <summary>
    /// Creates an EmailConnection instance by provided connectionString.
    /// </summary>
    public static EmailConnection Parse(string connectionString)
    {
        return new EmailConnectionParser(connectionString).GetConnection();
    }

    private EmailConnection GetConnection()
    {
        string line = null;

        var expectedNames = new List<string>();

        using (var sr = new StringReader(connectionString))
        {
            while ((line = sr.ReadLine()) != null)
            {
                // Every line read must contain '=', so a blank line between entries throws.
                if (line.IndexOf('=') == -1)
                {
                    throw new ArgumentException("Wrong connection format");
                }

                // The split is at the first '=', so values may contain '='; "PASSWORD=a=b" yields
                // the value "a=b".
                var index = line.IndexOf('=');

                // Names are matched case-insensitively through upper-casing; values are trimmed
                // but keep their case, except MODE, which is upper-cased below.
                var name = line.Substring(0, index).Trim().ToUpperInvariant();
                var value = line.Substring(index + 1).Trim();

                // MODE must come first, since the required names depend on it.
                if (mode == null && name != "MODE")
                {
                    throw new ArgumentException("Wrong connection format");
                }

                // A second MODE line is rejected, so the required names are added only once.
                if (mode != null && name == "MODE")
                {
                    throw new ArgumentException("Wrong connection format");
                }

                if (name == "MODE")
                {
                    mode = value.ToUpperInvariant();

                    expectedNames.AddRange(GetExpectedNames());
                }
                else
                {
                    if (mode == null)
                    {
                        throw new ArgumentException("Wrong connection format");
                    }

                    // Unknown names throw inside ProcessValue. A repeated name overwrites the
                    // earlier value.
                    ProcessValue(name, value);

                    // Names outside the required list, such as DOMAIN, are accepted but not
                    // required; DOMAIN stays null when omitted.
                    expectedNames.Remove(name);
                }
            }

            // For example, "MODE=pop", "HOST=h", "USERNAME=u", "PASSWORD=p" leaves PORT unseen and
            // throws.
            if (expectedNames.Count > 0)
            {
                throw new ArgumentException("Wrong connection format");
            }
        }

        return CreateConnection();
    }

    private EmailConnection CreateConnection()
    {
        EmailConnection connection = null;

        switch (mode)
        {
            case "EXCHANGE":
                connection = new EmailEwsConnection(mailboxUri, domain, userName, password);
                break;
            case "POP":
                // Port is never 0 here for a successful parse, because PORT is a required name for
                // POP and IMAP.
                connection = new EmailPopConnection(host, port, userName, password);
                break;
            case "IMAP":
                connection = new EmailImapConnection(host, port, userName, password);
                break;
            // An unrecognised mode gets no required names, so the loop succeeds and the error only
            // surfaces here.
            default:
                throw new ArgumentException("Wrong connection protocol");
        }

        return connection;
    }

    private IList<string> GetExpectedNames()
    {
        switch (mode)
        {
            case "IMAP":
            case "POP":
                return new[] {"HOST", "PORT", "USERNAME", "PASSWORD"};
            case "EXCHANGE":
                return new[] { "MAILBOXURI", "USERNAME", "PASSWORD" };
        }

        return new string[0];
    }

    private void ProcessValue(string name, string value)
    {
        switch (name)
        {
            case "MAILBOXURI":
                mailboxUri = value;
                break;
            case "DOMAIN":
                domain = value;
                break;
            case "HOST":
                host = value;
                break;
            case "PORT":
                // Non-numeric or out-of-range text makes int.Parse throw its own FormatException
                // or OverflowException rather than ArgumentException.
                port = int.Parse(value);
                break;
            case "USERNAME":
                userName = value;
                break;
            case "PASSWORD":
                password = value;
                break;
            default:
                throw new ArgumentException("Wrong connection argument");
        }
    }
}
