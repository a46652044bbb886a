using VeldeVex.Concrete.Serial;
using VeldeVex.Concrete.Serial.COMNet;
using KIxmerixBusinessCommunicationLayer.Abstract;
using KIxmerixBusinessCommunicationLayer.Infrastructrure;
using KProtocolCommandLayer.IXMERIX.Abstract;
using KProtocolCommandLayer.IXMERIX.Concrete;
using KProtocolCommandLayer.IXMERIX.Concrete.IxmerixStandard;
using Newtonsoft.Json;
using System.Collections.Concurrent;
using static VeldeVex.Settings;

namespace KIxmerixBusinessCommunicationLayer.Concrete
{
    /// <summary>
    /// Real class to manage the reader: sends its commands on the serial line and turns its answers into events
    /// </summary>
    public class BusinessLayer : IBusiness
    {
        public event MessageSendedEventHandler? MessageSended;
        public event MessageReceivedEventHandler? MessageReceived;
        public event ConfigurationReceivedEventHandler? ConfigurationReceived;
        public event InventoryReceivedEventHandler? InventoryReceived;
        public event ReadTrasponderReceivedEventHandler? ReadTrasponderReceived;
        public event WriteBlockReceivedEventHandler? WriteBlockReceived;
        public event BlockFirmwareUpdateReceivedEventHandler? BlockFirmwareUpdateReceived;
        public event ErrorReceivedEventHandler? ErrorReceived;

        /// <summary>
        /// SNR that means any trasponder in the field
        /// </summary>
        private const string AnyTrasponder = "0000000000000000";

        /// <summary>
        /// Bytes of a firmware block
        /// </summary>
        private const int FirmwareBlockSize = 64;

        private string _portName;
        private ParametersSerialConnection _comParameters;
        private CommandsDeviceBase? _commands;
        /// <summary>
        /// The serial receive handler adds to this queue, and Request and Answer take from it.
        /// Taking with a timeout is how a command waits for its answer.
        /// </summary>
        private readonly BlockingCollection<COMReceiveMessageHandlerArgs> _answers = new BlockingCollection<COMReceiveMessageHandlerArgs>();

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="portName">Port name</param>
        /// <param name="comParameters">Serial port parameters</param>
        public BusinessLayer(string portName, ParametersSerialConnection comParameters)
        {
            _portName = portName;
            _comParameters = comParameters;
        }

        /// <summary>
        /// Send 'V' and put the identification on MessageReceived
        /// </summary>
        public void CheckConnectionCommand()
        {
            WriteCommand("V");
        }

        /// <summary>
        /// Send 'V' and put the identification on MessageReceived
        /// </summary>
        public void ReadSerialNumber()
        {
            // Sends the same 'V' as CheckConnectionCommand, so both put the same identification on
            // MessageReceived.
            WriteCommand("V");
        }

        /// <summary>
        /// Send '+' and put the answer on MessageReceived
        /// </summary>
        public void TriggerON()
        {
            WriteCommand("+");
        }

        /// <summary>
        /// Send '-' and put the answer on MessageReceived
        /// </summary>
        public void TriggerOFF()
        {
            WriteCommand("-");
        }

        /// <summary>
        /// Send 'GFF00' and put the registers read on ConfigurationReceived
        /// </summary>
        public void ReadConfig()
        {
            string? answer = Request("GFF00");
            // Only a 'G' answer is configuration. After the 'G' the body must be hex of even
            // length, or FromHexString throws out of ReadConfig.
            if (answer is not null && answer.StartsWith('G'))
            {
                ConfigurationParameter parameter = new ConfigurationParameter(Convert.FromHexString(answer.Substring(1)));
                ConfigurationReceived?.Invoke(this, Args(JsonConvert.SerializeObject(parameter)));
            }
        }

        /// <summary>
        /// Send 'B@' with trasponder type and SNR and return the blocks read, numbered from 0
        /// </summary>
        /// <param name="trasponderType">Trasponder type</param>
        /// <param name="snr">Trasponder SNR, any trasponder when null</param>
        /// <returns>The blocks list, empty when no trasponder answered</returns>
        public List<Block> ReadBlocks(TrasponderTypeEnum trasponderType, string? snr = null)
        {
            string? answer = Request("B@" + Trasponder(trasponderType, snr));
            if (answer is null || !answer.StartsWith('B'))
            {
                return new List<Block>();
            }

            // The answer is 'B', then the block size as two decimal digits, then the hex bytes.
            // For "B04" with 16 hex digits, 8 bytes split by 4 give blocks 0 and 1. A size of 00
            // makes Chunk throw, and a last block may be shorter than the size.
            int blockSize = int.Parse(answer.Substring(1, 2));
            // Block numbers come from position in the answer, starting at 0, and not from the
            // reader.
            return Convert.FromHexString(answer.Substring(3)).Chunk(blockSize)
                .Select((bytes, number) => new Block { Number = number, Bytes = bytes }).ToList();
        }

