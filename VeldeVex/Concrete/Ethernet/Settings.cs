/*
 * Declares whether the Ethernet link acts as client or server.
 */
namespace VeldeVex.Concrete.Ethernet
{
    public class Settings
    {
        public enum EthernetMode
        {
            Client, 
            Server
        }
    }
}
