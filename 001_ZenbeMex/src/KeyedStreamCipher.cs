/// <summary>
/// Sets up the cipher state from a 32-byte key and a 24-byte IV. After the base setup, IV bytes 8
/// to 15 go into the state and the 20-round Salsa core mixes it. Eight derived words then replace
/// state words 1 to 4 and 11 to 14, and IV bytes 16 to 23 are loaded last.
/// </summary>
internal sealed class KeyedStreamCipher : KeyScheduleBase
{
    public KeyedStreamCipher()
    {
    }

    public override string GetAlgorithmName()
    {
        return StringTable.GetString(1246161355);
    }

    protected override int GetIvSize()
    {
        return 24;
    }

    protected override void InitializeKey(byte[] key, byte[] iv)
    {
        if (key == null) throw new System.ArgumentException(GetAlgorithmName() + StringTable.GetString(1246161348));
        if (key.Length != 32) throw new System.ArgumentException(GetAlgorithmName() + StringTable.GetString(1246161303));
        base.InitializeKey(key, iv);
        // Loads two little-endian words from IV offset 8 into state words 8 and 9, so the core
        // mixes them into the derived words.
        ByteConverter.LittleEndianToUInt32(iv, 8, engineState, 8, 2);
        uint[] mixed = new uint[engineState.Length];
        SalsaCore.Transform(20, engineState, mixed);
        // Each new word is the core output minus the input word at the same position: 0, 5, 10 and
        // 15 first, then 6 to 9.
        engineState[1] = mixed[0] - engineState[0];
        engineState[2] = mixed[5] - engineState[5];
        engineState[3] = mixed[10] - engineState[10];
        engineState[4] = mixed[15] - engineState[15];
        engineState[11] = mixed[6] - engineState[6];
        engineState[12] = mixed[7] - engineState[7];
        engineState[13] = mixed[8] - engineState[8];
        engineState[14] = mixed[9] - engineState[9];
        // Loaded after the derivation, so these IV bytes do not affect the derived words.
        ByteConverter.LittleEndianToUInt32(iv, 16, engineState, 6, 2);
    }
}