        /// <summary>
        /// Send 'WFF00' with all the registers when the configuration is correct, else put its error on ErrorReceived
        /// </summary>
        /// <param name="parameters">Parameters</param>
        public void WriteConfig(ConfigurationParameter parameters)
        {
            string message = parameters.CorrectlyConfigured();
            // CorrectlyConfigured gives an empty string when every register is in range, otherwise
            // the message that goes on ErrorReceived. Nothing is sent in that case.
            if (message != string.Empty)
            {
                ErrorReceived?.Invoke(this, Args(message));
                return;
            }

            // The answer to the write goes on MessageReceived through WriteCommand.
            WriteCommand("WFF00" + Convert.ToHexString(parameters.GetRegistersDevice()));
        }

        /// <summary>
        /// Send 'I' and put each trasponder in the field on InventoryReceived
        /// </summary>
        public void ReadInventory()
        {
            string? answer = Request("I");
            // The reader sends one answer per trasponder, then Q0 or Q1 to end the list. A timeout
            // or an error answer gives null and also ends it.
            while (answer is not null && answer != "Q0" && answer != "Q1")
            {
                // Character 0 is the flag and character 1 is skipped. Characters 2 to 4 are the
                // type in decimal, and the rest is the SNR. For example "1x005ABCD" gives flag
                // true, type 5 and SNR "ABCD". Answers shorter than 5 characters make Substring
                // throw.
                InventoryParameter inventory = new InventoryParameter
                {
                    TelegramFlag = answer[0] == '1',
                    TrasponderType = (TrasponderTypeEnum)int.Parse(answer.Substring(2, 3)),
                    SNR = answer.Substring(5)
                };
                InventoryReceived?.Invoke(this, Args(JsonConvert.SerializeObject(inventory)));
                answer = Answer();
            }
        }

        /// <summary>
        /// Send 'U' with the number of blocks, then each 64 bytes block with 'F', and put each block acknowledged on BlockFirmwareUpdateReceived
        /// </summary>
        /// <param name="firmware">Firmware bytes</param>
        /// <returns>The number of blocks</returns>
        public int UpdateFirmware(byte[] firmware)
        {
            // Blocks are 64 bytes, and the last one may be shorter. For 130 bytes that is 64, 64
            // and 2, so "U0003" is sent. Empty firmware sends "U0000" and returns 0.
            byte[][] blocks = firmware.Chunk(FirmwareBlockSize).ToArray();
            string? answer = Request("U" + blocks.Length.ToString("X4"));
            // The loop stops at the first missing answer, and the remaining blocks are not sent.
            for (int i = 0; i < blocks.Length && answer is not null; i++)
            {
                // The block index goes out as four hex digits from 0, for example block 10 as
                // "F000A".
                answer = Request("F" + i.ToString("X4") + Convert.ToHexString(blocks[i]));
                if (answer is not null)
                {
                    // The event carries the count of blocks acknowledged so far, starting at 1.
                    BlockFirmwareUpdateReceived?.Invoke(this, Args((i + 1).ToString()));
                }
            }

            // This is the last answer received: the last block's, or the 'U' answer when there are
            // no blocks.
            if (answer is not null)
            {
                MessageReceived?.Invoke(this, Args(answer));
            }
            // The block count comes back even when the update stopped early.
            return blocks.Length;
        }

        /// <summary>
        /// Send the command as it is and put the answer on MessageReceived
        /// </summary>
        /// <param name="command">Command</param>
        public void WriteCommand(string command)
        {
            string? answer = Request(command);
            if (answer is not null)
            {
                MessageReceived?.Invoke(this, Args(answer));
            }
        }

        /// <summary>
        /// Send 'W@' with trasponder type, SNR, block number and bytes for each block and put each answer on WriteBlockReceived
        /// </summary>
        /// <param name="blocks">List of blocks</param>
        /// <param name="trasponderType">Trasponder type</param>
        /// <param name="snr">Trasponder SNR, any trasponder when null</param>
        public void WriteBlocks(List<Block> blocks, TrasponderTypeEnum trasponderType, string? snr = null)
        {
            foreach (Block block in blocks)
            {
                // The message is the 3-digit type, the SNR, the 3-digit block number, then the hex
                // bytes. Type 4, a null SNR and block 2 with bytes AB 01 give "W@004" followed by
                // sixteen zeros and "002AB01".
                string? answer = Request("W@" + Trasponder(trasponderType, snr) + block.Number.ToString("D3") + Convert.ToHexString(block.Bytes));
                if (answer is null)
                {
                    // Blocks already written stay written; the remaining ones are not sent.
                    return;
                }
                WriteBlockReceived?.Invoke(this, Args(answer));
            }
        }

