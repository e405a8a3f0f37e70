/// <summary>
/// Reads and writes integer entries of a tag table by ushort key, with named accessors for keys 320
/// to 323 and generic ones for any key or PropertyId. An absent entry reads as 0, or as 21600 for
/// keys 322 and 323; presence is tested by a non-null entry, not by its value.
/// </summary>
internal sealed class RegisterAccess {
    private CellData owner;
    private TagTable registers;

    internal RegisterAccess(CellData owner, TagTable table) {
        this.registers = table;
        this.owner = owner;
    }

    internal TagTable GetRegisters() {
        return this.registers;
    }

    internal int GetCounter() {
        return this.GetRegisters().GetInt((ushort) 320, 0);
    }

    internal void SetCounter(int value) {
        this.GetRegisters().Set((ushort) 320, AccessMode.Default, (object) value);
    }

    internal int GetOffset() {
        return this.GetRegisters().GetInt((ushort) 321, 0);
    }

    internal void SetOffset(int value) {
        this.GetRegisters().Set((ushort) 321, AccessMode.Default, (object) value);
    }

    internal int GetLimit() {
        return this.GetRegisters().GetInt((ushort) 322, 21600);
    }

    internal void SetLimit(int value) {
        this.GetRegisters().Set((ushort) 322, AccessMode.Default, (object) value);
    }

    internal int GetInterval() {
        return this.GetRegisters().GetInt((ushort) 323, 21600);
    }

    internal void SetInterval(int value) {
        this.GetRegisters().Set((ushort) 323, AccessMode.Default, (object) value);
    }

    /// <summary>
    /// The int is narrowed to ushort, so 65856 reads the same entry as 320.
    /// </summary>
    internal int ReadRegister(int index) {
        return this.GetRegisters().GetInt((ushort) index, 0);
    }

    internal int ReadKeyedRegister(PropertyId property) {
        return this.GetRegisters().GetInt((ushort) property, 0);
    }

    internal void WriteRegister(PropertyId property, int value) {
        this.GetRegisters().Set((ushort) property, AccessMode.Default, (object) value);
    }

    internal bool HasRegister(PropertyId property) {
        return this.GetRegisters()[(ushort) property] != null;
    }

    internal bool IsRegisterSet(int index) {
        return this.GetRegisters()[(ushort) index] != null;
    }

    internal bool HasAnyRegister() {
        // Checks the 16 keys 320 through 335 and then key 383 alone; a non-null entry at any of
        // them returns true.
        for (int i = 320; i < 336; i++) {
            if (this.GetRegisters()[(ushort) i] != null) {
                return true;
            }
        }

        return this.GetRegisters()[(ushort) 383] != null;
    }

    internal int CountRegisters() {
        int num = 0;
        // Counts only keys 327 through 335, so the result lies between 0 and 9 even when lower
        // keys are set.
        for (int i = 327; i < 336; i++) {
            if (this.GetRegisters()[(ushort) i] != null) {
                num++;
            }
        }

        return num;
    }
}
