/*
 * Recursive-descent reader that builds objects from a stream of integer token codes supplied by a
 * Lexer. The constructor primes currentToken with the first token, and each method reads the
 * current token and advances past what it consumes, so calls must follow the token order. ReadList
 * builds a head object and attaches each following child to it through the object accessor.
 * ReadElement resolves a name through the TreeWalker and asks the accessor for a node. An
 * unexpected token makes these methods return null rather than throw.
 */
using System;
using SelneNo;

internal sealed class ObjectDeserializer
{
    protected Lexer tokenizer;

    protected int currentToken;

    protected TreeWalker typeResolver;

    protected IObjectAccessor objectFactory;

    public ObjectDeserializer(Lexer lexer, TreeWalker resolver, IObjectAccessor factory)
    {
        tokenizer = lexer;
        typeResolver = resolver;
        objectFactory = factory;
        currentToken = lexer.NextToken();
    }

    public object ReadValue()
    {
        switch (currentToken)
        {
            case 1:
                return ReadList();
            case 3:
            {
                object result = ReadElement();
                // A single element is accepted only when the end of input, -1, follows it.
                if (currentToken == -1)
                {
                    return result;
                }

                return null;
            }
            default:
                return null;
        }
    }

    public object ReadList()
    {
        if (currentToken != 1)
        {
            return null;
        }

        // The first element after the opening 1 is the head; later elements and nested lists
        // become its children, in order.
        currentToken = tokenizer.NextToken();
        object obj = ReadElement();
        if (obj != null)
        {
            while (currentToken == 1 || currentToken == 3 || currentToken == 5 || currentToken == 7)
            {
                if (currentToken == 1)
                {
                    object child = ReadList();
                    if (child == null)
                    {
                        return null;
                    }

                    // Each nested list is attached as one child once it is fully parsed.
                    objectFactory.__n3e99edcfecacac324f18fcaf(obj, child);
                    continue;
                }

                object element = ReadElement();
                if (element == null)
                {
                    return null;
                }

                objectFactory.__n3e99edcfecacac324f18fcaf(obj, element);
            }

            // Only a closing 2 makes the list valid, and it is consumed so the caller continues
            // after it. A null head, a failed child or any other token yields null.
            if (currentToken == 2)
            {
                currentToken = tokenizer.NextToken();
                return obj;
            }
        }

        return null;
    }

    public object ReadElement()
    {
        string text = null;
        // An optional prefix of 5, an identifier 3 and then 6 captures the identifier text as a
        // name, which is applied to the result below.
        if (currentToken == 5)
        {
            currentToken = tokenizer.NextToken();
            if (currentToken != 3)
            {
                return null;
            }

            text = tokenizer.buffer.ToString();
            currentToken = tokenizer.NextToken();
            if (currentToken != 6)
            {
                return null;
            }

            currentToken = tokenizer.NextToken();
        }

        if (currentToken == 7)
        {
            currentToken = tokenizer.NextToken();
            // Token 7 yields a query built with "*"; it carries the captured name when a prefix
            // was read.
            TreeWalker.NamedNodeQuery query = new TreeWalker.bdx(new TokenSpan(0, "*"));
            if (text != null)
            {
                query.name = text;
            }

            return query;
        }

        if (currentToken != 3)
        {
            return null;
        }

        string typeName = tokenizer.buffer.ToString();
        currentToken = tokenizer.NextToken();
        // The identifier "true" returns the accessor's root selection and skips the optional
        // token-4 text.
        if (typeName.Equals("true"))
        {
            return objectFactory.SelectRoot();
        }

        string nodeName = typeName;
        string valueText = null;
        // A following 4 supplies text that replaces the node name and sets checkValue on a
        // NamedNodeQuery result.
        if (currentToken == 4)
        {
            valueText = tokenizer.buffer.ToString();
            nodeName = valueText;
            currentToken = tokenizer.NextToken();
        }

        int index = typeResolver.GetIndex(typeName);
        // GetIndex returning 0 means the type name is not known, so nothing is created.
        if (index == 0)
        {
            return null;
        }

        object obj = objectFactory.SelectNode(index, nodeName);
        if (text != null && obj.GetType() == typeof(TreeWalker.NamedNodeQuery))
        {
            ((TreeWalker.NamedNodeQuery)obj).name = text;
        }

        if (valueText != null && obj.GetType() == typeof(TreeWalker.NamedNodeQuery))
        {
            ((TreeWalker.NamedNodeQuery)obj).checkValue = true;
        }

        return obj;
    }
}
