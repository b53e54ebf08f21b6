/*
 * Wraps one received byte frame, records its arrival time and reads the command code from byte 3.
 * Typed properties decode the payload from offset 4 only when the frame length (12 or 28 bytes),
 * and for some properties the command, match. Otherwise they return null, zero, false or
 * UInt16.MaxValue. Equality compares the raw bytes only.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WiegandTool.Logic
{
    public class Transmission : IEquatable<Transmission>
    {
        public Transmission()
        {
            // Only Received is set; ReceivedBytes and Time keep their defaults.
            Received = false;
        }

        public Transmission(List<byte> rxBuffer)
        {
            Time = DateTime.Now;
            // ToArray copies the buffer, so later changes to rxBuffer do not affect this frame.
            ReceivedBytes = rxBuffer.ToArray();
            Received = true;

            // Frames of three bytes or fewer cannot hold a command byte and are tagged Error.
            if (rxBuffer.Count > 3)
                Command = (Communication.CommandType)rxBuffer[3];
            else
                Command = Communication.CommandType.Error;
        }

        public byte[] ReceivedBytes { get; set; }
        public bool Received;

        public Communication.CommandType Command;

        public DateTime Time;

        public byte? AdditionalConfigByte
        {
            get
            {
                // Any 12-byte frame qualifies, whatever its command.
                if (ReceivedBytes.Length == 12)
                {
                    return ReceivedBytes[4];
                }
                else
                    return null;
            }
        }

        public RemoteDevice RemoteDevice { get
            {
                if (ReceivedBytes.Length == 28)
                {
                    return new RemoteDevice(ReceivedBytes, 4);
                }
                else
                    return null;
            }
        }

        public UInt16 MasterDeviceIndex
        {
            get
            {
                // Big-endian bytes 4 and 5, so 0x01,0x02 gives 258; MaxValue signals a frame of
                // another length.
                if (ReceivedBytes.Length == 12)
                    return (UInt16)((ReceivedBytes[4] << 8) + ReceivedBytes[5]);
                else
                    return UInt16.MaxValue;
            }
        }


        public RemoteDevice RemoteDevice2
        {
            get
            {
                // The second device record of a Get2Devices reply starts at offset 14.
                if ((ReceivedBytes.Length == 28) && (Command == Communication.CommandType.Get2Devices))
                {
                    return new RemoteDevice(ReceivedBytes, 14);
                }
                else
                    return null;
            }
        }

        public bool DeviceRemoved
        {
            get
            {
                if ((Command == Communication.CommandType.RemoveDevice) && (ReceivedBytes.Length == 12))
                    return true;
                else
                    return false;
            }
        }

        public DateTime? DeviceTime
        {
            get
            {
                // Only the command is checked; bytes 4 to 7 are big-endian seconds from
                // 2013-01-01, so 86400 gives 2013-01-02.
                if (Command == Communication.CommandType.GetTime)
                {
                    return Common.StartingDate.AddSeconds(Common.ToUInt32(ReceivedBytes, 4));
                }
                else return null;
            }
        }


        public int AccessGroupCount
        {
            get
            {
                if ((ReceivedBytes.Length == 12 && Command == Communication.CommandType.GetAccessGroupAndRangeCount))
                {
                    return ReceivedBytes[4];
                }
                else return 0;
            }
        }


        public bool Equals(Transmission other)
        {
            if (other == null)
                return false;

            // Time, Command and Received are ignored; two frames are equal when their bytes match
            // exactly.
            if (ReceivedBytes.Length != other.ReceivedBytes.Length)
                return false;

            for (int i = 0; i < ReceivedBytes.Length; i++)
                if (ReceivedBytes[i] != other.ReceivedBytes[i])
                    return false;

            return true;
        }
    }
}
