/*
 * Adapts a TCPServerControl listening socket to the IProtocol interface. Connect builds the server
 * from the stored parameters on first use, wires the parameters' HandleReceivedMessage in as its
 * receive handler, and starts listening. Disconnect closes it and drops the reference, so a later
 * Connect builds and binds a fresh one. Send broadcasts to each connected client and returns no
 * reply bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using VeldeVex.Abstract;
using VeldeVex.Concrete.Ethernet.TCPNet;
using static VeldeVex.Settings;
using Microsoft.Extensions.Logging;

namespace VeldeVex.Concrete.Ethernet
{
    public  class ConcreteEthernetServerProtocol : IProtocol
    {
        #region "Dispose pattern"
        bool disposedValue;
        #endregion 

        private ParametersEthernetConnection _parameters;
        private TCPServerControl? _serverControl;
        protected ILogger? KLogger { get; private set; }
        public ConcreteEthernetServerProtocol(ParametersEthernetConnection parameters, ILogger? logger)            
        {
            _parameters = parameters;
            KLogger = logger;
        }

        public void Connect()
        {
            // This guard lets Send call Connect on every message while only the first call
            // constructs, binds and listens.
            if (_serverControl is null)
            {
                _serverControl = new TCPServerControl(_parameters) { ReceiveMessage = _parameters.HandleReceivedMessage };
                _serverControl.StartListening();
            }
        }

        public void Disconnect()
        {
            // Close stops the listening socket and CloseAll shuts down and forgets accepted
            // clients; clearing the field lets the next Connect rebind.
            _serverControl?.Close();
            _serverControl?.CloseAll();
            _serverControl = null;
        }

        public byte[] Send(byte[] message, int sleep = 250, bool await = false)
        {
            List<byte> answerStreamByte = new List<byte>();
            Connect();
            _serverControl?.Broadcast(message);

            // Always empty, and sleep and await are ignored; incoming data arrive only through the
            // receive handler.
            return answerStreamByte.ToArray();
        }

        public ComunicationResult SendWithTryCatch(byte[] message, int sleep = 250)
        {
            ComunicationResult result = new ComunicationResult();
            try
            {
                result.Stream = Send(message, sleep, false);
                result.Message = "OK";
            }
            catch (Exception ex)
            {
                result.ComunicationError = ComunicationErrorEnum.Unknown;
                result.Message = ex.Message;
            }
            return result;
        }

        virtual protected void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    Disconnect();
                }
                disposedValue = true;
            }
        }
        #region "Dispose Pattern"
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion 
    }
}
