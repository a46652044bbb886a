using VeldeVex.Concrete.Serial;
using KIxmerixBusinessCommunicationLayer.Abstract;
using KIxmerixBusinessCommunicationLayer.Infrastructrure;
using System.IO.Ports;

namespace KIxmerixBusinessCommunicationLayer.Concrete
{
    /// <summary>
    /// Class to manage the business layer
    /// </summary>
    public class BusinessLayerCreator : BusinessCreator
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
        /// <param name="portName">Port Name</param>
        /// <param name="comParameters">Serial port parameters</param>
        public BusinessLayerCreator(string portName, ParametersSerialConnection comParameters) : base(portName, comParameters)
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
        /// Factory method to create the real layer (send and receive data)
        /// </summary>
        /// <returns>Returns the IBusiness with the real class</returns>
        public override IBusiness FactoryMethod()
        {
            // Creates a new BusinessLayer on every call from the property values at that moment.
            // Changing PortName or ComParameters affects only layers created afterwards.
            return new BusinessLayer(PortName, ComParameters);
        }
    }
}
