namespace ZalriLor.Models
{
    /// <summary>
    /// The 5-bit operator of a logic line. Only SETV has bits 4 to 2 all set, which marks the
    /// constant form of the code.
    /// </summary>
    public enum OperatorType
    {
        BUF = 0,
        AND = 1,
        OR = 2,
        XOR = 3,
        NOT = 4,
        NAND = 5,
        NOR = 6,
        XNOR = 7,
        EQ = 8,
        LT = 9,
        GT = 10,
        NEQ = 11,
        LTEQ = 12,
        GTEQ = 13,
        U_ADD = 14,
        U_SUB = 15,
        U_MUL = 16,
        U_DIV = 17,
        S_ADD = 18,
        S_SUB = 19,
        S_MUL = 20,
        S_DIV = 21,
        IF_SET_ = 22,
        IF_INC_ = 23,
        IF_DEC_ = 24,
        IF_OR_ = 25,
        SETV = 0x1C
    }
}
