/*
 * Holds the NetworkStream of a connected TcpClient, so OpneFile must run before any read or write.
 */
using System.Net.Sockets;

namespace Brametia.Communications
{
  public sealed class TcpComm
  {
    private NetworkStream m_Stream;

    public void OpneFile(TcpClient Client)
    {
      this.m_Stream = Client.GetStream();
    }

    public void WriteData(byte[] btData, int iLength)
    {
      this.m_Stream.Write(btData, 0, iLength);
    }

    public int ReadData(byte[] btData, int iLength)
    {
      int num = 0;
      // Reading only when data is buffered avoids blocking, and otherwise yields zero.
      if (this.m_Stream.DataAvailable)
        num = this.m_Stream.Read(btData, 0, iLength);
      return num;
    }

    /// <summary>
    /// Returns 1 as an availability flag, not a byte count.
    /// </summary>
    public int WaitingForData()
    {
      if (!this.m_Stream.DataAvailable)
        return 0;
      return 1;
    }
  }
}
