/*
 * Stands in for the real device layer by answering each IBusiness command with fixed, canned data
 * instead of using a serial port. Most request methods first raise MessageSended with the command
 * text, wait 200 ms on the caller's thread, and then raise the reply event, all before returning.
 * Firmware update and block writing instead start background tasks that raise progress events
 * later on a thread-pool thread. Every event carries a COMReceiveMessageHandlerArgs built with a
 * new SerialPort and an empty string, whose Message is then overwritten with the simulated text.
 * No state is kept between calls, so any order of calls gives the same results.
 */
using VeldeVex.Concrete.Serial;
using VeldeVex.Concrete.Serial.COMNet;
using KIxmerixBusinessCommunicationLayer.Abstract;
using KIxmerixBusinessCommunicationLayer.Infrastructrure;
using Newtonsoft.Json;
using System.IO.Ports;

namespace KIxmerixBusinessCommunicationLayer.Concrete
{
    /// <summary>
    /// Test class to manage the behavior of the business layer
    /// </summary>
    public class BusinessTestLayer : IBusiness
    {
        /// <summary>
        /// The events are typed with plain EventArgs but are raised with
        /// COMReceiveMessageHandlerArgs, so a handler must cast e to read Message. Most raisers use
        /// ?.Invoke, so raising with no subscribers does nothing.
        /// </summary>
        public event MessageSendedEventHandler MessageSended;
        public event MessageReceivedEventHandler MessageReceived;
        public event ConfigurationReceivedEventHandler ConfigurationReceived;
        public event InventoryReceivedEventHandler InventoryReceived;
        public event ReadTrasponderReceivedEventHandler ReadTrasponderReceived;
        public event WriteBlockReceivedEventHandler WriteBlockReceived;
        public event BlockFirmwareUpdateReceivedEventHandler BlockFirmwareUpdateReceived;
        public event ErrorReceivedEventHandler ErrorReceived;



        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="portName">Port name</param>
        /// <param name="comParameters">Serial port parameters</param>
        public BusinessTestLayer(string portName, ParametersSerialConnection comParameters)
        {

        }

        /// <summary>
        /// Simulate the CheckConnection response command data
        /// </summary>
        public void CheckConnectionCommand()
        {

            // Replies at once, with no MessageSended and no delay. Any exception in the try,
            // including one thrown by a MessageReceived handler, becomes an ErrorReceived event
            // whose message text is empty.
            try
            {
                COMReceiveMessageHandlerArgs e = new COMReceiveMessageHandlerArgs(new SerialPort(), "");
                e.Message = "0812162029RFM32";
                MessageReceived?.Invoke(this, e);

            }
            catch (Exception)
            {

                ErrorReceived?.Invoke(this, new COMReceiveMessageHandlerArgs(new SerialPort(), ""));
            }

        }

        /// <summary>
        /// Simulate the ReadSerialNumber response command data
        /// </summary>
        public void ReadSerialNumber()
        {
            try
            {
                // The request is echoed through MessageSended first, so a subscriber sees the sent
                // text before the reply.
                COMReceiveMessageHandlerArgs e_send = new COMReceiveMessageHandlerArgs(new SerialPort(), "");
                e_send.Message = "V";
                MessageSended?.Invoke(this, e_send);

                // Blocks the calling thread for 200 ms between the request and reply events, so
                // this method returns only after both handlers have run.
                Thread.Sleep(200);

                COMReceiveMessageHandlerArgs e = new COMReceiveMessageHandlerArgs(new SerialPort(), "");
                e.Message = "0812162029RFM32";
                MessageReceived?.Invoke(this, e);

            }
            catch (Exception ex)
            {

                // Exceptions, including those thrown by subscribers inside the try, are printed to
                // the console and not rethrown, so the caller is not told of the failure.
                Console.WriteLine("Errore send data: " + ex.Message);
            }
        }

        /// <summary>
        /// Simulate the TriggerON response command data
        /// </summary>
        public void TriggerON()
        {

            try
            {
                COMReceiveMessageHandlerArgs e_send = new COMReceiveMessageHandlerArgs(new SerialPort(), "");
                e_send.Message = "+";
                MessageSended?.Invoke(this, e_send);

                Thread.Sleep(200);


                COMReceiveMessageHandlerArgs e = new COMReceiveMessageHandlerArgs(new SerialPort(), "");
                e.Message = "0@004E004010811FBB670";
                MessageReceived?.Invoke(this, e);

            }
            catch (Exception ex)
            {

                Console.WriteLine("Errore send data: " + ex.Message);
            }
        }

