using VeldeVex.Abstract;
using VeldeVex.Concrete.Serial;
using KIxmerixBusinessCommunicationLayer.Abstract;
using KIxmerixBusinessCommunicationLayer.Concrete;

namespace KIxmerixBusinessCommunicationLayer.Infrastructrure
{
    public class BusinessFactory
    {
        /// <summary>
        /// Method created to obtain instructions to the protocol depending on the parameters entered.
        /// </summary>
        /// <param name="comParameters">Parameters needed to open serial communication.</param>
        /// <param name="isTest">If set to true, retrieves the test layer, if not retrieves the real use layer.</param>
        public static (BusinessCreator? creator, bool IsValid) GetBusinessCreator(string portName, ParametersSerialConnection comParameters, bool? isTest = false)
        {
            // A null isTest counts as false, so only an explicit true returns the test layer.
            if (isTest.HasValue && isTest.Value)
            {
                return (new BusinessTestLayerCreator(portName, comParameters), true);
            }

            // The test layer skips this check. An empty or null port name in comParameters yields
            // (null, false).
            if (string.IsNullOrEmpty(comParameters.PortName))
            {
                return (null, false);
            }

            return (new BusinessLayerCreator(portName, comParameters), true);
        }
    }
}
