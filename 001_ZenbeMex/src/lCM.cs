internal static class lCM {
    /// <summary>
    /// Turns URL-safe Base64 into standard Base64 and restores the padding it drops before
    /// decoding.
    /// </summary>
    public static byte[] d(string input) // Base64UrlDecode
    {
        // Replace URL-safe characters with standard Base64 characters
        input = input.Replace('-', '+').Replace('_', '/');
        
        // Pad if necessary
        switch (input.Length % 4)
        {
            case 2: input += YFP.O(-745942630); break;
            case 3: input += YFP.O(-746051736); break;
        }

        // A length remainder of 1 is left as is, so such input reaches the decoder unpadded.
        return System.Convert.FromBase64String(input);
    }
}
