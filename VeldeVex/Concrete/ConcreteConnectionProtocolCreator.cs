/*
 * Builds the protocol object for a connection. The communication type chooses serial or Ethernet,
 * and for Ethernet the parameters' socket mode chooses client or server. The shared parameters
 * object is cast to the concrete type that matches the choice, so it must have been created as
 * that type. The optional logger is passed to whichever protocol is built.
 */
using VeldeVex.Abstract;
using VeldeVex.Concrete.Ethernet;
using VeldeVex.Concrete.Serial;
using Microsoft.Extensions.Logging;
using static VeldeVex.Settings;

namespace VeldeVex.Concrete
{

    public class ConcreteConnectionProtocolCreator(CommunicationTypeEnum communicationType,
        ParametersComunicationProtocolBase parametersCommunicationProtocol,
        ILogger? logger = null) : AbstractConnectionProtocolCreator
    {
        private readonly CommunicationTypeEnum _communicationType = communicationType;
        private readonly ParametersComunicationProtocolBase _parametersComunicationProtocolBase = parametersCommunicationProtocol;

        protected ILogger? KLogger { get; private set; } = logger;

        public override void Dispose()
        {
        }

        /// <summary>
        /// Each call creates a new instance. An unknown communication type falls back to serial,
        /// and an unknown socket mode falls back to client. Building a serial protocol opens its
        /// port at once, because that constructor calls Connect.
        /// </summary>
        public override IProtocol ProtocolFactoryMethod()
        {
            switch (_communicationType)
            {
                case CommunicationTypeEnum.Serial:
                    // The cast throws InvalidCastException if the parameters were not created as
                    // ParametersSerialConnection.
                    return new ConcreteSerialProtocol((ParametersSerialConnection)_parametersComunicationProtocolBase, KLogger);
                case CommunicationTypeEnum.Ethernet:
                    ParametersEthernetConnection parametersEthernet = (ParametersEthernetConnection)_parametersComunicationProtocolBase;
                    switch (parametersEthernet.SocketMode)
                    {
                        case Ethernet.Settings.EthernetMode.Client:
                            return new ConcreteEthernetClientProtocol(parametersEthernet, KLogger);
                        case Ethernet.Settings.EthernetMode.Server:
                            return new ConcreteEthernetServerProtocol(parametersEthernet, KLogger);
                        default:
                            return new ConcreteEthernetClientProtocol(parametersEthernet, KLogger);
                    }
                default:
                    return new ConcreteSerialProtocol((ParametersSerialConnection)_parametersComunicationProtocolBase, KLogger);
            }
        }
    }
}
