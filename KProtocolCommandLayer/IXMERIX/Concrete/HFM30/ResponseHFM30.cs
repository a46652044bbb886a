using KProtocolCommandLayer.IXMERIX.Concrete.IxmerixStandard;
using Microsoft.Extensions.Logging;

namespace KProtocolCommandLayer.IXMERIX.Concrete.HFM30
{
  /// <summary>
  /// Represents a high-frequency HF-M30 sensor response encapsulation.
  /// </summary>
  public class ResponseHFM30 : ResponseBase
  {

    /// <summary>
    /// Initializes a new instance of the <see cref="ResponseHFM30"/> class.
    /// Stores the response stream into the byte buffer.
    /// </summary>
    /// <param name="deviceIDNumber">The identifier number of the sensor that sent the response.</param>
    /// <param name="responseStream">The raw response bytes received from the device.</param>
    /// <param name="logger">logger</param>
    public ResponseHFM30(byte deviceIDNumber, byte[] responseStream, ILogger? logger = null) : base(deviceIDNumber, responseStream, logger)
    {
    }
  }
}
