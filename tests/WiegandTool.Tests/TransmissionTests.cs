/*
 * Builds controller reply frames in memory and checks what Transmission decodes from them. Frame
 * zero-fills a buffer of the given length, puts the command at index 3 and the payload from index
 * 4, so each test chooses only the length, command and payload. The tests show that a field is
 * filled only for a matching command and frame length, and otherwise keeps its unset marker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WiegandTool.Logic;
using WiegandTool.Logic.Communication;
using Xunit;

namespace WiegandTool.Tests
{
    /// <summary>
    /// Reading the controller's reply frames through Transmission.
    /// </summary>
    public class TransmissionTests
    {
        /// <summary>
        /// Array.Copy throws if the payload is longer than length minus 4.
        /// </summary>
        private static Transmission Frame(int length, CommandType command, params byte[] payload)
        {
            byte[] bytes = new byte[length];
            bytes[3] = (byte)command;
            Array.Copy(payload, 0, bytes, 4, payload.Length);
            return new Transmission(bytes.ToList());
        }

        [Fact]
        public void CommandComesFromByteThreeAndShortFramesAreErrors()
        {
            DateTime before = DateTime.Now;
            Transmission t = Frame(12, CommandType.GetFirmwareVersion);
            Assert.Equal(CommandType.GetFirmwareVersion, t.Command);
            Assert.True(t.Received);
            Assert.InRange(t.Time, before, DateTime.Now);

            // A three-byte list is too short to decode, so the command at index 3 is never read
            // and Error is reported.
            Assert.Equal(CommandType.Error, new Transmission(new List<byte> { 0, 0, (byte)CommandType.GetTime }).Command);
        }

        [Fact]
        public void DeviceRecordsAreReadAtOffsetsFourAndFourteen()
        {
            // The first record decodes as index 0x0102, serial 0xA1B2C3D4 and 0x0005A0 = 1440
            // minutes, one day; the trailing 0xFF is the tenth byte, which the valid-to field does
            // not read.
            byte[] first = { 0x01, 0x02, 0xA1, 0xB2, 0xC3, 0xD4, 0x00, 0x05, 0xA0, 0xFF };
            // The second record gives index 7, serial 0x3039 = 12345 and 0x3C = 60 minutes.
            byte[] second = { 0x00, 0x07, 0x00, 0x00, 0x30, 0x39, 0x00, 0x00, 0x3C, 0x00 };
            Transmission t = Frame(28, CommandType.Get2Devices, first.Concat(second).ToArray());

            Assert.Equal(0x0102, t.RemoteDevice.Index);
            Assert.Equal(0xA1B2C3D4u, t.RemoteDevice.SerialNumber);
            Assert.Equal(Common.StartingDate.AddMinutes(0x05A0), t.RemoteDevice.ValidTo);
            Assert.Equal(7, t.RemoteDevice2.Index);
            Assert.Equal(12345u, t.RemoteDevice2.SerialNumber);
            Assert.Equal(Common.StartingDate.AddHours(1), t.RemoteDevice2.ValidTo);

            Transmission single = Frame(28, CommandType.GetDevice, first);
            Assert.Equal(0xA1B2C3D4u, single.RemoteDevice.SerialNumber);
            Assert.Null(single.RemoteDevice2);
            // Get2Devices in a 12-byte frame decodes no device.
            Assert.Null(Frame(12, CommandType.Get2Devices).RemoteDevice);
        }

        [Fact]
        public void OneValueRepliesNeedTwelveBytesAndTheirCommand()
        {
            // Byte 4 alone is the config byte, while bytes 4 and 5 read big-endian form 0x1234 as
            // the master index.
            Transmission config = Frame(12, CommandType.GetMasterIndex, 0x12, 0x34);
            Assert.Equal((byte)0x12, config.AdditionalConfigByte);
            Assert.Equal(0x1234, config.MasterDeviceIndex);
            Assert.Equal(0, config.AccessGroupCount);
            Assert.False(config.DeviceRemoved);
            Assert.Equal(5, Frame(12, CommandType.GetAccessGroupAndRangeCount, 5).AccessGroupCount);
            Assert.True(Frame(12, CommandType.RemoveDevice).DeviceRemoved);

            // One byte more than 12 leaves each field unset, even for a command that would set it.
            Transmission longer = Frame(13, CommandType.RemoveDevice, 0x12, 0x34);
            Assert.Equal(65535, longer.MasterDeviceIndex);
            Assert.Null(longer.AdditionalConfigByte);
            Assert.False(longer.DeviceRemoved);
        }

        [Fact]
        public void DeviceTimeIsSecondsAfterStartingDate()
        {
            // 86400 seconds after the starting date is exactly one day.
            Assert.Equal(new DateTime(2013, 1, 2), Frame(12, CommandType.GetTime, Common.GetBytes(86400u)).DeviceTime);
            // Only GetTime fills DeviceTime, so SetTime with the same bytes leaves it null.
            Assert.Null(Frame(12, CommandType.SetTime, Common.GetBytes(86400u)).DeviceTime);
        }

        [Fact]
        public void EqualityComparesRawBytesOnly()
        {
            Transmission a = Frame(12, CommandType.Confirm, 1);
            Transmission b = Frame(12, CommandType.Confirm, 1);
            // A five-second difference in Time does not affect equality.
            b.Time = a.Time.AddSeconds(5);
            Assert.True(a.Equals(b));
            Assert.False(a.Equals(Frame(12, CommandType.Confirm, 2)));
            Assert.False(a.Equals(Frame(13, CommandType.Confirm, 1)));
            Assert.False(a.Equals(null));
        }
    }
}
