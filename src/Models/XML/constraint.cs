namespace ZalriLor.Models.XML
{
    /// <summary>
    /// attribute on a location (not used)
    /// </summary>
    public class constraint
    {
        /// <summary>
        /// Text of the constraint type; the location constructor sets it to "Null".
        /// </summary>
        public string type { get; set; }
    }
}
