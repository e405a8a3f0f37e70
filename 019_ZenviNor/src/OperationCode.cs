/// <summary>
/// Integer operation codes numbered one by one from Undefined at 0 up to EnterCommand at 91 with no
/// gaps, so each code equals its position in the list. Most names are two-letter mnemonics;
/// Circle2, SetAbsolute and EnterCommand are spelled out. Because every value is explicit,
/// reordering members leaves the numbers unchanged, and casting an int outside 0 to 91 yields a
/// value with no name.
/// </summary>
enum OperationCode: int
{
    Undefined = 0,

    At = 1,

    Si = 2,

    Di = 3,
    Pg = 4,

    Ad = 5,

    Ac = 6,

    Aa = 7,

    Ar = 8,

    Bp = 9,
    Bz = 10,
    Br = 11,
    Cf = 12,
    Cp = 13,
    Sl = 14,

    Ct = 15,

    Circle2 = 16,

    Co = 17,
    Df = 18,

    Dt = 19,

    Dv = 20,

    Dc = 21,

    Dp = 22,
    Dl = 23,
    Ep = 24,
    Ea = 25,
    Er = 26,
    Ew = 27,
    Ec = 28,
    Es = 29,
    Fp = 30,
    Ra = 31,
    Rr = 32,
    Ft = 33,
    Wg = 34,
    Fr = 35,
    In = 36,
    Ip = 37,
    Ir = 38,
    Iw = 39,

    Lb = 40,
    Lm = 41,
    Lo = 42,
    La = 43,
    Lt = 44,
    Mt = 45,
    Mc = 46,
    Mg = 47,
    Nr = 48,

    Np = 49,

    Od = 50,
    Oe = 51,

    Oh = 52,

    Oi = 53,

    Op = 54,

    Os = 55,

    Pc = 56,
    Pd = 57,
    Pu = 58,
    Pw = 59,
    Pt = 60,
    Wu = 61,

    Pp = 62,

    Pa = 63,
    Pr = 64,
    Ps = 65,
    Pm = 66,
    Pe = 67,
    Fi = 68,
    Ql = 69,
    Rf = 70,
    Rt = 71,
    Sr = 72,
    Dr = 73,
    Rp = 74,
    Ro = 75,
    Sb = 76,
    Sc = 77,
    Sv = 78,
    Fn = 79,
    SetAbsolute = 80,
    Sp = 81,
    Ss = 82,
    Cr = 83,

    St = 84,

    Sd = 85,
    Sm = 86,
    Tr = 87,
    Td = 88,
    Ul = 89,
    Vs = 90,
    EnterCommand = 91
}
