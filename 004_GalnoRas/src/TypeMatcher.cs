/*
 * Compares two types structurally and returns whether they match plus a score. Identical types
 * score 1. By-ref, pointer and array types match only another of the same kind, arrays also need
 * equal rank, and each takes its element types' result. Generic types need the same definition and
 * argument count, and they score 1 plus the scores of the arguments that match.
 */
using System;

internal static class TypeMatcher
{
public static bool Match(Type first, Type second, out int score)
{
score = 0;
if ((object)first == (object)second)
{
score = 1;
return true;
}
if ((object)first == null || (object)second == null)
{
return false;
}
if (first.IsByRef)
{
if (!second.IsByRef)
{
return false;
}
return Match(first.GetElementType(), second.GetElementType(), out score);
}
if (second.IsByRef)
{
return false;
}
if (first.IsPointer)
{
if (!second.IsPointer)
{
return false;
}
return Match(first.GetElementType(), second.GetElementType(), out score);
}
if (second.IsPointer)
{
return false;
}
if (first.IsArray)
{
if (!second.IsArray)
{
return false;
}
if (first.GetArrayRank() != second.GetArrayRank())
{
return false;
}
return Match(first.GetElementType(), second.GetElementType(), out score);
}
if (second.IsArray)
{
return false;
}
if (first.IsGenericType != second.IsGenericType)
{
return false;
}
if (first.IsGenericType)
{
Type firstDefinition = first.IsGenericTypeDefinition ? first : first.GetGenericTypeDefinition();
Type secondDefinition = second.IsGenericTypeDefinition ? second : second.GetGenericTypeDefinition();
if ((object)firstDefinition != (object)secondDefinition)
{
return false;
}
Type[] firstArguments = first.GetGenericArguments();
Type[] secondArguments = second.GetGenericArguments();
if (firstArguments.Length != secondArguments.Length)
{
return false;
}
// An argument that fails to match adds nothing but does not fail the whole match, so List<int>
// against List<string> returns true with score 1.
for (int i = 0;
i < firstArguments.Length; i++)
{
int argumentScore;
if (Match(firstArguments[i], secondArguments[i], out argumentScore))
{
score = score + argumentScore;
}
}
}
else if ((object)first != (object)second)
{
return false;
}
score = score + 1;
return true;
}
}
