using VeldeVex.Abstract;
using VeldeVex.Concrete;
using static VeldeVex.Settings;
using KProtocolCommandLayer.IXMERIX.Concrete;
using KProtocolCommandLayer.IXMERIX.Concrete.HFCUBIC;
using KProtocolCommandLayer.IXMERIX.Concrete.IxmerixStandard;
using Microsoft.Extensions.Logging;
using System.Reflection;

namespace KProtocolCommandLayer.IXMERIX.Abstract
{
  /// <summary>
  /// Abstract base class for executing command protocols on sensors.
  /// Handles sending commands via communication protocols.
  /// </summary>
  public abstract class CommandsDeviceBase : IDisposable
  {
    protected ILogger? KLogger { get; private set; }
    private ParametersComunicationProtocolBase _parametersComunicationProtocol;
    private CommunicationTypeEnum _communicationType;
    /// <summary>
    /// Created on the first send and reused for every later command of this instance. Dispose
    /// releases it only if a command was ever sent.
    /// </summary>
    private IProtocol? _protocol = null;

    public CommandsDeviceBase(ParametersComunicationProtocolBase parametersComunicationProtocol,
                              CommunicationTypeEnum communicationType,
                              ILogger? logger = null)
    {
      KLogger = logger;
      _parametersComunicationProtocol = parametersComunicationProtocol;
      _communicationType = communicationType;
    }

    /// <summary>
    /// Failures inside the try do not propagate. The exception text becomes the error message and
    /// the reply is an empty stream, so callers must check IsOK rather than catch.
    /// </summary>
    private CommandResponse? SendCommand(byte[] commandStream, int wait = 250, bool await = false)
    {
      byte[] resultStream = new byte[] { };
      string sErrorMsg = string.Empty;
      try
      {
        // Only instance the communication when this class is used.
        _protocol ??= new ConcreteConnectionProtocolCreator(_communicationType, _parametersComunicationProtocol).ProtocolFactoryMethod();

        // A missing protocol and an empty reply both end as a zero-length stream.
        if ((resultStream = _protocol?.Send(commandStream, sleep: wait, await: await) ?? new byte[] { } ).Length == 0)
        {
          resultStream = new byte[] { };
        }
      }
      catch (Exception ex)
      {
        // This text reaches CommandResponse, where any non-empty message marks the command as
        // failed.
        sErrorMsg = ex.Message;
        KLogger?.LogError("{className}.{methodName}[{msg}]", MethodBase.GetCurrentMethod()?.ReflectedType?.Name,
                    MethodBase.GetCurrentMethod()?.Name, sErrorMsg);
      }
      return SetDeviceClass(resultStream, sErrorMsg);
    }
    private CommandResponse? SetDeviceClass(byte[] responseStream, string errorMessage)
    {
      // The standard response is always built first and replaced only for HFCUBIC. The choice
      // reads DeviceType from the parameters at send time, not from the command class.
      CommandResponse response = new CommandResponse(new ResponseBase(_parametersComunicationProtocol.DeviceIDNumber, responseStream, KLogger), KLogger, errorMessage);
      if (_parametersComunicationProtocol.DeviceType == DeviceTypeEnum.HFCUBIC)
      {
        response = new CommandResponse(new ResponseHFCUBIC(_parametersComunicationProtocol.DeviceIDNumber, responseStream, KLogger), KLogger, errorMessage);
        KLogger?.LogTrace("{className}.{methodName}[{msg}]", MethodBase.GetCurrentMethod()?.ReflectedType?.Name,
                    MethodBase.GetCurrentMethod()?.Name, "Create CommandResponse with ResponseHFCUBIC");
      }
      return response;
    }

    public void Dispose()
    {
      _protocol?.Dispose();
    }

    /// <summary>
    /// Builds a command stream for communicating with a specific device instance.
    /// The method is virtual, allowing derived classes to modify or extend the command-building behavior if needed.
    /// </summary>
    /// <param name="commandStream">
    /// The byte array representing the command to be sent.
    /// </param>
    /// <param name="wait">
    /// The optional waiting time in milliseconds (default is 250ms).
    /// </param>
    /// <param name="await">
    /// A boolean indicating whether to wait for the command response before proceeding.
    /// </param>
    /// <returns>
    /// A <see cref="CommandResponse"/> object containing the result of the command execution.
    /// </returns>
    public virtual CommandResponse? BuildCommand(byte[] commandStream, int wait = 250, bool await = false)
    {
      // Every Send in this hierarchy ends here, so overriding this method changes how all framed
      // commands are dispatched.
      return SendCommand(commandStream, wait: wait, await: await);
    }

    /// <summary>
    /// Abstract method to send a command with a specific payload to a device instance.
    /// Derived classes must implement this method to define how the command is constructed and sent.
    /// </summary>
    /// <param name="payload">
    /// The string representing the command payload to be sent to the device.
    /// </param>
    /// <param name="wait">
    /// The optional waiting time in milliseconds (default is 250ms).
    /// </param>
    /// <param name="await">
    /// A boolean indicating whether to wait for the command response before proceeding.
    /// </param>
    /// <returns>
    /// A <see cref="CommandResponse"/> object containing the result of the command execution.
    /// </returns>
    public abstract CommandResponse Send(string payload, int wait = 250, bool await = false);
  }
}
