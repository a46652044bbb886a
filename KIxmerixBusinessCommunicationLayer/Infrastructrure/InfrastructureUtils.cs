using KIxmerixBusinessCommunicationLayer.Helper;
using System.Reflection;

namespace KIxmerixBusinessCommunicationLayer.Infrastructrure
{
    public static class InfrastructureUtils
    {
        /// <summary>
        /// Method to return the name to show of a trasponder type
        /// </summary>
        /// <param name="trasponderType">Trasponder type</param>
        /// <returns>Its ConfigurationValue description, its name where it has none</returns>
        public static string Stringify(TrasponderTypeEnum trasponderType)
        {
            // An undefined enum value prints as a number, finds no field, and so comes back as
            // that number's text.
            return typeof(TrasponderTypeEnum).GetField(trasponderType.ToString())?.GetCustomAttribute<ConfigurationValue>()?.Description ?? trasponderType.ToString();
        }
    }
}
