using System;
using Newtonsoft.Json;

/// <summary>
/// Sorts Newtonsoft.Json tokens into end, start and primitive groups.
/// </summary>
internal static class JsonTokenChecks
{
    ///<summary> 
    ///Checks if the token ends an object, an array or a constructor.
    ///</summary> 
    ///<param name="a">The token.
    ///</param>
    ///<returns>
    ///<c>true</c>, if the token is an end token. <c>false</c> otherwise.
    ///</returns> 
    internal static Boolean IsTokenGroupC(JsonToken a)
    {
        // Property names, comments and None are in no group.
        switch (a)
        {
            case JsonToken.EndObject:
            case JsonToken.EndArray:
            case JsonToken.EndConstructor:
                return true;
        }

        return false;
    }

    ///<summary> 
    ///Checks if the token starts an object, an array or a constructor.
    ///</summary> 
    ///<param name="a">The token.
    ///</param>
    ///<returns>
    ///<c>true</c>, if the token is a start token. <c>false</c> otherwise.
    ///</returns> 
    internal static Boolean IsTokenGroupA(JsonToken a)
    {
        switch (a)
        {
            case JsonToken.StartObject:
            case JsonToken.StartArray:
            case JsonToken.StartConstructor:
                return true;
        }

        return false;
    }

    ///<summary> 
    ///Checks if the token is a primitive type.
    ///</summary> 
    ///<param name="a">The token.
    ///</param>
    ///<returns>
    ///<c>true</c>, if the token is a primitive type. <c>false</c> otherwise.
    ///</returns> 
    internal static Boolean IsTokenGroupB(JsonToken a)
    {
        // Null and Undefined count as primitive values here.
        switch (a)
        {
            case JsonToken.Integer:
            case JsonToken.Float:
            case JsonToken.String:
            case JsonToken.Boolean:
            case JsonToken.Null:
            case JsonToken.Undefined:
            case JsonToken.Date:
            case JsonToken.Bytes:
                return true;
        }

        return false;
    }
}
