/*
 * Holds a UID both as text and as bytes, both starting empty.
 */
using System.Collections.Generic;

namespace KProtocolCommandLayer.IXMERIX.Concrete
{
  public class GetIDDataResult
  {

    public string UID { get; set; } = string.Empty;

    public List<byte> UIDbyte { get; set; } = new List<byte>();
  }
}
