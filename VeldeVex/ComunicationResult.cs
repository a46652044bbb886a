/*
 * Carries the outcome of one send: an error kind, any returned bytes and a text message.
 */
using VeldeVex;
using static VeldeVex.Settings;

namespace VeldeVex
{
    public class ComunicationResult
    {
        public ComunicationErrorEnum ComunicationError { get; set; }
        public byte[] Stream { get; set; } = [];
        public string Message { get; set; } = string.Empty;

    }
}
