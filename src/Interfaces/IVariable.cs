using ZalriLor.Models;

namespace ZalriLor.Interfaces
{
    /// <summary>
    /// A variable of a hardware configuration, found by its type and index
    /// </summary>
    public interface IVariable
    {
        int Index { get; }

        string Description { get; }

        VariableArrayType VariableType { get; }
    }
}
