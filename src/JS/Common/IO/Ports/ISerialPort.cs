/*
 * Declares a serial port contract. ISerialPortProvider lists port names and hands out ISerialPort
 * instances, which raise events for errors, pin changes and open-state changes, and pass byte
 * arrays to the callback given to Enable until Disable is called.
 */
using System;
using System.Collections.Generic;

namespace JS.Common.IO.Ports
{
    public interface ISerialPort : IDisposable
    {
        event EventHandler<SerialPortErrorReceivedEventArgs> ErrorReceived;

        event EventHandler<SerialPortPinChangedEventArgs> PinChanged;

        event EventHandler<SerialPortChangedEventArgs> PortChanged;

        Int32 BaudRate { get; set; }
          
        bool BreakState { get; }

        bool CDHolding { get; }

        bool IsOpen { get; }

        String PortName { get; set; }

        void Disable();

        void Enable(Action<Byte[]> callback);

        void Write(Byte[] data);

        void Write(String text);

        void WriteLine(String data);
    }

    public interface ISerialPortProvider
    {
        ISerialPort GetPort(bool useTraditionalEvents = false);

        IEnumerable<string> GetPortNames();
    }

    /// <summary>
    /// Every value except ReadFail is a single bit, and ReadFail is 0, so it is also the enum's
    /// default value.
    /// </summary>
    public enum SerialError
    {
        TXFull = 256,

        RXOver = 1,

        Overrun = 2,

        RXParity = 4,

        Frame = 8,

        ReadFail = 0
    }

    public enum SerialPinChange
    {

        CtsChanged = 8,

        DsrChanged = 16,

        CDChanged = 32,

        Ring = 256,

        Break = 64

    }

    /// <summary>
    /// Flags enum whose only member, PortOpenChanged, is the bit 0x1.
    /// </summary>
    [Flags()]
    public enum SerialPortChangedEventType
    {
        PortOpenChanged = 0x1
    }
}
