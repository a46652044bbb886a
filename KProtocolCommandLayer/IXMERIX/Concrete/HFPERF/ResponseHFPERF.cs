using KProtocolCommandLayer.IXMERIX.Concrete.IxmerixStandard;
using Microsoft.Extensions.Logging;

namespace KProtocolCommandLayer.IXMERIX.Concrete.HFPERF
{
  /// <summary>
  /// Represents a high-frequency PERF sensor response encapsulation.
  /// </summary>
  public class ResponseHFPERF : ResponseBase
  {

    /// <summary>
    /// Initializes a new instance of the <see cref="ResponseHFPERF"/> class.
    /// Stores the response stream into the byte buffer.
    /// </summary>
    /// <param name="deviceIDNumber">The identifier number of the sensor that sent the response.</param>
    /// <param name="responseStream">The raw response bytes received from the device.</param>
    /// <param name="logger">logger</param>
    public ResponseHFPERF(byte deviceIDNumber, byte[] responseStream, ILogger? logger = null) : base(deviceIDNumber, responseStream, logger)
    {
    }
  }
}
