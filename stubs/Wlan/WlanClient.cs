// STAND-IN: replaces the wrapper around the Windows Native Wifi API (Wlan, WlanClient) that
// geo/Geolocation.cs calls. These machines have no radio and no such API, so this reports only the
// interfaces, and their BSS entries, that a caller has attached to WlanClient.AttachedInterfaces:
// none by default. Only the members that Geolocation uses are here.
using System.Collections.Generic;

namespace GalroFen.Utilities
{
    public static class Wlan
    {
        public enum WlanInterfaceState
        {
            NotReady,
            Connected,
            Disconnected
        }

        public struct Dot11Ssid
        {
            public uint SSIDLength;
            public byte[] SSID;
        }

        public struct WlanAssociationAttributes
        {
            public Dot11Ssid dot11Ssid;
        }

        public struct WlanConnectionAttributes
        {
            public WlanInterfaceState isState;
            public WlanAssociationAttributes wlanAssociationAttributes;
        }

        public struct WlanBssEntry
        {
            public Dot11Ssid dot11Ssid;
            public byte[] dot11Bssid;
            public int rssi;
            // Centre frequency in kHz.
            public uint chCenterFrequency;
        }
    }

    public class WlanClient
    {
        public static readonly List<WlanInterface> AttachedInterfaces = new List<WlanInterface>();

        public WlanInterface[] Interfaces
        {
            get { return AttachedInterfaces.ToArray(); }
        }

        public class WlanInterface
        {
            public Wlan.WlanInterfaceState InterfaceState;
            public Wlan.WlanConnectionAttributes CurrentConnection;
            public readonly List<Wlan.WlanBssEntry> BssEntries = new List<Wlan.WlanBssEntry>();

            public Wlan.WlanBssEntry[] GetNetworkBssList()
            {
                return BssEntries.ToArray();
            }
        }
    }
}
