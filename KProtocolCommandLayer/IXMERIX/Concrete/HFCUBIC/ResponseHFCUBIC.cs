using KProtocolCommandLayer.IXMERIX.Concrete.IxmerixStandard;
using Microsoft.Extensions.Logging;

namespace KProtocolCommandLayer.IXMERIX.Concrete.HFCUBIC
{
  /// <summary>
  /// Represents the response received from a high-frequency device, inheriting from <see cref="ResponseBase"/>.
  /// This class encapsulates the device identifier and raw response data stream.
  /// </summary>
  public class ResponseHFCUBIC : ResponseBase
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ResponseHFCUBIC"/> class.
    /// Stores the response stream into the byte buffer.
    /// </summary>
    /// <param name="deviceIDNumber">
    /// The identifier number of the sensor that sent the response.
    /// </param>
    /// <param name="responseStream">
    /// The raw response bytes received from the sensor.
    /// </param>
    /// <param name="logger">logger</param>
    public ResponseHFCUBIC(byte deviceIDNumber, byte[] responseStream, ILogger? logger = null) : base(deviceIDNumber, responseStream, logger)
    {
    }
  }
}
