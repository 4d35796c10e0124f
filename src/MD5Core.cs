using System;
using System.Text;

/// <summary>
/// MD5 for the phone, which has no MD5 class: the digest of a string's UTF-8 bytes, kept in an
/// ABCDStruct while each 64-byte block is folded in.
/// </summary>
public static class MD5Core
{
    // The left rotation of each step, four a round.
    private static readonly int[] shifts = { 7, 12, 17, 22, 5, 9, 14, 20, 4, 11, 16, 23, 6, 10, 15, 21 };

    /// <summary>
    /// Returns the digest as 32 lowercase hex digits.
    /// </summary>
    public static string GetHashString(string input)
    {
        byte[] data = Encoding.UTF8.GetBytes(input);
        // Padding: a 1 bit, zeros up to 8 bytes short of a whole block, then the length in bits,
        // low byte first.
        byte[] message = new byte[((data.Length + 8) / 64 + 1) * 64];
        Array.Copy(data, message, data.Length);
        message[data.Length] = 0x80;
        ulong bits = (ulong)data.Length * 8;
        for (int i = 0; i < 8; i++) message[message.Length - 8 + i] = (byte)(bits >> (8 * i));

        ABCDStruct abcd = new ABCDStruct { A = 0x67452301, B = 0xefcdab89, C = 0x98badcfe, D = 0x10325476 };
        for (int offset = 0; offset < message.Length; offset += 64) GetHashBlock(message, ref abcd, offset);

        StringBuilder hex = new StringBuilder();
        foreach (uint word in new[] { abcd.A, abcd.B, abcd.C, abcd.D })
            for (int i = 0; i < 4; i++) hex.Append(((byte)(word >> (8 * i))).ToString("x2"));
        return hex.ToString();
    }

    private static void GetHashBlock(byte[] input, ref ABCDStruct abcd, int offset)
    {
        uint a = abcd.A, b = abcd.B, c = abcd.C, d = abcd.D;
        for (int i = 0; i < 64; i++)
        {
            uint f;
            int g;
            if (i < 16) { f = (b & c) | (~b & d); g = i; }
            else if (i < 32) { f = (d & b) | (~d & c); g = (5 * i + 1) % 16; }
            else if (i < 48) { f = b ^ c ^ d; g = (3 * i + 5) % 16; }
            else { f = c ^ (b | ~d); g = 7 * i % 16; }
            int p = offset + 4 * g;
            uint word = (uint)(input[p] | input[p + 1] << 8 | input[p + 2] << 16 | input[p + 3] << 24);
            // The step's constant: the integer part of |sin(i + 1)| times 2^32.
            uint sum = a + f + (uint)(Math.Abs(Math.Sin(i + 1)) * 4294967296.0) + word;
            int s = shifts[i / 16 * 4 + i % 4];
            a = d;
            d = c;
            c = b;
            b += sum << s | sum >> (32 - s);
        }
        abcd.A += a;
        abcd.B += b;
        abcd.C += c;
        abcd.D += d;
    }
}
