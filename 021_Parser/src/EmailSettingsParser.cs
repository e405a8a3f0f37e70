using System;
using System.Collections.Generic;
using GalnoRas.Parser.Options;

/// <summary>
/// The email connection parser.
/// </summary>
internal sealed class EmailSettingsParser
{
    /// <summary>
    /// The connection string.
    /// </summary>
    private readonly string _connectionString;

    /// <summary>
    /// Gets the connection type.
    /// </summary>
    private string _connectionType;

    /// <summary>
    /// Gets the server url.
    /// </summary>
    private string _serverUrl;

    /// <summary>
    /// Gets the email address.
    /// </summary>
    private string _email;

    /// <summary>
    /// The server name.
    /// </summary>
    private string _server;

    /// <summary>
    /// Gets the user name.
    /// </summary>
    private string _userName;

    /// <summary>
    /// Gets the password.
    /// </summary>
    private string _password;

    /// <summary>
    /// The port.
    /// </summary>
    private int _port;

    /// <summary>
    /// Initialize a new instance of the <see cref="EmailSettingsParser"/> class.
    /// </summary>
    /// <param name="connectionString"> The email connection string. </param>
    private EmailSettingsParser(string connectionString)
    {
        // A null or empty connection string is rejected here, before any parsing.
        if (string.IsNullOrEmpty(connectionString))
        {
            throw new System.ArgumentException(ResourceStrings.GetString(844076475));
        }

        _connectionString = connectionString;
    }

    /// <summary>
    /// Parses the email connection string.
    /// </summary>
    /// <param name="connectionString"> The email connection string. </param>
    /// <returns> The most suitable <see cref="EmailConnection"/>. </returns>
    public static EmailConnection ParseConnection(string connectionString)
    {
        return new EmailSettingsParser(connectionString).Parse();
    }

    /// <summary>
    /// Parses the email connection string.
    /// </summary>
    /// <returns> The most suitable <see cref="EmailConnection"/>. </returns>
    private EmailConnection Parse()
    {
        string line;
        System.IO.StringReader reader;
        List<string> missingParameters = new List<string>();
        // Each line holds one name=value pair. An empty line has no '=' and is rejected.
        using (reader = new System.IO.StringReader(_connectionString))
        {
            for (line = reader.ReadLine(); line != null; line = reader.ReadLine())
            {
                int separatorIndex = line.IndexOf('=');
                if (separatorIndex == -1)
                {
                    throw new System.ArgumentException(ResourceStrings.GetString(844076146));
                }

                // Names are trimmed and upper-cased in the invariant culture, so matching ignores
                // case. The split is at the first '=', so a value may itself contain '='.
                string name = line.Substring(0, separatorIndex).Trim()
                    .ToUpperInvariant();
                string value = line.Substring(separatorIndex + 1).Trim();
                // The type line must come first. The next check rejects it if it appears a second
                // time.
                if (_connectionType == null && name != ResourceStrings.GetString(844076048))
                {
                    throw new System.ArgumentException(ResourceStrings.GetString(844076146));
                }

                if (_connectionType != null && name == ResourceStrings.GetString(844076048))
                {
                    throw new System.ArgumentException(ResourceStrings.GetString(844076146));
                }

                if (name == ResourceStrings.GetString(844076048))
                {
                    _connectionType = value.ToUpperInvariant();
                    // The required names depend on the type. An unknown type adds none and is
                    // rejected later, in CreateConnection.
                    missingParameters.AddRange(GetRequiredParameters());
                    continue;
                }

                if (_connectionType == null)
                {
                    throw new System.ArgumentException(ResourceStrings.GetString(844076146));
                }

                // A repeated name overwrites the earlier value. List.Remove removes only one
                // match, and a name that is not required is accepted without removing anything.
                SetParameter(name, value);
                missingParameters.Remove(name);
            }
        }

        // Every required name for the type must have appeared, or the whole string is rejected.
        if (missingParameters.Count > 0)
        {
            throw new System.ArgumentException(ResourceStrings.GetString(844076146));
        }

        return CreateConnection();
    }

    /// <summary>
    /// Creates connection instance depends on connection type.
    /// </summary>
    /// <returns> The <see cref="EmailConnection"/> instance. </returns>
    private EmailConnection CreateConnection()
    {
        EmailConnection result = null;
        // One type builds a connection from a server URL and email. The other two build one from a
        // server and port.
        if (!(_connectionType == ResourceStrings.GetString(844076037)))
        {
            if (_connectionType == ResourceStrings.GetString(844076042))
            {
                result = new EmailPopConnection(_server, _port, _userName, _password);
            }
            else if (_connectionType == ResourceStrings.GetString(844076092))
            {
                result = new EmailImapConnection(_server, _port, _userName, _password);
            }
            else
            {
                throw new System.ArgumentException(ResourceStrings.GetString(844076065));
            }
        }
        else
        {
            result = new EmailEwsConnection(_serverUrl, _email, _userName, _password);
        }

        return result;
    }

    /// <summary>
    /// Gets the connection parameters.
    /// </summary>
    /// <returns> <see cref="IList{String}"/> of connection parameters. </returns>
    private System.Collections.Generic.IList<string> GetRequiredParameters()
    {
        if (!(_connectionType == ResourceStrings.GetString(844076092)))
        {
            if (!(_connectionType == ResourceStrings.GetString(844076042)))
            {
                if (_connectionType == ResourceStrings.GetString(844076037))
                {
                    // Two types share the server, port, user and password set. The third needs a
                    // URL, user and password.
                    return new string[3]
                    {
                        ResourceStrings.GetString(844076189),
                        ResourceStrings.GetString(844076287),
                        ResourceStrings.GetString(844076268)
                    };
                }

                return new string[0];
            }
        }

        return new string[4]
        {
            ResourceStrings.GetString(844076225),
            ResourceStrings.GetString(844076234),
            ResourceStrings.GetString(844076287),
            ResourceStrings.GetString(844076268)
        };
    }

    /// <summary>
    /// Sets connection parameter.
    /// </summary>
    /// <param name="name"> The parameter name. </param>
    /// <param name="value"> The parameter value. </param>
    private void SetParameter(string name, string value)
    {
        if (!(name == ResourceStrings.GetString(844076189)))
        {
            if (!(name == ResourceStrings.GetString(844076172)))
            {
                if (!(name == ResourceStrings.GetString(844076225)))
                {
                    if (!(name == ResourceStrings.GetString(844076234)))
                    {
                        if (!(name == ResourceStrings.GetString(844076287)))
                        {
                            if (!(name == ResourceStrings.GetString(844076268)))
                            {
                                throw new System.ArgumentException(ResourceStrings.GetString(844076211));
                            }

                            _password = value;
                        }
                        else
                        {
                            _userName = value;
                        }
                    }
                    else
                    {
                        // int.Parse throws FormatException or OverflowException on a bad port. A
                        // port that is never given stays 0.
                        _port = int.Parse(value);
                    }
                }
                else
                {
                    _server = value;
                }
            }
            else
            {
                _email = value;
            }
        }
        else
        {
            _serverUrl = value;
        }
    }
}
