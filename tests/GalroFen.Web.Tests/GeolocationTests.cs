using System.Linq;
using System.Text;
using System.Xml;
using GalroFen.Utilities;
using GalroFen.Web;
using GalroFen.Web.geo;
using Xunit;

public class GeolocationTests
{
    private static Wlan.Dot11Ssid Ssid(string name)
    {
        // SSIDs travel in a fixed 32-byte buffer with a separate length, as in 802.11; these names
        // are ASCII, so the character count equals the byte count.
        byte[] buffer = new byte[32];
        Encoding.UTF8.GetBytes(name, 0, name.Length, buffer, 0);
        return new Wlan.Dot11Ssid { SSID = buffer, SSIDLength = (uint)name.Length };
    }

    [Fact]
    public void AccessPointsAreScannedAndPutIntoTheRequest()
    {
        WlanClient.WlanInterface wlan = new WlanClient.WlanInterface();
        wlan.InterfaceState = Wlan.WlanInterfaceState.Connected;
        wlan.CurrentConnection.isState = Wlan.WlanInterfaceState.Connected;
        wlan.CurrentConnection.wlanAssociationAttributes.dot11Ssid = Ssid("Home");
        wlan.BssEntries.Add(new Wlan.WlanBssEntry { dot11Ssid = Ssid("Cafe"), dot11Bssid = new byte[] { 0x00, 0x1A, 0x2B, 0x3C, 0x4D, 0xFE }, rssi = -71, chCenterFrequency = 2437000 });
        wlan.BssEntries.Add(new Wlan.WlanBssEntry { dot11Ssid = Ssid("Home"), dot11Bssid = new byte[] { 0x0A, 0xFF, 0, 0, 0, 1 }, rssi = -40, chCenterFrequency = 5180000 });
        WlanClient.AttachedInterfaces.Add(wlan);
        try
        {
            var points = new Geolocation().GetWifiAccessPoints();

            // Channels come from the centre frequency: 2437000 kHz is 2437 MHz, channel 6, and
            // 5180000 kHz is channel 36. Only Home, the interface's current SSID, is marked
            // connected, and MAC bytes become upper-case, zero-padded hex pairs.
            Assert.Equal(new[] { "Cafe|00:1A:2B:3C:4D:FE|-71|6|False", "Home|0A:FF:00:00:00:01|-40|36|True" },
                points.Select(p => p.SSID + "|" + p.MacAddress + "|" + p.SignalStrength + "|" + p.Channel + "|" + p.Connected));

            WebActivation request = new WebActivation();
            request.AddGeolocationParam(points);
            XmlElement ap = (XmlElement)RequestTests.Root(request).SelectSingleNode("Wifi/AP[2]");
            Assert.Equal("Home", ap["SSID"].InnerText);
            Assert.Equal("0A:FF:00:00:00:01", ap["MacAddress"].InnerText);
            Assert.Equal("-40", ap["Signal"].InnerText);
            Assert.Equal("36", ap["Channel"].InnerText);
            Assert.Equal("True", ap["Connected"].InnerText);
        }
        finally
        {
            // The list is static and shared by every WlanClient, so it is emptied even when an
            // assertion fails.
            WlanClient.AttachedInterfaces.Clear();
        }
    }
}
