/*
 * Exception raised when an expected connect or disconnect event does not arrive in time.
 */
namespace VeldeVex.Exceptions
{
    public class ComunicationTimeoutException : Exception
    {
        public ComunicationTimeoutException(string message) : base(message)
        {
        }
    }
}
