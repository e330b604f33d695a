/*
 * Checks how Notice reads its fields from a Notice element and which defaults it falls back to
 * when fields are missing or malformed. Also checks that a notice taken from a Notifications reply
 * is saved under its UniqueID in the licence folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using GalroFen.Web;
using Xunit;

public class NoticeTests
{
    /// <summary>
    /// Builds a Notice straight from XML through SetResponseNode, with no request sent.
    /// </summary>
    private static Notice FromXml(string xml)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml(xml);
        Notice notice = new Notice();
        notice.SetResponseNode(document.DocumentElement);
        return notice;
    }

    [Fact]
    public void NoticeFieldsAreRead()
    {
        Notice notice = FromXml("<Notice><UniqueID>N1</UniqueID><Type>3</Type><Title>Update</Title>"
            + "<Message>Read <b>this</b> &amp; more</Message><Url>https://support.vendor.example/n1</Url><Product>2</Product>"
            + "<Expiry><Date><From Format=\"yyyyMMdd\">20260101</From><To Format=\"dd/MM/yyyy\">31/12/2027</To></Date>"
            + "<Version><From>1.2</From><To>3.4.5</To></Version><Build><From>100</From><To>250</To></Build></Expiry>"
            + "<Frequency>48</Frequency><DisplayOnce>TRUE</DisplayOnce><Locale>en-GB</Locale></Notice>");

        Assert.Equal("N1", notice.UniqueID);
        Assert.Equal(3, notice.Type);
        Assert.Equal("Update", notice.Title);
        // The message keeps its inner markup and entities exactly as written, rather than the
        // decoded text.
        Assert.Equal("Read <b>this</b> &amp; more", notice.Message);
        Assert.Equal("https://support.vendor.example/n1", notice.MessageUrl);
        Assert.Equal(2, (int)notice.Product);
        // Each date is parsed with the pattern in its Format attribute, and Frequency counts
        // hours.
        Assert.Equal(new DateTime(2026, 1, 1), notice.ExpiryStartDate);
        Assert.Equal(new DateTime(2027, 12, 31), notice.ExpiryEndDate);
        Assert.Equal(new Version(1, 2), notice.VersionFrom);
        Assert.Equal(new Version(3, 4, 5), notice.VersionTo);
        Assert.Equal(100m, notice.BuildFrom);
        Assert.Equal(250m, notice.BuildTo);
        Assert.Equal(TimeSpan.FromHours(48), notice.DisplayFrequency);
        Assert.True(notice.DisplayOnce);
        Assert.Equal("en-GB", notice.Locale.Name);
    }

    [Fact]
    public void MissingOrBadFieldsFallBackToTheirDefaults()
    {
        // Here the From date has no Format attribute and is not taken, and DisplayOnce accepts
        // TRUE but not yes.
        Notice notice = FromXml("<Notice><UniqueID>N2</UniqueID><Expiry><Date><From>20260101</From></Date></Expiry><DisplayOnce>yes</DisplayOnce></Notice>");

        Assert.Equal(0, notice.Type);
        Assert.Equal("", notice.Title);
        Assert.Equal("", notice.MessageUrl);
        Assert.Equal(0, (int)notice.Product);
        Assert.Equal(DateTime.MinValue, notice.ExpiryStartDate);
        // A missing end date, version or build falls back to the widest bound: DateTime.MaxValue,
        // Notice.MaxVersion and 9999.
        Assert.Equal(DateTime.MaxValue, notice.ExpiryEndDate);
        Assert.Equal(new Version(0, 0), notice.VersionFrom);
        Assert.Equal(Notice.MaxVersion, notice.VersionTo);
        Assert.Equal(0m, notice.BuildFrom);
        Assert.Equal(9999m, notice.BuildTo);
        Assert.Equal(TimeSpan.FromHours(24), notice.DisplayFrequency);
        Assert.False(notice.DisplayOnce);
        Assert.Null(notice.Locale);
    }

    [Fact]
    public void NoticeFromAResponseIsSavedAsItsOwnFileInTheLicenceFolder()
    {
        Notifications notifications = new Notifications();
        notifications.SetResponseString("<NotificationResponse><Result>2</Result>"
            + "<Notice><UniqueID>spring-2027</UniqueID><Title>Spring release</Title></Notice>"
            + "<Notice><UniqueID>../x</UniqueID><Title>Escaping</Title></Notice></NotificationResponse>");
        Notice[] notices = notifications.Notices().Cast<Notice>().ToArray();

        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        // FileLocation reads the configuration file on every call, so the setting takes effect at
        // once; disposing restores the previous value before the saved file is read back.
        using (new AppSetting("LicenseFolder", folder))
        {
            notices[0].SaveToFile();
            // A UniqueID that leads out of the folder is refused with InvalidDataException, and
            // the single-entry check below shows nothing was written for it.
            Assert.Throws<InvalidDataException>(() => notices[1].SaveToFile());
        }

        Notice saved = new Notice();
        saved.ReadResults(Path.Combine(folder, "spring-2027.ClsMsg"));
        Assert.Equal("Spring release", saved.Title);
        Assert.Single(Directory.GetFileSystemEntries(folder));
        Directory.Delete(folder, true);
    }
}
