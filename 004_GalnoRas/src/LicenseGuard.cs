/*
 * Finds one non-public value type in the Aspose.Email assembly by reflection and passes it an
 * argument array before a message is loaded. The static constructor derives the key and resolves
 * that instance once. Validate and LoadMessage each pass the instance's Equals an array ending in
 * the key, so both depend on the constructor having succeeded.
 */
using System;
using System.IO;
using Aspose.Email;

internal static class LicenseGuard
{
    private static readonly object _validator;
    private static readonly byte[] _key;
    static LicenseGuard()
    {
        _key = System.Text.Encoding.UTF8.GetBytes(new KeyProvider3().bgor());
        // Each UTF-8 byte is XORed with 30, and the resulting array is reused by every later call.
        for (int i = 0; i < _key.Length; i++)
            _key[i] = (byte)(_key[i] ^ 30);
        long firstMarker = 5185881313638174555L;
        long secondMarker = 4959137628238922917L;
        long thirdMarker = 3139819267838592250L;
        long fourthMarker = 6502984783339276723L;
        var ctorTypes = new[] { typeof(long), typeof(long), typeof(long), typeof(long) };
        Type[] types = null;
        // If some types fail to load, the types that did load are used, and null entries are
        // skipped below.
        try { types = typeof(AsposeException).Assembly.GetTypes(); }
        catch (System.Reflection.ReflectionTypeLoadException ex) { types = ex.Types; }
        foreach (var type in types)
        {
            if (type == null || !(type.IsValueType && !type.IsEnum && !type.IsPublic)) continue;
            var ctor = type.GetConstructor(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, ctorTypes, null);
            if (ctor == null) continue;
            var paramArray = ctor.GetParameters();
            if (paramArray.Length != ctorTypes.Length || !firstMarker.Equals(paramArray[0].RawDefaultValue) || !secondMarker.Equals(paramArray[1].RawDefaultValue) || !thirdMarker.Equals(paramArray[2].RawDefaultValue) || !fourthMarker.Equals(paramArray[3].RawDefaultValue)) continue;
            // A second match throws, and so does finding none after the loop, so exactly one type
            // must qualify.
            if (_validator != null) throw new InvalidOperationException();
            _validator = Array.CreateInstance(type, 1).GetValue(0);
        }
        if (_validator == null) throw new InvalidOperationException();
    }
    internal static void Validate(object target, bool flag)
    {
        object[] args = new object[] { target, flag, _key };
        _validator.Equals(args);
    }
    public static MailMessage LoadMessage(Stream stream, LoadOptions options, bool flag)
    {
        object[] args = new object[] { options, flag, _key };
        _validator.Equals(args);
        return MailMessage.Load(stream, options);
    }
}
