/*
 * Numeric codes for the single command byte that Transmission reads from offset 3 of each frame;
 * the values run consecutively from 0x01 to 0x1F.
 */
namespace WiegandTool.Logic.Communication
{
    public enum CommandType
    {
        None = 0,
        GetMemoryStatus = 0x01,
        GetDevice = 0x02,
        GetRelayConfig = 0x03,
        RemoveDevice = 0x04,
        StoreDevice = 0x05,
        StoreRelayConfig = 0x06,
        ClearMemory = 0x07,
        RunRelay = 0x08,
        Confirm = 0x09,
        /// <summary>
        /// Transmission also assigns Error to frames too short to carry a command byte.
        /// </summary>
        Error = 0x0A,
        Event = 0x0B,
        GetDevicesChecksum = 0x0C,
        GetFirmwareVersion = 0x0D,
        /// <summary>
        /// Replies with this code are the only ones whose second device record Transmission
        /// decodes.
        /// </summary>
        Get2Devices = 0x0E,
        GetMasterIndex = 0x0F,
        SetMasterIndex = 0x10,
        SetAdditionalConfig = 0x11,
        GetAdditionalConfig = 0x12,
        SetEncryptionCode = 0x13,
        GetEventById = 0x14,
        GetTime = 0x15,
        SetTime = 0x16,
        GetAccessRange = 0x17,
        SetAccessRange = 0x18,
        GetAccessGroupAndRangeCount = 0x19,
        GetAccessGroupData = 0x1A,
        SetAccessGroupData = 0x1B,
        GetAccessDataChecksum = 0x1C,
        ClearEventLog = 0x1D,
        SetPinCode = 0x1E,
        UnlockPairDevices = 0x1F,
    }

}
