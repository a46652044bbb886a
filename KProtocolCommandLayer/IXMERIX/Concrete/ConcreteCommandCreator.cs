/*
 * Picks and builds the command object for one device from the communication parameters given at
 * construction. The constructor copies the device type out of those parameters, and
 * ProtocolFactoryMethod switches on that copy to return a CommandsDeviceBase subclass. The
 * subclass gets the same parameters, communication type and logger. Every type not listed falls
 * back to CommandsBase. The returned object opens its connection only on its first send, so
 * building it costs no I/O.
 */
using VeldeVex.Abstract;
using static VeldeVex.Settings;
using KProtocolCommandLayer.IXMERIX.Abstract;
using KProtocolCommandLayer.IXMERIX.Concrete.HFCUBIC;
using KProtocolCommandLayer.IXMERIX.Concrete.HFM30;
using KProtocolCommandLayer.IXMERIX.Concrete.HFPERF;
using KProtocolCommandLayer.IXMERIX.Concrete.IxmerixStandard;
using KProtocolCommandLayer.IXMERIX.Concrete.UHFPERF;
using Microsoft.Extensions.Logging;

namespace KProtocolCommandLayer.IXMERIX.Concrete
{
  /// <summary>
  /// Concrete creator that selects and instantiates the appropriate command protocol
  /// implementation based on the device type and communication type.
  /// </summary>
  public class ConcreteCommandCreator : AbstractCommandCreator
  {
    /// <summary>
    /// This is a copy taken in the constructor, so changing DeviceType on the parameters afterwards
    /// does not change which class the factory picks.
    /// </summary>
    private DeviceTypeEnum _deviceType = 0;
    private ParametersComunicationProtocolBase _parametersComunicationProtocol;
    private CommunicationTypeEnum _communicationType;

    public ConcreteCommandCreator(ParametersComunicationProtocolBase parametersComunicationProtocol,
                                  CommunicationTypeEnum communicationType, ILogger? logger = null) :
                                  base(logger)
    {
      _parametersComunicationProtocol = parametersComunicationProtocol;
      _deviceType = parametersComunicationProtocol.DeviceType;
      _communicationType = communicationType;
    }

    /// <summary>
    /// The creator owns no resources. Whoever receives the command object from
    /// ProtocolFactoryMethod must dispose it, because that object holds the connection.
    /// </summary>
    public override void Dispose()
    {
    }

    /// <summary>
    /// Determines the concrete command protocol to return based on the device type.
    /// </summary>
    /// <returns>A <see cref="CommandsDeviceBase"/> instance suitable for the device.</returns>
    public override CommandsDeviceBase ProtocolFactoryMethod()
    {
      // Each call builds a new instance with no caching. Two calls give two independent objects,
      // each with its own lazily created connection.
      switch (_deviceType)
      {
        case DeviceTypeEnum.HFCUBIC:
          KLogger?.LogTrace("ConcreteCommandCreator.ProtocolFactoryMethod: Create CommandsHFCUBIC");
          return new CommandsHFCUBIC(_parametersComunicationProtocol, _communicationType, KLogger);
        case DeviceTypeEnum.UHFPERF:
          KLogger?.LogTrace("ConcreteCommandCreator.ProtocolFactoryMethod: Create CommandsUHFPERF");
          return new CommandsUHFPERF(_parametersComunicationProtocol, _communicationType, KLogger);
        case DeviceTypeEnum.HFPERF:
          KLogger?.LogTrace("ConcreteCommandCreator.ProtocolFactoryMethod: Create CommandsHFPERF");
          return new CommandsHFPERF(_parametersComunicationProtocol, _communicationType, KLogger);
        case DeviceTypeEnum.HFM30:
          KLogger?.LogTrace("ConcreteCommandCreator.ProtocolFactoryMethod: Create CommandsHFM30");
          return new CommandsHFM30(_parametersComunicationProtocol, _communicationType, KLogger);
        // Any other value, including an unset 0, ends here. The listed subclasses add nothing to
        // CommandsBase, so they all send with the same STX/CR/LF framing.
        default:
          KLogger?.LogTrace("ConcreteCommandCreator.ProtocolFactoryMethod: Create CommandsBase");
          return new CommandsBase(_parametersComunicationProtocol, _communicationType, KLogger);

      }
    }

  }
}
