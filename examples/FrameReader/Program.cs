/*
 * Parses each command-line argument as one hex byte, builds a Transmission from the bytes and
 * prints the command and every decoded field that holds a value. Before printing, each field is
 * checked against its unset marker: null for the devices, the config byte and the time, 65535 for
 * the master index, zero for the group count and false for the removal flag.
 */
using System;
using System.Globalization;
using System.Linq;
using WiegandTool.Logic;

namespace WiegandTool.Examples
{
    /// <summary>
    /// Reads one controller frame given as hex bytes on the command line and prints what the
    /// library reads from it, one line each.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // Arguments are bare hex such as 1F, without a 0x prefix; a bad or over-FF argument
            // makes byte.Parse throw.
            Transmission t = new Transmission(args.Select(a => byte.Parse(a, NumberStyles.HexNumber)).ToList());
            Console.WriteLine("Command: " + t.Command);
            PrintDevice("RemoteDevice", t.RemoteDevice);
            PrintDevice("RemoteDevice2", t.RemoteDevice2);
            if (t.MasterDeviceIndex != 65535)
                Console.WriteLine("MasterDeviceIndex: " + t.MasterDeviceIndex);
            if (t.AdditionalConfigByte != null)
                Console.WriteLine("AdditionalConfigByte: " + t.AdditionalConfigByte);
            // A reply whose real count is zero is hidden as well.
            if (t.AccessGroupCount != 0)
                Console.WriteLine("AccessGroupCount: " + t.AccessGroupCount);
            if (t.DeviceRemoved)
                Console.WriteLine("DeviceRemoved: True");
            if (t.DeviceTime != null)
                Console.WriteLine("DeviceTime: " + t.DeviceTime.Value.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        private static void PrintDevice(string name, RemoteDevice device)
        {
            if (device != null)
                Console.WriteLine(name + ": index " + device.Index + ", serial number " + device.SerialNumber
                    + ", valid to " + device.ValidTo.ToString("yyyy-MM-dd HH:mm"));
        }
    }
}
