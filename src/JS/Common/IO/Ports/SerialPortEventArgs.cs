using System;

namespace JS.Common.IO.Ports
{
    public class SerialPortErrorReceivedEventArgs : EventArgs
    {
        public SerialPortErrorReceivedEventArgs(SerialError eventType)
        {
            EventType = eventType;
        }

        public SerialError EventType { get; }
    }

    public class SerialPortPinChangedEventArgs : EventArgs
    {
        public SerialPortPinChangedEventArgs(SerialPinChange eventType)
        {
            EventType = eventType;
        }

        public SerialPinChange EventType { get; }
    }

    public class SerialPortChangedEventArgs : EventArgs
    {
        public SerialPortChangedEventArgs(SerialPortChangedEventType eventType)
        {
            EventType = eventType;
        }

        public SerialPortChangedEventType EventType { get; }
    }
}
