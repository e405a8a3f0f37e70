/// <summary>
/// Contract made of get/set pairs: seven bools named FlagA through FlagG, one double Ratio and one
/// int Level. Each getter has a setter of the same type.
/// </summary>
internal interface IFlagSet
{
    bool GetFlagA();

    void SetFlagA(bool value);

    bool GetFlagB();

    void SetFlagB(bool value);

    bool GetFlagC();

    void SetFlagC(bool value);

    bool GetFlagD();

    void SetFlagD(bool value);

    double GetRatio();

    void SetRatio(double value);

    bool GetFlagE();

    void SetFlagE(bool value);

    bool GetFlagF();

    void SetFlagF(bool value);

    bool GetFlagG();

    void SetFlagG(bool value);

    int GetLevel();

    void SetLevel(int value);
}
