using VeldeVex.Abstract;
using static VeldeVex.Settings;
using Microsoft.Extensions.Logging;

namespace KProtocolCommandLayer.IXMERIX.Abstract
{
  public abstract class AbstractCommandCreator : IDisposable
  {
    /// <summary>
    /// Null when no logger was passed. Derived classes log only through ?., so logging is optional
    /// everywhere.
    /// </summary>
    protected ILogger? KLogger { get; private set; }

    protected AbstractCommandCreator(ILogger? logger = null)
    {
      KLogger = logger;
    }
    /// <summary>
    /// Disposes any resources owned by the derived class.
    /// </summary>
    public abstract void Dispose();

    /// <summary>
    /// Abstract factory method to create a command protocol handler for a specific device type.
    /// </summary>
    /// <returns>
    /// A <see cref="CommandsDeviceBase"/> object that handles commands for a specific device type.
    /// </returns>

    public abstract CommandsDeviceBase ProtocolFactoryMethod();
  }
}
