using VeldeVex.Abstract;
using static VeldeVex.Settings;
using KProtocolCommandLayer.IXMERIX.Concrete.IxmerixStandard;
using Microsoft.Extensions.Logging;

namespace KProtocolCommandLayer.IXMERIX.Concrete.HFPERF
{
  /// <summary>
  /// Represents the commands interface for communicating with a HF-PERF
  /// device.
  /// Extends the generic command base.
  /// </summary>
  public class CommandsHFPERF : CommandsBase
  {

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandsHFPERF"/> class.
    /// Calls the base initializer.
    /// </summary>
    /// <param name="parametersComunicationProtocol">
    /// Communication parameters that define a HF-PERF device and protocol.
    /// </param>
    /// <param name="communicationType">
    /// Enum value indicating the transport type used for communication.
    /// </param>
    /// <param name="logger">logger</param>
    public CommandsHFPERF(ParametersComunicationProtocolBase parametersComunicationProtocol,
                            CommunicationTypeEnum communicationType,
                            ILogger? logger = null) : base(parametersComunicationProtocol, communicationType, logger)
    {
    }
  }
}
