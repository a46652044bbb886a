/*
 * Classifies a message as data, command error or connection error.
 */
namespace VeldeVex.Concrete.Serial.COMNet
{
    public enum MessageTypeEnum
    {
        Data, CommandError, ConnectionError
    }
}
