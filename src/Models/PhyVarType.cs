namespace ZalriLor.Models
{
    /// <summary>
    /// Direction of a physical variable
    /// </summary>
    public enum PhyVarType
    {
        Input,
        Output
    }
}
