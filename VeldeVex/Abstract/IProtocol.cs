using System;

namespace VeldeVex.Abstract
{
    /// <summary>
    /// Implementations are disposable, so callers own the protocol object and must dispose it after
    /// Disconnect.
    /// </summary>
    public interface IProtocol:IDisposable
    {
        void Connect();

        void Disconnect();

        /// <summary>
        /// provides basic operation commands on the connection
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sleep"></param>
        /// <param name="await"></param>
        /// <returns></returns>
        byte[] Send(byte[] message, int sleep = 250, bool await = false);

        /// <summary>
        /// Returns a ComunicationResult rather than the raw reply bytes; the sleep default of 250
        /// matches Send.
        /// </summary>
        ComunicationResult SendWithTryCatch(byte[] message, int sleep = 250);
    }
}
