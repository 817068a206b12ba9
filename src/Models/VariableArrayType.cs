namespace ZalriLor.Models
{
    /// <summary>
    /// The array a variable lives in; encoded in 2 bits of a logic line's code
    /// </summary>
    public enum VariableArrayType
    {
        Physical = 0,
        CAN = 1,
        Temp = 2
    }
}
