/*
 * Lists the Wi-Fi access points that each wireless interface can see, using WlanClient, and turns
 * every BSS entry into a read-only WiFiAccessPoint. Each entry carries the SSID text, a
 * colon-separated hex MAC, the RSSI, a channel computed from the centre frequency, and a flag for
 * whether its SSID matches the interface's current connection. GetWifiAccessPoints rescans on
 * every call by clearing and refilling one shared list, which it returns. A failed scan is logged,
 * and the list keeps whatever was added before the exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GalroFen.Utilities;

namespace GalroFen.Web.geo
{
    /// <summary>
    /// Fixed once built, because every field is set only in the public constructor.
    /// </summary>
    public class WiFiAccessPoint
    {
        private string m_SSID;
        private string m_macAddress;
        private int m_signalStrength;
        private int m_channel;
        private bool m_connected;

        private WiFiAccessPoint() { }

        public WiFiAccessPoint(string SSID, string macAddress, int signalStrength, int channel, bool connected)
        {
            m_SSID = SSID;
            m_macAddress = macAddress;
            m_signalStrength = signalStrength;
            m_channel = channel;
            m_connected = connected;
        }

        public string SSID { get { return m_SSID; } }
        public string MacAddress { get { return m_macAddress; } }
        public int SignalStrength { get { return m_signalStrength; } }
        public int Channel { get { return m_channel; } }
        public bool Connected { get { return m_connected; } }
    }

    public class Geolocation : IDisposable
    {
        private List<WiFiAccessPoint> m_wifiAccessPoints;
        private ClsTraceManaged m_clsTraceManaged;

        public Geolocation()
        {
            m_clsTraceManaged = new ClsTraceManaged();
            m_wifiAccessPoints = new List<WiFiAccessPoint>();
        }

        ~Geolocation()
        {
            Dispose(false);
        }

        public void Dispose() 
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }      
      
        public List<WiFiAccessPoint> GetWifiAccessPoints()
        {
            GetWifiData();
            return m_wifiAccessPoints;
        }

        /// <summary>
        /// Set after the trace object is disposed, so repeated Dispose calls and the finalizer
        /// release it only once.
        /// </summary>
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                this.m_clsTraceManaged.Dispose();
                this.disposedValue = true;
            }
        }

        /// <summary>
        /// Converts kHz to MHz by integer division, for example 2437000 to 2437, then maps that
        /// value to a channel.
        /// </summary>
        private static int ieee80211_frequencykHz_to_channel(uint freqkHz)
        {
            return ieee80211_frequency_to_channel((int)(freqkHz / 1000));
        }

        /// <summary>
        /// In the 2.4 GHz band 2437 gives (2437 - 2407) / 5 = 6, and 2484 is special-cased as 14.
        /// Above it, 5180 gives 5180 / 5 - 1000 = 36.
        /// </summary>
        private static int ieee80211_frequency_to_channel(int freq)
        {
            switch (freq)
            {
                case 2484:
                    return 14;
                case var _ when freq < 2484:
                    return (freq - 2407) / 5;
                default:
                    return freq / 5 - 1000;
            }
        }

        /// <summary>
        /// Decodes only the first SSIDLength bytes as UTF-8, since the buffer can be longer than
        /// the name.
        /// </summary>
        private static string SSIDtoString(Wlan.Dot11Ssid ssid)
        {
            return Encoding.UTF8.GetString(ssid.SSID, 0, (int)ssid.SSIDLength);
        }

        /// <summary>
        /// Returns false when either buffer is null, so a default SSID never matches. Otherwise the
        /// length fields must agree, and then the buffers are compared element by element.
        /// </summary>
        private static bool SSIDequal(Wlan.Dot11Ssid ssid1, Wlan.Dot11Ssid ssid2)
        {
            if (ssid1.SSID is null || ssid2.SSID is null || ssid1.SSIDLength != ssid2.SSIDLength)
            {
                return false;
            }
            return ssid1.SSID.SequenceEqual(ssid2.SSID);
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits joined by colons, for example {0x00, 0x1A,
        /// 0x2B} becomes "00:1A:2B". An empty array gives "".
        /// </summary>
        private static string FormatMACAddress(byte[] bytes)
        {
            string macAddress = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                macAddress += bytes[i].ToString("X2");
                if (i != bytes.Length - 1)
                    macAddress += ":";
            }
            return macAddress;
        }

        private void GetWifiData()
        {
            m_clsTraceManaged.Log("GetWifiData:", ClsTraceManaged.LoggingType.Informational);
            // Clearing first stops repeated calls from piling up entries in the shared list.
            m_wifiAccessPoints.Clear();

            try
            {
                WlanClient client = new WlanClient();
                foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
                {
                    // Stays default, with a null buffer, unless both the interface and its
                    // connection report Connected, so no entry is flagged as connected otherwise.
                    Wlan.Dot11Ssid currentSSID = default(Wlan.Dot11Ssid);
                    if (wlanIface.InterfaceState == Wlan.WlanInterfaceState.Connected && wlanIface.CurrentConnection.isState == Wlan.WlanInterfaceState.Connected)
                    {
                        currentSSID = wlanIface.CurrentConnection.wlanAssociationAttributes.dot11Ssid;
                    }
                    foreach (Wlan.WlanBssEntry wlanBssEntry in wlanIface.GetNetworkBssList())
                    {
                        string ssid = SSIDtoString(wlanBssEntry.dot11Ssid);
                        string macAddress = FormatMACAddress(wlanBssEntry.dot11Bssid);
                        int signalStrength = wlanBssEntry.rssi;
                        int channel = ieee80211_frequencykHz_to_channel(wlanBssEntry.chCenterFrequency);
                        WiFiAccessPoint wlanAccessPoint = new WiFiAccessPoint(ssid, macAddress, signalStrength, channel, SSIDequal(wlanBssEntry.dot11Ssid, currentSSID));
                        m_wifiAccessPoints.Add(wlanAccessPoint);
                    }
                }
            }
            catch (Exception ex)
            {
                m_clsTraceManaged.Log("Geolocation failed:", ClsTraceManaged.LoggingType.Error, ex.ToString());
            }
        }
    }
}
