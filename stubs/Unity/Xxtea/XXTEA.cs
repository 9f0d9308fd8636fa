// Stand-in for the XXTEA library (Xxtea.XXTEA): Corrected Block TEA over 32-bit little-endian words, the byte length kept in a last word, with Base64 helpers.
using System;
using System.Linq;
using System.Text;

namespace Xxtea
{
    public static class XXTEA
    {
        const uint Delta = 0x9E3779B9;

        public static string EncryptToBase64String(string data, string key) =>
            Convert.ToBase64String(Encrypt(Encoding.UTF8.GetBytes(data), Encoding.UTF8.GetBytes(key)));

        public static byte[] DecryptBase64String(string data, string key)
        {
            try { return Decrypt(Convert.FromBase64String(data), Encoding.UTF8.GetBytes(key)); }
            catch (FormatException) { return null; }
        }

        public static string DecryptBase64StringToString(string data, string key)
        {
            var bytes = DecryptBase64String(data, key);
            return bytes == null ? null : Encoding.UTF8.GetString(bytes);
        }

        public static bool IsBase64Character(string data) =>
            !string.IsNullOrEmpty(data) && data.All(c => c is >= 'A' and <= 'Z' or >= 'a' and <= 'z' or >= '0' and <= '9' or '+' or '/' or '=');

        static byte[] Encrypt(byte[] data, byte[] key) =>
            data.Length == 0 ? data : ToBytes(Encrypt(ToWords(data, true), ToWords(FixKey(key), false)), false);

        static byte[] Decrypt(byte[] data, byte[] key)
        {
            if (data.Length == 0) return data;
            if (data.Length % 4 != 0 || data.Length < 8) return null;
            return ToBytes(Decrypt(ToWords(data, false), ToWords(FixKey(key), false)), true);
        }

        static byte[] FixKey(byte[] key)
        {
            var fixedKey = new byte[16];
            Array.Copy(key, fixedKey, Math.Min(16, key.Length));
            return fixedKey;
        }

        static uint[] ToWords(byte[] b, bool withLength)
        {
            int n = (b.Length + 3) / 4;
            var v = new uint[withLength ? n + 1 : n];
            for (int i = 0; i < b.Length; i++) v[i >> 2] |= (uint)b[i] << ((i & 3) << 3);
            if (withLength) v[n] = (uint)b.Length;
            return v;
        }

        static byte[] ToBytes(uint[] v, bool withLength)
        {
            long n = v.Length << 2;
            if (withLength)
            {
                long m = v[v.Length - 1];
                n -= 4;
                if (m < n - 3 || m > n) return null;
                n = m;
            }
            var b = new byte[n];
            for (int i = 0; i < n; i++) b[i] = (byte)(v[i >> 2] >> ((i & 3) << 3));
            return b;
        }

        static uint MX(uint sum, uint y, uint z, int p, uint e, uint[] k) =>
            ((z >> 5 ^ y << 2) + (y >> 3 ^ z << 4)) ^ ((sum ^ y) + (k[(p & 3) ^ (int)e] ^ z));

        static uint[] Encrypt(uint[] v, uint[] k)
        {
            int n = v.Length;
            uint z = v[n - 1], sum = 0;
            for (int rounds = 6 + 52 / n; rounds > 0; rounds--)
            {
                sum += Delta;
                uint e = sum >> 2 & 3;
                for (int p = 0; p < n; p++) z = v[p] += MX(sum, v[(p + 1) % n], z, p, e, k);
            }
            return v;
        }

        static uint[] Decrypt(uint[] v, uint[] k)
        {
            int n = v.Length, rounds = 6 + 52 / n;
            uint y = v[0], sum = (uint)rounds * Delta;
            for (; rounds > 0; rounds--, sum -= Delta)
            {
                uint e = sum >> 2 & 3;
                for (int p = n - 1; p >= 0; p--) y = v[p] -= MX(sum, y, v[(p + n - 1) % n], p, e, k);
            }
            return v;
        }
    }
}
