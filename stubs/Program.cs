// Reader stand-in: a plain stand-in for the RFID reader, which is a device and is not rebuilt.
// It opens the serial port path it is given (one end of a socat pty pair, or of a com0com pair on Windows)
// and answers the reader's protocol (README.md, "The reader's serial protocol") from its own state: an identification, 255 registers
// starting at ConfigurationParameter.DefaultValues(), the transponders in its field and the firmware it received.
// Usage: ReaderStandIn PORT [TYPE:SNR:BLOCKS:BLOCKSIZE ...]   e.g. ReaderStandIn /tmp/y 4:E004010811FBB670:28:4
using System.IO.Ports;
using KIxmerixBusinessCommunicationLayer.Infrastructrure;

const string Identification = "0812162029RFM32";
const string AnyTrasponder = "0000000000000000";

byte[] registers = ConfigurationParameter.DefaultValues();
List<Transponder> field = args.Skip(1).Select(Transponder.Parse).ToList();
List<byte[]> firmware = new List<byte[]>();
int firmwareBlocks = 0;

using SerialPort port = new SerialPort(args[0]) { NewLine = "\r\n" };
port.Open();
Console.WriteLine($"Reader stand-in on {args[0]} with {field.Count} transponders");

while (true)
{
    string line = port.ReadLine();
    int stx = line.IndexOf('\u0002');
    if (stx < 0)
        continue;
    string command = line.Substring(stx + 1);
    IEnumerable<string> answers;
    try
    {
        answers = Answer(command);
    }
    catch (Exception ex) when (ex is FormatException or ArgumentException or IndexOutOfRangeException)
    {
        answers = ["E02"];
    }
    foreach (string answer in answers)
        port.Write("\u0002" + answer + "\r\n");
}

IEnumerable<string> Answer(string command)
{
    switch (command[0])
    {
        case 'V':
            return [Identification];
        case '+':
            return [field.Count > 0 ? field[0].Telegram : "Q1"];
        case '-':
            return ["Q0"];
        case 'I':
            return field.Count > 0 ? field.Select(t => t.Telegram).Append("Q0") : ["Q1"];
        case 'G':
            return ["G" + Convert.ToHexString(registers, Hex(command, 3), Hex(command, 1))];
        case 'W' when command[1] == '@':
            Transponder? written = Find(command);
            if (written is null)
                return ["Q1"];
            byte[] bytes = Convert.FromHexString(command.Substring(24));
            if (bytes.Length != written.BlockSize)
                return ["E02"];
            bytes.CopyTo(written.Memory, int.Parse(command.Substring(21, 3)) * written.BlockSize);
            return ["Q4"];
        case 'W':
            byte[] values = Convert.FromHexString(command.Substring(5));
            if (values.Length != Hex(command, 1))
                return ["E02"];
            values.CopyTo(registers, Hex(command, 3));
            return ["Q0"];
        case 'B':
            Transponder? read = Find(command);
            return [read is null ? "Q1" : "B" + read.BlockSize.ToString("D2") + Convert.ToHexString(read.Memory)];
        case 'U':
            firmwareBlocks = Convert.ToInt32(command.Substring(1, 4), 16);
            firmware.Clear();
            return ["Q0"];
        case 'F':
            firmware.Add(Convert.FromHexString(command.Substring(5)));
            return [Convert.ToInt32(command.Substring(1, 4), 16) == firmwareBlocks - 1 ? "Q2" : "Q0"];
        default:
            return ["E01"];
    }
}

// Two hex digits of the command at index
static int Hex(string command, int index) => Convert.ToInt32(command.Substring(index, 2), 16);

// The transponder that '@TTTSNR' names in a B@ or W@ command
Transponder? Find(string command)
{
    int type = int.Parse(command.Substring(2, 3));
    string snr = command.Substring(5, 16);
    return field.FirstOrDefault(t => t.Type == type && (snr == AnyTrasponder || snr == t.Snr));
}

// A transponder in the field: its type, SNR and memory of blocks, zeroed at start
record Transponder(int Type, string Snr, int BlockSize, byte[] Memory)
{
    public string Telegram => "0@" + Type.ToString("D3") + Snr;

    public static Transponder Parse(string text)
    {
        string[] parts = text.Split(':');
        int blockSize = int.Parse(parts[3]);
        return new Transponder(int.Parse(parts[0]), parts[1], blockSize, new byte[int.Parse(parts[2]) * blockSize]);
    }
}
