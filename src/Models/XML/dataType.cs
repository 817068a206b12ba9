namespace ZalriLor.Models.XML
{
    /// <summary>
    /// DataType that describes a location
    /// </summary>
    public class dataType
    {
        /// <summary>
        /// Name of the data type; the location constructor sets it to "Byte".
        /// </summary>
        public string type { get; set; }
    }
}
