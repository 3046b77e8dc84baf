using System;

namespace Brametia.Communications
{
  /// <summary>
  /// BCD conversion and the check codes (CRC-16, sum, xor) of the card and meter frames.
  /// </summary>
  public class Algorithm
  {
    /// <summary>
    /// One BCD byte (two decimal digits) to its value: 0x59 gives 59.
    /// </summary>
    public static int BCDToInt(byte btBcd)
    {
      return (btBcd >> 4) * 10 + (btBcd & 0x0F);
    }

    /// <summary>
    /// A decimal value to BCD, two digits a byte, lowest digits in the lowest byte: 12345678 gives 0x12345678.
    /// </summary>
    public static long IntToBCD(long lValue)
    {
      long lBcd = 0;
      for (int iShift = 0; lValue > 0 && iShift < 64; iShift += 4)
      {
        lBcd |= (lValue % 10) << iShift;
        lValue /= 10;
      }
      return lBcd;
    }

    /// <summary>
    /// CRC-16 of the first iLen bytes, reflected, starting from iInit, with the reversed polynomial iPoly (0xA001).
    /// </summary>
    public static ushort Cal_Crc16(byte[] btData, int iLen, int iInit, int iPoly)
    {
      int iCrc = iInit & 0xFFFF;
      for (int i = 0; i < iLen; i++)
      {
        iCrc ^= btData[i];
        for (int j = 0; j < 8; j++)
          iCrc = (iCrc & 1) != 0 ? (iCrc >> 1) ^ iPoly : iCrc >> 1;
      }
      return (ushort)(iCrc & 0xFFFF);
    }

    /// <summary>
    /// Sum of the first iLen bytes, modulo 256.
    /// </summary>
    public static byte Cal_Sum(byte[] btData, int iLen)
    {
      int iSum = 0;
      for (int i = 0; i < iLen; i++)
        iSum += btData[i];
      return (byte)(iSum & 0xFF);
    }

    /// <summary>
    /// Xor of the first iLen bytes.
    /// </summary>
    public static byte Cal_Xor(byte[] btData, int iLen)
    {
      byte btXor = 0;
      for (int i = 0; i < iLen; i++)
        btXor ^= btData[i];
      return btXor;
    }
  }
}
