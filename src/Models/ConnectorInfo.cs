/*
 * Pairs a ReferenceDes string with an integer PinNumber; the copy constructor copies both values
 * from another instance.
 */
namespace ZalriLor.Models
{
    public class ConnectorInfo
    {
        public string ReferenceDes { get; set; }
        public int PinNumber { get; set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        public ConnectorInfo()
        {

        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="ConInfo"></param>
        public ConnectorInfo(ConnectorInfo ConInfo)
        {
            // Sharing the string reference is enough for an independent copy because strings are
            // immutable.
            this.ReferenceDes = ConInfo.ReferenceDes;
            this.PinNumber = ConInfo.PinNumber;
        }
    }
}
