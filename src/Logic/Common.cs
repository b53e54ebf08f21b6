/*
 * Shared static helpers cover big-endian packing and unpacking of 16-, 24- and 32-bit values,
 * inclusive byte slicing, time conversion against a fixed 2013-01-01 start date, salted SHA-512
 * password hashing, fixed-width PIN encoding and file path lookups. Each GetBytes variant is the
 * inverse of the ToUInt reader of the same width, so values written with one read back unchanged
 * with the other. The time helpers all count seconds or minutes from StartingDate. The only shared
 * state is the salt and the configuration file extension.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Reflection;
using Microsoft.Win32;
using System.IO;
using System.Security.Cryptography;

namespace WiegandTool.Logic
{
    public class Common
    {
        public static long TickCount
        {
            get
            {
                // Ticks are 100 ns units, so dividing by 10,000 ticks per millisecond gives
                // wall-clock milliseconds.
                return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
            }
        }

        public static DateTime GetTimeFromSeconds(uint secondsFromStart)
        {
            return StartingDate.AddSeconds(secondsFromStart);
        }

        public static DateTime StartingDate
        {
            get
            {
                return new DateTime(2013, 1, 1);
            }
        }

        public static DateTime MaxValidTo
        {
            get
            {
                 return new DateTime(2044, 1, 1);
            }
        }

        public static uint GetMinutesFromStart(DateTime date)
        {
            // The cast drops fractional minutes: a date one day after StartingDate gives 1440.
            return (uint)(date - StartingDate).TotalMinutes;
        }

        public static uint ToUInt32(byte[] arr, int index)
        {
            // Folds four bytes most significant first, so {0x01,0x02,0x03,0x04} gives 0x01020304;
            // index+3 must lie inside the array.
            uint result = 0;
            for (int y = index; y < index + 4; y++)
            {
                result = result << 8;
                result = result + arr[y];
            }
            return result;
        }

        public static uint ToUInt24(byte[] arr, int index)
        {
            // Same big-endian fold over three bytes, so the result never exceeds 0xFFFFFF.
            uint result = 0;
            for (int y = index; y < index + 3; y++)
            {
                result = result << 8;
                result = result + arr[y];
            }
            return result;
        }

        public static byte[] GetBytes(uint value)
        {
            List<byte> arr = new List<byte>();
            // Most significant byte first, the inverse of ToUInt32: 0x01020304 yields {1,2,3,4}.
            arr.Add((byte)(value >> 24));
            arr.Add((byte)(value >> 16));
            arr.Add((byte)(value >> 8));
            arr.Add((byte)(value >> 0));
            return arr.ToArray();
        }

        public static byte[] GetBytesFromUint24(uint value)
        {
            List<byte> arr = new List<byte>();
            // The top byte is dropped, so bits above 0xFFFFFF are lost and ToUInt24 reads back
            // only the low 24 bits.
            arr.Add((byte)(value >> 16));
            arr.Add((byte)(value >> 8));
            arr.Add((byte)(value >> 0));
            return arr.ToArray();
        }


        public static byte[] GetBytes(ushort value)
        {
            List<byte> arr = new List<byte>();
            arr.Add((byte)(value >> 8));
            arr.Add((byte)value);
            return arr.ToArray();
        }

        internal static ushort ToUInt16(byte[] value, int index)
        {
            ushort result = value[index];
            result = (ushort)(result << 8);
            result = (ushort)(result + value[index + 1]);
            return result;
        }

        public static byte[] GetRange(byte[] source, int startIndex, int stopIndex)
        {
            List<byte> arr = new List<byte>();
            // stopIndex is inclusive: 2 to 4 returns three bytes, and a stop below the start
            // returns an empty array.
            for (int y = startIndex; y <= stopIndex; y++)
                arr.Add(source[y]);
            return arr.ToArray();
        }

        public static string OpenOfficeExcelPath
        {
            get
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\OpenOffice.org\UNO\InstallPath", false))
                {
                    // A missing key or an empty default value yields null rather than a path.
                    if (key == null)
                        return null;
                    string val = (string)key.GetValue("");
                    if (val == null)
                        return null;
                    else
                        return System.IO.Path.Combine(val, "SWRITER.EXE");
                }
            }
        }

        public static string GetHash(string password)
        {
            SHA512Managed sha512 = new SHA512Managed();
            List<byte> saltedPassword = new List<byte>();
            // Password and salt are both encoded as UTF-16 and hashed together, so a given
            // password always produces the same 88-character Base64 string.
            saltedPassword.AddRange(System.Text.Encoding.Unicode.GetBytes(password));
            saltedPassword.AddRange(System.Text.Encoding.Unicode.GetBytes(HashSalt));
            byte[] hash =  sha512.ComputeHash(saltedPassword.ToArray());
            return Convert.ToBase64String(hash);
        }

        public static string ApplicationRunPath
        {
            get
            {
                string file = System.Reflection.Assembly.GetExecutingAssembly().Location;
                return System.IO.Path.GetDirectoryName(file);
            }
        }

        public static string GetFullPath(string fileName)
        {
            return Path.Combine(ApplicationRunPath, fileName);
        }

        /// <summary>
        /// Appended after every password before hashing; changing it changes every resulting hash.
        /// </summary>
        private static string HashSalt = "HASH_SALT_PLACEHOLDER";

        public static string DeviceConfigurationFileExtension = ".dcf";

        public static byte[] NormalizePinCode(string text)
        {
            byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(text);
            byte[] destArray = new byte[8];
            // Shorter input is zero-padded and longer input truncated to exactly 8 bytes, so
            // "1234" becomes 31 32 33 34 00 00 00 00.
            Array.Copy(inputBytes, destArray, Math.Min(8, inputBytes.Length));
            return destArray;
        }
    }
}
