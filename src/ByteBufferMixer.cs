/// <summary>
/// Rewrites the second array in place and returns it. Each byte is XORed with keyable[1], a value
/// chained from the previous original byte, and generator bytes. The linear congruential generator
/// is seeded from keyable[0], keyable[2] and the length, and each step yields two bytes.
/// </summary>
internal static class ByteBufferMixer
{
    public static byte[] Mix(byte[] keyable, byte[] badBlock)
    {
        byte key = keyable[1];               
        int badLen = badBlock.Length;                
        byte ex = (byte)(badLen + 11 ^ key + 7);     
        uint st = (uint)(keyable[0] | keyable[2] << 8) + (uint)(ex << 3);
        ushort temp = 0;

        for (int index = 0; index < badLen; ++index)
        {
            if ((index & 1) == 0)
            {
                st = (uint)(st * 214013u + 2531011u);
                temp = (ushort)(st >> 16);
            }

            byte between = (byte)temp;
            temp >>= 8;
            byte realByte = badBlock[index];
            badBlock[index] = (byte)((int)realByte ^ (int)key ^ (int)ex + 3 ^ (int)between);
            ex = realByte;
        }

        return badBlock;
    }
}