        /// <summary>
        /// Simulate the TriggerOFF response command data
        /// </summary>
        public void TriggerOFF()
        {
            try
            {
                // Only the sent "-" is reported. No reply event follows.
                COMReceiveMessageHandlerArgs e_send = new COMReceiveMessageHandlerArgs(new SerialPort(), "");
                e_send.Message = "-";
                MessageSended?.Invoke(this, e_send);

            }
            catch (Exception ex)
            {

                Console.WriteLine("Errore send data: " + ex.Message);
            }
        }

        /// <summary>
        /// Simulate the ReadConfig EventHandler
        /// </summary>
        public void ReadConfig()
        {
            try
            {
                COMReceiveMessageHandlerArgs e_send = new COMReceiveMessageHandlerArgs(new SerialPort(), "");
                e_send.Message = "GFF00";
                MessageSended?.Invoke(this, e_send);

                Thread.Sleep(200);


                COMReceiveMessageHandlerArgs e = new COMReceiveMessageHandlerArgs(new SerialPort(), "");

                // The reply is a ConfigurationParameter built from DefaultValues and serialized
                // with Newtonsoft into JSON text. It goes to ConfigurationReceived rather than
                // MessageReceived, so its handler must deserialize Message.
                ConfigurationParameter parameter = new ConfigurationParameter(ConfigurationParameter.DefaultValues());
                e.Message = JsonConvert.SerializeObject(parameter);
                ConfigurationReceived?.Invoke(this, e);

            }
            catch (Exception ex)
            {

                Console.WriteLine("Errore send data: " + ex.Message);
            }
        }

        /// <summary>
        /// Simulate the WriteConfig EventHandler
        /// </summary>
        /// <param name="parameters">Parameters</param>
        public void WriteConfig(ConfigurationParameter? parameters)
        {
            try
            {
                // A null configuration raises ErrorReceived with empty text and stops. On no path
                // does this method raise MessageSended.
                if (parameters == null)
                {
                    ErrorReceived?.Invoke(this, new COMReceiveMessageHandlerArgs(new SerialPort(), ""));
                    return;
                }

                // An empty string from CorrectlyConfigured counts as valid, and then no event at
                // all is raised. A non-empty string is passed on as the ErrorReceived message.
                string message = parameters.CorrectlyConfigured();
                if (message != string.Empty)
                {
                    ErrorReceived?.Invoke(this, new COMReceiveMessageHandlerArgs(new SerialPort(), message));
                }

            }
            catch (Exception ex)
            {

                Console.WriteLine("Errore send data: " + ex.Message);
            }
        }

        /// <summary>
        /// Simulate the ReadInventory EventHandler
        /// </summary>
        public void ReadInventory()
        {
            try
            {
                COMReceiveMessageHandlerArgs e_send = new COMReceiveMessageHandlerArgs(new SerialPort(), "");
                e_send.Message = "I";
                MessageSended?.Invoke(this, e_send);

                Thread.Sleep(200);


                COMReceiveMessageHandlerArgs e = new COMReceiveMessageHandlerArgs(new SerialPort(), "");
                // The fixed inventory JSON gives TrasponderType 4, which is NXPICodeSli in
                // TrasponderTypeEnum.
                e.Message = "{\"TelegramFlag\":false,\"TrasponderType\":4,\"SNR\":\"E00401007E0F8CB1\"}";
                InventoryReceived?.Invoke(this, e);

            }
            catch (Exception ex)
            {

                Console.WriteLine("Errore send data: " + ex.Message);
            }
        }

        /// <summary>
        /// Simulate the UpdateFirmware EvenetHandler
        /// </summary>
        /// <param name="firmware">Firmware data</param>
        /// <returns>Number of simulated blocks</returns>
        public int UpdateFirmware(byte[] firmware)
        {

            // Starts the simulation without waiting for it and returns 10 at once. That number
            // equals the loop count in UpdateFirmwareCommands, so if one is changed the other must
            // change too. The task is not awaited, so the caller learns of neither its completion
            // nor any error in it.
            Task.Run(() => UpdateFirmwareCommands(firmware));

            return 10;
        }

