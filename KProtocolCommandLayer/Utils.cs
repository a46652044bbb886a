using System.Linq;

namespace KProtocolCommandLayer
{
  /// <summary>
  /// ASCII non-printable characters are used for communication control.
  /// </summary>
  public enum ASCII_NON_PRINTABLE_E
  {
    NUL = 0x00, // NUL = NULL or ^@   /* NULL */
    SOH = 0x01, // SOH = Start of Heading or ^A
    STX = 0x02, // STX = Start of Text or ^B
    ETX = 0x03, // ETX = End of Text or ^C
    EOT = 0x04, // EOT = End of Transmission or ^D
    ENQ = 0x05, // ENQ = Enquiry or ^E
    ACK = 0x06, // ACK = Acknowledgment or ^F
    BEL = 0x07, // BEL = Bell or ^G
    BS = 0x08, // BS = Backspace or ^H
    TAB = 0x09, // TAB = Horizontal Tabulation or Tab or ^I
    LF = 0x0A, // LF = Line feed or ^J
    VT = 0x0B, // VT = Vertical Tabulation or ^K
    FF = 0x0C, // FF = Form Feed or ^L
    CR = 0x0D, // CR = Carriage Return or ^M
    SO = 0x0E, // SO = Shift Out or ^N
    SI = 0x0F, // SI = Shift In or ^O
    DLE = 0x10, // DLE = Data Link Escape or ^P
    DC1 = 0x11, // DC1 = Device Control 1 or ^Q
    DC2 = 0x12, // DC2 = Device Control 2 or ^R
    DC3 = 0x13, // DC3 = Device Control 3 or ^S
    DC4 = 0x14, // DC4 = Device Control 4 or ^T
    NAK = 0x15, // NAK = Negative Acknowledgment or ^U
    SYN = 0x16, // SYN = Synchronous Idle or ^V
    ETB = 0x17, // ETB = End of Transmission Block or ^W
    CAN = 0x18, // CAN = Cancel or ^X
    EM = 0x19, // EM = End of Medium or ^Y
    SUB = 0x1A, // SUB = Substitute or ^Z
    ESC = 0x1B, // ESC = Escape or ^[
    FS = 0x1C, // FS = File Separator or ^\
    GS = 0x1D, // GS = Group Separator or ^]
    RS = 0x1E, // RS = Record Separator or ^^
    US = 0x1F,// US = Unit Separator or ^_
  };

  public enum ProtocolErrorEnum
  {
    None = 0,
    Bcc,
    Lenght,
    Unknown,
  }

  public static class Utils
  {
    /// <summary>
    /// XOR of the first nLen bytes. nLen 0 gives 0, and nLen beyond the buffer length throws.
    /// Example: 0x02 ^ 0x41 = 0x43.
    /// </summary>
    public static byte ChecksumXOR(byte[] vBuffer, int nLen)
    {
      byte data = 0;
      int i = 0;

      for (i = 0; i < nLen; i++)
        data ^= vBuffer[i];
      return data;
    }

    public static byte ChecksumTelletia(byte[] vBuffer, int nLen)
    {
      byte data;
      data = ChecksumXOR(vBuffer, nLen);
      // A result equal to SOH or CR is bumped by one, so the checksum byte never reads as either.
      // 0x0D becomes 0x0E and 0x01 becomes 0x02.
      if (data == (byte)ASCII_NON_PRINTABLE_E.SOH || data == (byte)ASCII_NON_PRINTABLE_E.CR)
        ++data;
      return data;
    }

    /// <summary>
    /// Maps '0'-'9', 'A'-'F' and 'a'-'f' to 0-15. Any other byte also returns 0, which cannot be
    /// told apart from '0'.
    /// </summary>
    public static byte AsciiToLowByte(byte value)
    {
      int result = value;

      if (result >= 48 && result <= 57)
        return (byte)(result - 48);
      else if (result >= 65 && result <= 70)
        return (byte)(result - 65 + 10); // Hexap Ascii Upper
      else if (result >= 97 && result <= 102) // Hexap Ascii Lower
        return (byte)(result - 97 + 10);
      return 0;
    }

    public static byte SetHEX_MSB_LSB(byte vMSB, byte vLSB)
    {
      // Both arguments are expected as nibbles 0-15. Larger values overlap or are cut off by the
      // byte cast. Example: (0x0A, 0x03) gives 0xA3.
      return (byte)(((vMSB & 0xFF) << 4) | (vLSB & 0xFF));
    }

    /// <summary>
    /// Meant for 0-15 and produces uppercase digits. Inputs above 15 run past 'F', so 16 gives 'G'.
    /// </summary>
    public static byte LowByteToAscii(byte value)
    {
      int result = value;

      if (result < 10)
      {
        result += 48;
        return (byte)result;
      }

      result = (result - 10) + 65;
      return (byte)result;
    }

    public static byte GetLSB(byte value)
    {
      value &= 0xf;
      return value;
    }

    public static byte GetMSB(byte value)
    {
      return (byte)((value & 0xf0) >> 4);
    }
    public static bool IsHex(string text)
    {
      // An empty string passes, since All is true for no characters. The same holds for IsDec.
      return text.All(c => "0123456789abcdefABCDEF".Contains(c));
    }
    public static bool IsDec(string text)
    {
      return text.All(c => "0123456789".Contains(c));
    }
    public static bool IsHours(string text)
    {
      // int.TryParse allows surrounding whitespace and a leading sign, so " +7" and "-0" are
      // accepted. IsMinutes behaves the same way.
      return int.TryParse(text, out int result) && result >= 0 && result <= 23;
    }
    public static bool IsMinutes(string text)
    {
      return int.TryParse(text, out int result) && result >= 0 && result <= 59;
    }
  }
}
