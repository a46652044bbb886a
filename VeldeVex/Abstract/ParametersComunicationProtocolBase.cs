/*
 * Protocol settings shared by subclasses: device type, device ID (default 1) and response timeout
 * (default 5000).
 */
using static VeldeVex.Settings;

namespace VeldeVex.Abstract
{
    public class ParametersComunicationProtocolBase
    {
         public DeviceTypeEnum DeviceType { get; set; }

        public byte DeviceIDNumber { get; set; } = 1;
        public int TimeoutResponse { get; set; } = 5000;


      }
}
