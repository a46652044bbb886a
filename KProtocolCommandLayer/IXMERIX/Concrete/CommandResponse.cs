using KProtocolCommandLayer.IXMERIX.Concrete.IxmerixStandard;
using Microsoft.Extensions.Logging;

namespace KProtocolCommandLayer.IXMERIX.Concrete
{
  /// <summary>
  /// Represents a wrapper around the response from a command execution.
  /// Encapsulates the response object and additional metadata such as success status and error message.
  /// </summary>
  public class CommandResponse
  {
    /// <summary>
    /// Indicates whether the command execution was successful.
    /// </summary>
    /// <value>
    /// <c>true</c> if the command was successful; otherwise, <c>false</c>.
    /// </value>
    public bool IsOK { get; private set; }

    /// <summary>
    /// Gets the response object returned by the device.
    /// </summary>
    public ResponseBase? Response { get; private set; }

    /// <summary>
    /// Gets the error or status message associated with the command execution.
    /// </summary>
    public string Message { get; private set; } = string.Empty;

    /// <summary>
    /// Initializes a new instance of the <see cref="CommandResponse"/> class.
    /// Wraps a given <paramref name="responseBase"/> object into a standardized response.
    /// </summary>
    /// <param name="logger">logger</param>
    /// <param name="responseBase">
    /// The response object received from the device communication.
    /// If <c>null</c>, an empty response will be created.
    /// </param>
    /// <param name="message">The error of the command execution, empty when it was successful.</param>
    public CommandResponse(ResponseBase? responseBase, ILogger? logger = null, string message = "")
    {
      // Success depends on the message alone. A reply stream with a non-empty message is still a
      // failure, and an empty stream with no message counts as success.
      IsOK = message == string.Empty;
      Message = message;
      // A null response is swapped for an empty ResponseBase with device ID 1, so Response is
      // never null after construction.
      if (null != responseBase)
        Response = responseBase;
      else
        Response = new ResponseBase(1, Array.Empty<byte>(), logger);
    }

  }
}
