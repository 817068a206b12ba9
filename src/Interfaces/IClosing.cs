namespace ZalriLor.Interfaces
{
    /// <summary>
    /// Asked by a window before it closes
    /// </summary>
    public interface IClosing
    {
        /// <summary>
        /// Returns true if the window may close
        /// </summary>
        bool OnClosing();
    }
}
