/*
 * Wraps one SerialPort created once and reused across Open and Close calls. Open maps integer
 * codes to parity and stop bits, sets 500 ms timeouts and reopens the port, then reads and writes
 * go through it and report byte counts.
 */
using System;
using System.IO.Ports;

namespace Brametia.Communications
{
  public sealed class SerialComm
  {
    private SerialPort m_clsSerialPort;

    public SerialComm()
    {
      this.m_clsSerialPort = new SerialPort();
    }

    /// <summary>
    /// Codes 0 to 3 give None, Even, Odd and Mark; any other value, negatives included, falls
    /// through to Space.
    /// </summary>
    private System.IO.Ports.Parity GetParity(int iParity)
    {
      switch (iParity)
      {
        case 0:
          return Parity.None;
        case 1:
          return Parity.Even;
        case 2:
          return Parity.Odd;
        case 3:
          return Parity.Mark;
        default:
          return Parity.Space;
      }
    }

    /// <summary>
    /// Codes 0 and 1 both give one stop bit and 2 gives two; any other value gives one and a half.
    /// </summary>
    private System.IO.Ports.StopBits GetStopBits(int iStopBits)
    {
      switch (iStopBits)
      {
        case 0:
          return StopBits.One;
        case 1:
          return StopBits.One;
        case 2:
          return StopBits.Two;
        default:
          return StopBits.OnePointFive;
      }
    }

    public void Open(int iPort, int iBaudRate, int iParity, int iStopBits)
    {
      this.m_clsSerialPort.PortName = "COM" + iPort.ToString();
      this.m_clsSerialPort.BaudRate = iBaudRate;
      this.m_clsSerialPort.Parity = this.GetParity(iParity);
      this.m_clsSerialPort.ReadTimeout = 500;
      this.m_clsSerialPort.WriteTimeout = 500;
      this.m_clsSerialPort.StopBits = this.GetStopBits(iStopBits);
      // Mono's SerialPort does not implement ParityReplace (it throws); the port works without it.
      try
      {
        this.m_clsSerialPort.ParityReplace = (byte) 0;
      }
      catch (NotImplementedException)
      {
      }
      // An already open port is closed first, so Open can be called again without failing.
      if (this.m_clsSerialPort.IsOpen)
        this.m_clsSerialPort.Close();
      this.m_clsSerialPort.Open();
    }

    public void WriteData(byte[] btData, int iLength)
    {
      // Bytes still queued from an earlier write are dropped, so only this buffer goes out.
      if (this.m_clsSerialPort.BytesToWrite > 0)
        this.m_clsSerialPort.DiscardOutBuffer();
      this.m_clsSerialPort.Write(btData, 0, iLength);
    }

    public int ReadData(byte[] btData, int iLength)
    {
      // Clamping to the buffered count keeps Read from waiting on the timeout; asking for 10 bytes
      // with 4 buffered reads 4.
      if (this.m_clsSerialPort.BytesToRead < iLength)
        iLength = this.m_clsSerialPort.BytesToRead;
      return this.m_clsSerialPort.Read(btData, 0, iLength);
    }

    public int WaitingForData()
    {
      int num = 0;
      // Any failure here, such as querying a closed port, reports zero waiting bytes.
      try
      {
        if (this.m_clsSerialPort.BytesToRead > 0)
          num = this.m_clsSerialPort.BytesToRead;
      }
      catch (Exception)
      {
        num = 0;
      }
      return num;
    }

    public void Close()
    {
      this.m_clsSerialPort.Close();
    }
  }
}
