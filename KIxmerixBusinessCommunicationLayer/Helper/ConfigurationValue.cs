namespace KIxmerixBusinessCommunicationLayer.Helper
{
    /// <summary>
    /// Attribute used to give an enum member its description and its value on the device
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ConfigurationValue : Attribute
    {
        /// <summary>
        /// Description of the member
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Value of the member on the device
        /// </summary>
        public string Value { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="description">Description</param>
        /// <param name="value">Value on the device</param>
        public ConfigurationValue(string description, string value)
        {
            // Description must spell a SegmentEnum member name exactly, since SegmentDefaultValues
            // parses it back with Enum.TryParse to find the member it belongs to.
            Description = description;
            Value = value;
        }
    }
}
