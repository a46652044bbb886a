using VeldeVex.Abstract;
using static VeldeVex.Settings;
using KProtocolCommandLayer.IXMERIX.Concrete.IxmerixStandard;
using Microsoft.Extensions.Logging;

namespace KProtocolCommandLayer.IXMERIX.Concrete.HFM30
{
  /// <summary>
  /// Represents the commands interface for communicating with a HF-M30
  /// device.
  /// Extends the generic command base.
  /// </summary>
  public class CommandsHFM30 : CommandsBase
  {

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandsHFM30"/> class.
    /// Calls the base initializer.
    /// </summary>
    /// <param name="parametersComunicationProtocol">
    /// Communication parameters that define a HF-M30 device and protocol.
    /// </param>
    /// <param name="communicationType">
    /// Enum value indicating the transport type used for communication.
    /// </param>
    /// <param name="logger">logger</param>
    public CommandsHFM30(ParametersComunicationProtocolBase parametersComunicationProtocol,
                            CommunicationTypeEnum communicationType,
                            ILogger? logger = null) : base(parametersComunicationProtocol, communicationType, logger)
    {
    }
  }
}
