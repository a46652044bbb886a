using VeldeVex.Concrete.Serial;
using KIxmerixBusinessCommunicationLayer.Abstract;

namespace KIxmerixBusinessCommunicationLayer.Concrete
{
    /// <summary>
    /// Concrete class to manage the test layer
    /// </summary>
    public class BusinessTestLayerCreator : BusinessCreator
    {
        /// <summary>
        /// Backing fields for the overridden properties below. Only the property setters write
        /// them; this constructor's body does not assign them.
        /// </summary>
        string _portName;
        ParametersSerialConnection _comParameters;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="portName">Port name</param>
        /// <param name="comParameters">Serial port parameters</param>
        public BusinessTestLayerCreator(string portName, ParametersSerialConnection comParameters) : base(portName, comParameters)
        {
        }

        /// <summary>
        /// PortName property to manage the virtual port name
        /// </summary>
        public override string PortName 
        { 
            get => _portName; 
            set => _portName = value; 
        }

        /// <summary>
        /// Com parameters property to manage the serial port parameters
        /// </summary>
        public override ParametersSerialConnection ComParameters 
        { 
            get => _comParameters; 
            set => _comParameters = value; 
        }

        /// <summary>
        /// Factory method to create the test layer with studio responses for some methods
        /// </summary>
        /// <returns>Returns the IBusiness with the test class</returns>
        public override IBusiness FactoryMethod()
        {
            // Creates a new BusinessTestLayer on every call from the current property values.
            // Earlier instances keep the port and settings they were built with.
            return new BusinessTestLayer(PortName, ComParameters);
        }
    }
}