        /// <summary>
        /// Simulate the WriteCommand
        /// </summary>
        /// <param name="command">Command</param>
        public void WriteCommand(string command)
        {
            // There is no try and no reply here. The command is only echoed, and an exception from
            // a MessageSended handler reaches the caller.
            COMReceiveMessageHandlerArgs e_send = new COMReceiveMessageHandlerArgs(new SerialPort(), "");
            e_send.Message = command;
            MessageSended?.Invoke(this, e_send);
        }

        /// <summary>
        /// Runs on a thread-pool thread. It raises BlockFirmwareUpdateReceived ten times with
        /// Message "1" to "10", each after a 1 s sleep, and then MessageReceived with "Q2", about
        /// 10 s in all. The firmware bytes do not affect the output.
        /// </summary>
        private async Task UpdateFirmwareCommands(byte[] firmware)
        {

            for (int i = 1; i <= 10; i++)
            {
                Thread.Sleep(1000);
                COMReceiveMessageHandlerArgs e = new COMReceiveMessageHandlerArgs(new SerialPort(), "");
                e.Message = i.ToString();
                BlockFirmwareUpdateReceived.Invoke(this, e);
            }

            COMReceiveMessageHandlerArgs e1 = new COMReceiveMessageHandlerArgs(new SerialPort(), "");
            e1.Message = "Q2";
            MessageReceived.Invoke(this, e1);
        }

        /// <summary>
        /// Simulate the Write method
        /// </summary>
        /// <param name="firmware">Firmware data</param>
        /// <returns>Number of simulated blocks</returns>
        public int Write(byte[] firmware)
        {
            // Behaves exactly like UpdateFirmware: it starts the same background sequence and
            // returns 10 at once.
            Task.Run(() => UpdateFirmwareCommands(firmware));

            return 10;
        }

        /// <summary>
        /// Simulate the WriteBlocks method
        /// </summary>
        /// <param name="blocks">List of blocks</param>
        public void WriteBlocks(List<Block> blocks, TrasponderTypeEnum trasponderType, string ?snr = null)
        {
            // Runs in the background and returns at once. The transponder type and snr do not
            // change what is simulated.
            Task.Run(() => SimulateWriteBlocks(blocks));
        }

