/*
 * Checks Common's shared helpers against fixed inputs: big-endian byte fields, minute and second
 * offsets from its starting date, a salted SHA-512 hash, eight-byte PIN codes, a path read from
 * the registry, paths beside the library and a millisecond tick count. The registry test changes
 * the machine key and removes it again in finally.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using WiegandTool.Logic;
using Xunit;

namespace WiegandTool.Tests
{
    /// <summary>
    /// The shared helpers of Common: byte fields, dates, hash, PIN code, paths and clock.
    /// </summary>
    public class CommonTests
    {
        [Fact]
        public void ByteFieldsAreBigEndian()
        {
            // The leading 0xFF shows that reads start at the given offset.
            byte[] arr = { 0xFF, 0x01, 0x02, 0x03, 0x04 };
            Assert.Equal(0x01020304u, Common.ToUInt32(arr, 1));
            // Offset 1 over three bytes reads 01 02 03, so 0x04 is left out.
            Assert.Equal(0x010203u, Common.ToUInt24(arr, 1));
            Assert.Equal(new byte[] { 0x01, 0x02, 0x03, 0x04 }, Common.GetBytes(0x01020304u));
            Assert.Equal(new byte[] { 0x12, 0x34 }, Common.GetBytes((ushort)0x1234));
            // Only the low three bytes are kept, so the top byte 0x01 is dropped.
            Assert.Equal(new byte[] { 0x02, 0x03, 0x04 }, Common.GetBytesFromUint24(0x01020304u));
            Assert.Equal(new byte[] { 0x01, 0x02, 0x03 }, Common.GetRange(arr, 1, 3));
        }

        [Fact]
        public void DevicesCountFromTheStartOf2013()
        {
            Assert.Equal(new DateTime(2013, 1, 1), Common.StartingDate);
            Assert.Equal(new DateTime(2044, 1, 1), Common.MaxValidTo);
            Assert.Equal(new DateTime(2013, 1, 2), Common.GetTimeFromSeconds(86400));
            // One day is 1440 minutes, plus one minute gives 1441; the 59 seconds are dropped, not
            // rounded up.
            Assert.Equal(1441u, Common.GetMinutesFromStart(new DateTime(2013, 1, 2, 0, 1, 59)));
        }

        [Fact]
        public void HashIsSaltedSha512InBase64()
        {
            string hash = Common.GetHash("secret");
            byte[] unsalted = new SHA512Managed().ComputeHash(Encoding.Unicode.GetBytes("secret"));
            Assert.Equal(64, Convert.FromBase64String(hash).Length);
            Assert.Equal(hash, Common.GetHash("secret"));
            Assert.NotEqual(hash, Common.GetHash("secreT"));
            // The hash differs from plain SHA-512 of the UTF-16 text, so something else is hashed
            // with the input, yet equal input still gives equal output.
            Assert.NotEqual(Convert.ToBase64String(unsalted), hash);
        }

        [Fact]
        public void PinCodeIsAlwaysEightBytes()
        {
            Assert.Equal(new byte[] { (byte)'1', (byte)'2', (byte)'3', (byte)'4', 0, 0, 0, 0 }, Common.NormalizePinCode("1234"));
            // Text longer than eight characters is cut to its first eight bytes; shorter text is
            // padded with zero bytes.
            Assert.Equal(Encoding.UTF8.GetBytes("12345678"), Common.NormalizePinCode("123456789"));
        }

        [Fact]
        public void OpenOfficePathComesFromTheRegistry()
        {
            const string keyName = @"SOFTWARE\OpenOffice.org\UNO\InstallPath";
            // Removing the key first makes the null case hold even if an earlier run left it
            // behind.
            Registry.LocalMachine.DeleteSubKeyTree(keyName, false);
            Assert.Null(Common.OpenOfficeExcelPath);
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(keyName))
                    key.SetValue("", "/opt/openoffice/program");
                // The result is the key's default value joined with SWRITER.EXE.
                Assert.Equal(Path.Combine("/opt/openoffice/program", "SWRITER.EXE"), Common.OpenOfficeExcelPath);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(keyName, false);
            }
        }

        [Fact]
        public void PathsAreBesideTheLibrary()
        {
            string folder = Path.GetDirectoryName(typeof(Common).Assembly.Location);
            Assert.Equal(folder, Common.ApplicationRunPath);
            // The name keeps its stem and takes DeviceConfigurationFileExtension in the library
            // folder.
            Assert.Equal(Path.Combine(folder, "a" + Common.DeviceConfigurationFileExtension), Common.GetFullPath("a.dcf"));
        }

        [Fact]
        public void TickCountCountsMilliseconds()
        {
            long start = Common.TickCount;
            Thread.Sleep(50);
            // The wide upper bound allows for a slow or busy machine.
            Assert.InRange(Common.TickCount - start, 50, 5000);
        }
    }
}
