/*
 * Declares an empty class with no state and a parameterless constructor.
 */
namespace KProtocolCommandLayer.IXMERIX.Concrete
{
  public class CommandResponseProtocol
  {
    public CommandResponseProtocol()
    {

    }
  }
}