        private async Task SimulateWriteBlocks(List<Block> blocks)
        {
            // Raises one WriteBlockReceived "Q4" per block, each followed by 500 ms of sleep; for
            // example, three blocks give three events over about 1.5 s. An empty list raises
            // nothing.
            for (int i = 1; i <= blocks.Count; i++)
            {

                COMReceiveMessageHandlerArgs e = new COMReceiveMessageHandlerArgs(new SerialPort(), "");
                e.Message = "Q4";
                WriteBlockReceived?.Invoke(this, e);
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Simulate the ReadBlocks method
        /// </summary>
        /// <param name="trasponderType">Trasponder type</param>
        /// <param name="snr ">Trasponder SNR </param>
        /// <returns>The blocks list</returns>
        public List<Block> ReadBlocks(TrasponderTypeEnum trasponderType, string? snr = null)
        {
            // Returns a new empty list on each call and raises no events, whatever the arguments.
            List<Block> blocks = new List<Block>();

            return blocks;
        }

        public void ReadTrasponder(TrasponderTypeEnum trasponderType, string? snr = null)
        {
            // Fires synchronously, with no delay and no try. The JSON array has 56 objects, each
            // with a Number from 0 to 55 and a Bytes field.
            COMReceiveMessageHandlerArgs e_read = new COMReceiveMessageHandlerArgs(new System.IO.Ports.SerialPort(), "");
            e_read.Message = "[{\"Number\":0,\"Bytes\":\"NDMwMw==\"},{\"Number\":1,\"Bytes\":\"MDMxNA==\"},{\"Number\":2,\"Bytes\":\"MkFBQg==\"},{\"Number\":3,\"Bytes\":\"QkNDRA==\"},{\"Number\":4,\"Bytes\":\"RDM4Mw==\"},{\"Number\":5,\"Bytes\":\"ODM1Mw==\"},{\"Number\":6,\"Bytes\":\"NDAwMA==\"},{\"Number\":7,\"Bytes\":\"MDAwMA==\"},{\"Number\":8,\"Bytes\":\"MDU1NQ==\"},{\"Number\":9,\"Bytes\":\"NTU1NQ==\"},{\"Number\":10,\"Bytes\":\"NTEyMw==\"},{\"Number\":11,\"Bytes\":\"NDU2Nw==\"},{\"Number\":12,\"Bytes\":\"OEVFRg==\"},{\"Number\":13,\"Bytes\":\"RkFCQw==\"},{\"Number\":14,\"Bytes\":\"RDM0NQ==\"},{\"Number\":15,\"Bytes\":\"Njc4OQ==\"},{\"Number\":16,\"Bytes\":\"MTAxRQ==\"},{\"Number\":17,\"Bytes\":\"RkNEQQ==\"},{\"Number\":18,\"Bytes\":\"QkFBQQ==\"},{\"Number\":19,\"Bytes\":\"QUFBQQ==\"},{\"Number\":20,\"Bytes\":\"QUJCQg==\"},{\"Number\":21,\"Bytes\":\"QkJCQg==\"},{\"Number\":22,\"Bytes\":\"QkNDQw==\"},{\"Number\":23,\"Bytes\":\"Q0NDQw==\"},{\"Number\":24,\"Bytes\":\"Q0RERA==\"},{\"Number\":25,\"Bytes\":\"RERERA==\"},{\"Number\":26,\"Bytes\":\"REVFRQ==\"},{\"Number\":27,\"Bytes\":\"RUVFRQ==\"},{\"Number\":28,\"Bytes\":\"RUZGRg==\"},{\"Number\":29,\"Bytes\":\"RkZGRg==\"},{\"Number\":30,\"Bytes\":\"RkVFRQ==\"},{\"Number\":31,\"Bytes\":\"RUVFRQ==\"},{\"Number\":32,\"Bytes\":\"RURERA==\"},{\"Number\":33,\"Bytes\":\"RERERA==\"},{\"Number\":34,\"Bytes\":\"RENDQw==\"},{\"Number\":35,\"Bytes\":\"Q0NDQw==\"},{\"Number\":36,\"Bytes\":\"Q0JCQg==\"},{\"Number\":37,\"Bytes\":\"QkJCQg==\"},{\"Number\":38,\"Bytes\":\"QkFBQQ==\"},{\"Number\":39,\"Bytes\":\"QUFBQQ==\"},{\"Number\":40,\"Bytes\":\"QTk5OQ==\"},{\"Number\":41,\"Bytes\":\"OTk5OQ==\"},{\"Number\":42,\"Bytes\":\"OTg4OA==\"},{\"Number\":43,\"Bytes\":\"ODg4OA==\"},{\"Number\":44,\"Bytes\":\"ODc3Nw==\"},{\"Number\":45,\"Bytes\":\"Nzc3Nw==\"},{\"Number\":46,\"Bytes\":\"NzY2Ng==\"},{\"Number\":47,\"Bytes\":\"NjY2Ng==\"},{\"Number\":48,\"Bytes\":\"NjU1NQ==\"},{\"Number\":49,\"Bytes\":\"NTU1NQ==\"},{\"Number\":50,\"Bytes\":\"NTQ0NA==\"},{\"Number\":51,\"Bytes\":\"NDQ0NA==\"},{\"Number\":52,\"Bytes\":\"NDMzMw==\"},{\"Number\":53,\"Bytes\":\"MzMzMw==\"},{\"Number\":54,\"Bytes\":\"MzFCMA==\"},{\"Number\":55,\"Bytes\":\"MDAwMA==\"}]";

            ReadTrasponderReceived.Invoke(this, e_read);
        }


        /// <summary>
        /// Simulate the Open Event Handled
        /// </summary>
        /// <param name="portName">Port name</param>
        /// <param name="comParameters">Serial port parameters</param>
        /// <returns>True</returns>
        public bool Open(string portName, ParametersSerialConnection comParameters)
        {
            // No port is opened and the arguments are ignored. The method always reports success.
            return true;
        }

        /// <summary>
        /// Simulate the Close EventHnadler
        /// </summary>
        /// <returns>True</returns>
        public bool Close()
        {
            // There is nothing to release, so the method always reports success.
            return true;
        }
    }
}
