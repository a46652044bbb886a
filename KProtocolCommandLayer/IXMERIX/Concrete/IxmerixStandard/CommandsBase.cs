using VeldeVex.Abstract;
using static VeldeVex.Settings;
using KProtocolCommandLayer.IXMERIX.Abstract;
using KProtocolCommandLayer.IXMERIX.Concrete.HFCUBIC;
using Microsoft.Extensions.Logging;
using System.Text;

namespace KProtocolCommandLayer.IXMERIX.Concrete.IxmerixStandard
{
  /// <summary>
  /// Base class for managing and sending device protocol commands in the IXMERIX ecosystem.
  /// This class encapsulates command building and dispatching logic for serial, Ethernet, and USB communications.
  /// </summary>

  public class CommandsBase : CommandsDeviceBase
  {
    private readonly ParametersComunicationProtocolBase _protocol;
    public CommandsBase(ParametersComunicationProtocolBase parametersComunicationProtocol,
                        CommunicationTypeEnum communicationType,
                        ILogger? logger = null) : base(parametersComunicationProtocol, communicationType, logger)
    {
      _protocol = parametersComunicationProtocol;
    }
    /// <summary>
    /// Builds the command payload by constructing the command stream with the appropriate framing (STX, CR, LF)
    /// around the provided payload, then sends the command synchronously and returns the response.
    /// </summary>
    /// <param name="payload">The command request.</param>
    /// <param name="wait">Optional waiting time in milliseconds (default: 250ms).</param>
    /// <param name="await">
    /// If <c>true</c>, waits for a response after sending the command.
    /// </param>
    /// <returns>
    /// A <see cref="CommandResponse"/> object containing the result of the command execution.
    /// </returns>
    public override CommandResponse Send(string payload, int wait = 250, bool await = false)
    {
      List<byte> lBuffer = new List<byte>();
      lBuffer.Clear();
      try
      {
        // Frame layout is STX, payload, CR, LF. For example, "V" goes out as 02 56 0D 0A.
        lBuffer.Add((byte)ASCII_NON_PRINTABLE_E.STX);
        // Encoding.ASCII replaces non-ASCII characters with '?', so such payloads are sent altered
        // rather than rejected. A null payload throws, and the exception is rethrown to the
        // caller.
        lBuffer.AddRange(Encoding.ASCII.GetBytes(payload));
        lBuffer.Add((byte)ASCII_NON_PRINTABLE_E.CR);
        lBuffer.Add((byte)ASCII_NON_PRINTABLE_E.LF);
      }
      catch
      {
        throw;
      }
      // The base BuildCommand always returns an object, so the null-forgiving operator holds
      // unless an override returns null.
      return BuildCommand(lBuffer.ToArray(), wait, await)!;
    }
  }
}
