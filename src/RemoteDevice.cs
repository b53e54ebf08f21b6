using System;

namespace WiegandTool
{
    /// <summary>
    /// One device record as the controller stores a remote or card: a 10-byte record holding the
    /// big-endian memory index, serial number and valid-to minutes after Common.StartingDate.
    /// </summary>
    public class RemoteDevice
    {
        public RemoteDevice(byte[] arr, int index)
        {
            Index = Logic.Common.ToUInt16(arr, index);
            SerialNumber = Logic.Common.ToUInt32(arr, index + 2);
            ValidTo = Logic.Common.StartingDate.AddMinutes(Logic.Common.ToUInt24(arr, index + 6));
        }

        public UInt16 Index;
        public uint SerialNumber;
        public DateTime ValidTo;
    }
}
