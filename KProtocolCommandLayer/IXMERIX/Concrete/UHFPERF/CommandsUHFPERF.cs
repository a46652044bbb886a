using VeldeVex.Abstract;
using static VeldeVex.Settings;
using KProtocolCommandLayer.IXMERIX.Concrete.IxmerixStandard;
using Microsoft.Extensions.Logging;

namespace KProtocolCommandLayer.IXMERIX.Concrete.UHFPERF
{
  /// <summary>
  /// Represents the commands interface for communicating with a UHF-PERF
  /// device.
  /// Extends the generic command base.
  /// </summary>
  public class CommandsUHFPERF : CommandsBase
  {

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandsUHFPERF"/> class.
    /// Calls the base initializer.
    /// </summary>
    /// <param name="parametersComunicationProtocol">
    /// Communication parameters that define a UHF-PERF device and protocol.
    /// </param>
    /// <param name="communicationType">
    /// Enum value indicating the transport type used for communication.
    /// </param>
    /// <param name="logger">logger</param>
    public CommandsUHFPERF(ParametersComunicationProtocolBase parametersComunicationProtocol,
                            CommunicationTypeEnum communicationType,
                            ILogger? logger = null) : base(parametersComunicationProtocol, communicationType, logger)
    {
    }
  }
}
