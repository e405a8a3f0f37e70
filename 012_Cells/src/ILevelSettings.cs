/*
 * Disposable contract made of get/set pairs. It covers a byte array, an int count, an enabled
 * bool, four doubles RateA to RateD, five doubles LevelA to LevelE, and iwe, cfa and apj values
 * for mode, format and codec. Every getter has a setter of the matching type.
 */
using System;

internal interface ILevelSettings : IDisposable
{
    byte[] GetData();

    void SetData(byte[] value);

    int GetCount();

    void SetCount(int value);

    bool IsEnabled();

    void SetEnabled(bool value);

    double GetRateA();

    void SetRateA(double value);

    double GetRateB();

    void SetRateB(double value);

    double GetRateC();

    void SetRateC(double value);

    double GetRateD();

    void SetRateD(double value);

    iwe GetMode();

    void SetMode(iwe value);

    cfa GetFormat();

    void SetFormat(cfa value);

    apj GetCodec();

    void SetCodec(apj value);

    double GetLevelA();

    void SetLevelA(double value);

    double GetLevelB();

    void SetLevelB(double value);

    double GetLevelC();

    void SetLevelC(double value);

    double GetLevelD();

    void SetLevelD(double value);

    double GetLevelE();

    void SetLevelE(double value);
}
