/*
 * Returns an encrypted Stream from an input stream and page object data.
 */
using System.IO;

internal interface IStreamEncryptor
{
    Stream Encrypt(Stream input, PageObjectData data);
}
