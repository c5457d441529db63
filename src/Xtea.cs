/*
 * Encrypts and decrypts byte buffers in place with a block cipher of 32 cycles. It works on 8-byte
 * blocks, each read as two 32-bit words in the machine's byte order. CryptString pads ASCII text
 * with zero bytes and encrypts it. DecryptString reverses that and cuts the text at the first zero
 * byte. The one-argument overloads build the 128-bit key from the current Windows user and machine
 * names, so both sides need the same pair of names to get the same key. GetMD5HashFromFile is a
 * separate helper that returns a file's MD5 digest as hex.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Automation_Launcher
{
    public static class Xtea
    {
        /// <summary>
        /// Four 32-bit words form one 128-bit key; Encrypt and Decrypt pick among them with key[sum
        /// &amp; 3] and key[(sum &gt;&gt; 11) &amp; 3].
        /// </summary>
        public static uint[] MD5Key =
			{
				0x00000000,
				0x00000000,
				0x00000000,
				0x00000000
			};

        public static uint[] commonKey =
			{
				0x00000000,
				0x00000000,
				0x00000000,
				0x00000000
			};
        // function: encrypt
        public static unsafe bool Encrypt(ref byte[] buffer, ref int length, int index, uint[] key)
        {
            // A null key returns false before anything is touched, so buffer and length stay
            // unchanged.
            if (key == null) return false;

            int i = length - index;

            if ((i % 8) > 0)
            {
                // Rounds the span up to whole 8-byte blocks, for example length 13 at index 0: 13
                // % 8 = 5, so i becomes 16 and length 16, and a 13-byte buffer grows to 16 with
                // zero bytes.
                i += 8 - (i % 8);
                length = index + i;
                if (buffer.Length < length)
                    Array.Resize(ref buffer, length);
            }


            // Pins the array so the pointer stays valid; this must come after Array.Resize, which
            // replaces the array.
            fixed (byte* b_addr = buffer)
            {
                uint* ptr = (uint*)(b_addr + index);

                // j counts 32-bit words, two per block; 16 bytes give i / 4 = 4 words, so j runs 0
                // and 2.
                for (int j = 0; j < (i / 4); j += 2)
                {
                    // sum restarts for every block, so each block is encrypted on its own.
                    uint sum = 0, delta = 0x9e3779b9, n = 32;

                    while (n-- > 0)
                    {
                        ptr[j] += (((ptr[j + 1] << 4) ^ (ptr[j + 1] >> 5)) + ptr[j + 1]) ^ (sum + key[sum & 3]);
                        sum += delta;
                        ptr[j + 1] += (((ptr[j] << 4) ^ (ptr[j] >> 5)) + ptr[j]) ^ (sum + key[(sum >> 11) & 3]);
                    }
                }
            }

            return true;
        }

        // function: decrypt
        public static unsafe bool Decrypt(ref byte[] buffer, ref int length, int index, uint[] key)
        {
            if ((((length - index) % 8) > 0) || (length <= index)) return false;
            if (key == null) return false;
            
            fixed (byte* b_addr = buffer)
            {
                uint* ptr = (uint*)(b_addr + index);
                int len = length - index;

                for (int i = 0; i < len / 4; i += 2)
                {
                    // 0xc6ef3720 is delta times 32 wrapped to 32 bits (0x13C6EF3720 keeps
                    // 0xC6EF3720), the sum Encrypt ends with, so the rounds run backwards from
                    // there.
                    uint n = 32, sum = 0xc6ef3720, delta = 0x9e3779b9;
                    while (n-- > 0)
                    {
                        ptr[i + 1] -= (((ptr[i] << 4) ^ (ptr[i] >> 5)) + ptr[i]) ^ (sum + key[(sum >> 11) & 3]);
                        sum -= delta;
                        ptr[i] -= (((ptr[i + 1] << 4) ^ (ptr[i + 1] >> 5)) + ptr[i + 1]) ^ (sum + key[sum & 3]);
                    }
                }
            }

            // Reads the first two decrypted bytes as a 16-bit count; a count of 5 at index 0 gives
            // length 7.
            length = BitConverter.ToUInt16(buffer, index) + 2 + index;

            return true;
        }

        public static byte[] CryptString(string password)
        {
            var e = new ASCIIEncoding();
            string userName = Environment.UserName;
            string machineName = Environment.MachineName;

            byte[] unByteAry = e.GetBytes(userName);
            byte[] mnByteAry = e.GetBytes(machineName);
            var tmpKey = new byte[16];

            int j;
            for (j = 0; j < 16; j++)
            {
                // Example: with a 5-character user name the offset is 2, so j = 0 takes character
                // 2 and j = 3 wraps to character 0; an empty name makes the modulo throw
                // DivideByZeroException.
                tmpKey[j] = (byte)(unByteAry[(j + (unByteAry.Length/2))%unByteAry.Length] ^ mnByteAry[j%mnByteAry.Length]);
            }

            var key = new uint[4];
            key[0] = BitConverter.ToUInt32(tmpKey, 0);
            key[1] = BitConverter.ToUInt32(tmpKey, 4);
            key[2] = BitConverter.ToUInt32(tmpKey, 8);
            key[3] = BitConverter.ToUInt32(tmpKey, 12);

            return CryptString(password, key);
        }

        public static byte[] CryptString(string password, uint[] key)
        {
            var e = new ASCIIEncoding();
            // The character count equals the byte count because ASCIIEncoding emits one byte per
            // character, turning non-ASCII characters into '?'.
            int pwLen = password.Length;
            int remainingLen = 0;
            // 10 characters give remainingLen 6 and a 16-byte buffer; 8 characters get no padding
            // and so no zero byte.
            if (0 != (pwLen % 8))
                remainingLen = 8 - (pwLen % 8);

            var cryptBuf = new byte[pwLen + remainingLen];
            e.GetBytes(password).CopyTo(cryptBuf, 0);
            int cryptLen = cryptBuf.Length;

            // The buffer is already a multiple of 8, so Encrypt neither resizes it nor changes
            // cryptLen; with a null key it returns false and the buffer keeps the plain bytes.
            Encrypt(ref cryptBuf, ref cryptLen, 0, key);

            return cryptBuf;
        }

        /// <summary>
        /// The key is built exactly as in CryptString, which is what lets the two calls pair up.
        /// </summary>
        public static string DecryptString(byte[] pwBytes)
        {
            var e = new ASCIIEncoding();
            string userName = Environment.UserName;
            string machineName = Environment.MachineName;

            byte[] unByteAry = e.GetBytes(userName);
            byte[] mnByteAry = e.GetBytes(machineName);
            var tmpKey = new byte[16];

            int j;
            for (j = 0; j < 16; j++)
            {
                tmpKey[j] = (byte)(unByteAry[(j + (unByteAry.Length / 2)) % unByteAry.Length] ^ mnByteAry[j % mnByteAry.Length]);
            }

            var key = new uint[4];
            key[0] = BitConverter.ToUInt32(tmpKey, 0);
            key[1] = BitConverter.ToUInt32(tmpKey, 4);
            key[2] = BitConverter.ToUInt32(tmpKey, 8);
            key[3] = BitConverter.ToUInt32(tmpKey, 12);

            return DecryptString(pwBytes, key);
        }

        public static string DecryptString(byte[] pwBytes, uint[] key)
        {
            var e = new ASCIIEncoding();
            int pwLen = pwBytes.Length;
            // Decrypt works in place, so it gets a copy and the caller's encrypted bytes stay as they are.
            pwBytes = (byte[])pwBytes.Clone();
            Decrypt(ref pwBytes, ref pwLen, 0, key);
            int len = 0;
            // Stops at the first zero byte, which drops the padding; an 8-aligned password with no
            // zero is read to its end.
            foreach (byte b in pwBytes)
            {
                if (0 == b) break;
                ++len;
            }
            return e.GetString(pwBytes, 0, len);
        }

        public static string GetMD5HashFromFile(string fileName)
        {
            byte[] byteHash;
            using (FileStream file = File.OpenRead(fileName))
            using (var md5 = new MD5CryptoServiceProvider())
            {
                // Compute the hash value from the source file, read as a stream so that files
                // of 2 GB and more are hashed too, and return a string.
                byteHash = md5.ComputeHash(file);
            }
            var sOutput = new StringBuilder();
            for (int i = 0; i < byteHash.Length; i++)
            {
                // "x2" gives two lowercase hex digits per byte, so the 16-byte digest becomes 32
                // characters.
                sOutput.Append(byteHash[i].ToString("x2"));
            }

            return (sOutput.ToString());
        }
    }
}
