using KProtocolCommandLayer.IXMERIX.Concrete.IxmerixStandard;
using Microsoft.Extensions.Logging;

namespace KProtocolCommandLayer.IXMERIX.Concrete.UHFPERF
{
  /// <summary>
  /// Represents an ultra-high-frequency PERF sensor response encapsulation.
  /// </summary>
  public class ResponseUHFPERF : ResponseBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ResponseUHFPERF"/> class.
    /// Stores the response stream into the byte buffer.
    /// </summary>
    /// <param name="deviceIDNumber">The identifier number of the sensor that sent the response.</param>
    /// <param name="responseStream">
    /// The raw response bytes received from the device.
    /// </param>
    /// <param name="logger">logger</param>
    public ResponseUHFPERF(byte deviceIDNumber, byte[] responseStream, ILogger? logger = null) : base(deviceIDNumber, responseStream, logger)
    {
    }
  }
}