        /// <summary>
        /// Read the trasponder blocks and put them on ReadTrasponderReceived
        /// </summary>
        /// <param name="trasponderType">Trasponder type</param>
        /// <param name="snr">Trasponder SNR, any trasponder when null</param>
        public void ReadTrasponder(TrasponderTypeEnum trasponderType, string? snr = null)
        {
            // When no trasponder answers, the event carries "[]".
            ReadTrasponderReceived?.Invoke(this, Args(JsonConvert.SerializeObject(ReadBlocks(trasponderType, snr))));
        }

        /// <summary>
        /// Open the serial line
        /// </summary>
        /// <param name="portName">Port name</param>
        /// <param name="comParameters">Serial port parameters</param>
        /// <returns>True when the line is open</returns>
        public bool Open(string portName, ParametersSerialConnection comParameters)
        {
            // Close runs while the old parameters are still set, so the handler is removed from
            // the same object it was added to and old answers are dropped.
            Close();
            _portName = portName;
            _comParameters = comParameters;
            // The line opens now instead of at the first command, so a failure to open shows in
            // the result.
            return Commands() is not null;
        }

        /// <summary>
        /// Close the serial line
        /// </summary>
        /// <returns>True</returns>
        public bool Close()
        {
            // Removing a handler that was never added does nothing, so Close works on a layer
            // never opened.
            _comParameters.HandleReceivedMessage.Messages -= ReceivedMessage;
            _commands?.Dispose();
            _commands = null;
            // Answers left over would otherwise be taken as the answer to the next command after
            // reopening.
            while (_answers.TryTake(out _)) { }
            return true;
        }

        /// <summary>
        /// The commands on the serial line, opened at the first use; an error opening it goes on ErrorReceived
        /// </summary>
        /// <returns>The commands, null when the line cannot open</returns>
        private CommandsDeviceBase? Commands()
        {
            if (_commands is null)
            {
                // The port name is copied into the parameters before the line is built from them.
                _comParameters.PortName = _portName;
                // The handler is added before the line is built, so a message raised while opening
                // lands in the queue.
                _comParameters.HandleReceivedMessage.Messages += ReceivedMessage;
                _commands = new ConcreteCommandCreator(_comParameters, CommunicationTypeEnum.Serial).ProtocolFactoryMethod();
                // An empty command opens the line and sends nothing
                _commands.BuildCommand([]);
                // Only a message already queued when BuildCommand returns counts as an opening
                // error.
                if (_answers.TryTake(out var error))
                {
                    ErrorReceived?.Invoke(this, error);
                    // Close sets _commands to null, so null is returned and every Request gives
                    // null.
                    Close();
                }
            }
            return _commands;
        }

        /// <summary>
        /// Send a command and wait for the answer
        /// </summary>
        /// <param name="command">Command</param>
        /// <returns>The answer without its framing, null when there is none or it is an error</returns>
        private string? Request(string command)
        {
            CommandsDeviceBase? commands = Commands();
            if (commands is null)
            {
                return null;
            }

            // Late or unasked answers are dropped, so the answer taken next belongs to this
            // command.
            while (_answers.TryTake(out _)) { }
            // MessageSended is raised before the bytes go out and carries the command text without
            // framing.
            MessageSended?.Invoke(this, Args(command));
            commands.Send(command);
            return Answer();
        }

        /// <summary>
        /// Wait for the next answer of the reader: no answer in time, a line error or an 'E' answer go on ErrorReceived
        /// </summary>
        /// <returns>The answer without its framing, null when there is none or it is an error</returns>
        private string? Answer()
        {
            // The wait lasts up to TimeoutResponse. With no answer in that time, the message
            // "TimeoutException" goes on ErrorReceived.
            if (!_answers.TryTake(out var e, _comParameters.TimeoutResponse))
            {
                ErrorReceived?.Invoke(this, Args("TimeoutException"));
                return null;
            }
            // Anything other than data, such as a line error, is handed on as it came.
            if (e.MessageType != MessageTypeEnum.Data)
            {
                ErrorReceived?.Invoke(this, e);
                return null;
            }

            string answer = new ResponseBase(_comParameters.DeviceIDNumber, e.MessageByteArray).GetStringBuffer();
            // An answer starting with 'E' is the reader's error, not data.
            if (answer.StartsWith('E'))
            {
                ErrorReceived?.Invoke(this, Args(answer));
                return null;
            }
            return answer;
        }

        /// <summary>
        /// This only queues the message; the waiting caller handles it on its own thread.
        /// </summary>
        private void ReceivedMessage(object? sender, COMReceiveMessageHandlerArgs e)
        {
            _answers.Add(e);
        }

        private static string Trasponder(TrasponderTypeEnum trasponderType, string? snr)
        {
            // Type 5 with a null SNR gives "005" followed by sixteen zeros. Types above 999 give
            // more than three digits.
            return ((int)trasponderType).ToString("D3") + (snr ?? AnyTrasponder);
        }

        private static COMReceiveMessageHandlerArgs Args(string message)
        {
            // Events this layer builds itself carry no serial port, so handlers cannot use one
            // from them.
            return new COMReceiveMessageHandlerArgs(null!, message);
        }
    }
}
