/*
 * Reads one value from a StateStore token reader, using a converter chosen for the requested type.
 * ReadObject may first advance to content, then deserializes and can require that only comments
 * follow. On failure it either treats the error as handled and returns null, or clears the error
 * state and rethrows.
 */
using System;

internal sealed class XmlDocumentReader : ReaderBase
{
    public XmlDocumentReader(ValueFormatter2 formatter)
        : base(formatter)
    {
    }

    public object ReadObject(StateStore reader, Type type, bool checkAdditionalContent)
    {
        if (reader == null)
            throw new ArgumentNullException(StringTable.GetString(1247189349));

        ListItemEntry converter = this.GetConverter(type);
        try
        {
            // When the reader sits before any token, it moves to content first; null is returned
            // if there is none.
            if (reader.TokenType() == JsonTokenType.None && !reader.MoveToContent(converter != null))
                return null;

            object value = this.Deserialize(converter, reader, type, null);
            if (checkAdditionalContent)
            {
                while (reader.Read())
                {
                    if (reader.TokenType() != JsonTokenType.Comment)
                        throw ErrorInfoException.CreateAt(reader, StringTable.GetString(1247189330));
                }
            }
            return value;
        }
        catch (Exception ex)
        {
            if (this.IsErrorHandled(reader as ILineInfo, reader.GetPath(), ex))
            {
                // skip is false here, so HandleError only clears the error state and does not
                // advance the reader.
                this.HandleError(reader, false, 0);
                return null;
            }
            this.ClearError();
            // A bare throw rethrows with the original stack trace.
            throw;
        }
    }

    private ListItemEntry GetConverter(Type type)
    {
        if (type == typeof(System.Xml.XmlDocument))
        {
            // With no registered entries a fresh EmptyLists is used; otherwise the first entry is
            // cast, which throws if it is another type.
            if (this.Formatter.GetEntries().Count <= 0)
                return new EmptyLists();
            return (EmptyLists)this.Formatter.GetEntries()[0];
        }
        return null;
    }

    private object Deserialize(ListItemEntry converter, StateStore reader, Type type, object existingValue)
    {
        return converter.ReadValue(reader, type, existingValue, this.Formatter);
    }

    private void HandleError(StateStore reader, bool skip, int depth)
    {
        this.ClearError();
        if (skip)
        {
            reader.Skip();
            while (reader.Depth() > depth)
            {
                if (!reader.Read())
                    break;
            }
        }
    }
}
