/*
 * Callback signatures for device, raw-byte and parsed-transmission events, plus the two receiver
 * modes.
 */
using System.Collections.Generic;

namespace WiegandTool
{
    public delegate void KeeloqEvent(RemoteDevice device);
    public delegate void DataReceivedEvent(List<byte> bytes);
    public delegate void TransmissionEvent(Logic.Transmission transmission);

    public enum ReceiverMode { Keeloq, Daimonion }
}
