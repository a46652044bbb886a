using System.Reflection;
using Microsoft.Extensions.Logging;

namespace KProtocolCommandLayer.IXMERIX.Concrete.IxmerixStandard
{
  /// <summary>
  /// Base class for processing responses from the sensor.
  /// Encapsulates the response buffer and provides methods to convert it to byte or string formats safely.
  /// </summary>
  public class ResponseBase
  {
    #region Variables
    protected ILogger? KLogger { get; private set; }
    private List<byte> ResponseBuffer { get; set; } = new List<byte>();
    /// <summary>
    /// Gets or sets the device ID number.
    /// </summary>
    public byte DeviceIDNumber { get; set; } = 1;
    public string Message { get; private set; } = string.Empty;
    #endregion

    #region Constructor
    public ResponseBase(byte deviceIDNumber, byte[] responseStream, ILogger? logger = null)
    {
      KLogger = logger;
      DeviceIDNumber = deviceIDNumber;
      ResponseBuffer.Clear();
      // A null or empty stream leaves the buffer empty; GetStringBuffer then returns an empty
      // string.
      if (null != responseStream && responseStream.Length > 0)
        ResponseBuffer.AddRange(responseStream);

    }
    #endregion

    #region Methods
    /// <summary>
    /// Gets the response buffer as a byte array.
    /// return The full response buffer.
    /// </summary>
    public byte[] GetByteBuffer()
    {
      // Returns a new array, so changes by callers never reach the stored buffer.
      return ResponseBuffer.ToArray();
    }

    /// <summary>
    /// Retrieves the payload from the response buffer as a string, excluding the first byte and the last two bytes.
    /// </summary>
    /// <returns>
    /// A string decoded from the middle portion of the response buffer.
    /// </returns>
    public string GetStringBuffer()
    {
      /* Stringbuffer [02]xxx...[0D][0A] */
      string strBuffer = string.Empty;
      // Reset on every call, so Message reflects only the latest decode attempt.
      Message = string.Empty;
      try
      {
        // Needs at least four bytes: a lead byte, one payload byte and the two-byte trailer.
        // Example: 6 bytes decode 3 characters starting at index 1.
        if (ResponseBuffer.Count > 3)
          strBuffer = System.Text.Encoding.ASCII.GetString(ResponseBuffer.ToArray(), 1, ResponseBuffer.Count - 3);
      }
      catch (Exception ex)
      {
        Message = "Invalid data format";
        KLogger?.LogWarning(ex, "{MethodName}: {InfoString} [{byteArray}]",
                              nameof(ResponseBase) + "." + MethodBase.GetCurrentMethod()?.Name, Message,
                              BitConverter.ToString(ResponseBuffer.ToArray()));
      }
      return strBuffer;
    }
    #endregion
  }
}
