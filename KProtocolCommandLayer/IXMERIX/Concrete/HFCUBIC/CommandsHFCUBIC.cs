using VeldeVex.Abstract;
using static VeldeVex.Settings;
using KProtocolCommandLayer.IXMERIX.Concrete.IxmerixStandard;
using Microsoft.Extensions.Logging;

namespace KProtocolCommandLayer.IXMERIX.Concrete.HFCUBIC
{
  /// <summary>
  /// Represents the commands interface for communicating with a CUBIC
  /// device.
  /// Extends the generic command base.
  /// </summary>
  public class CommandsHFCUBIC : CommandsBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CommandsHFCUBIC"/> class.
    /// Calls the base initializer.
    /// </summary>
    /// <param name="parametersComunicationProtocol">
    /// Communication parameters that define a Cubic device and protocol.
    /// </param>
    /// <param name="communicationType">
    /// Enum value indicating the transport type used for communication.
    /// </param>
    /// <param name="logger">logger</param>
    public CommandsHFCUBIC(ParametersComunicationProtocolBase parametersComunicationProtocol,
                            CommunicationTypeEnum communicationType,
                            ILogger? logger = null) : base(parametersComunicationProtocol, communicationType, logger)
    {
    }
  }
}
