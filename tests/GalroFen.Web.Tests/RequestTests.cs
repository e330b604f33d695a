/*
 * Checks the XML that the request classes build: the common parameters every request opens with,
 * how single parameters are formatted, and saving and reading a request file. Also checks reading
 * Result, Reason and the permission ticket from a reply, and which wrapper exceptions bad files
 * and bad XML raise.
 */
using System.IO;
using System.Linq;
using System.Xml;
using GalroFen.Web;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests run one at a time across the assembly because some rewrite the shared configuration file
/// and others fill the static WlanClient.AttachedInterfaces list.
/// </summary>
public class RequestTests
{
    internal static XmlElement Root(WebRequestBase request)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml(request.GetRequestString());
        return document.DocumentElement;
    }

    [Fact]
    public void EveryRequestStartsWithTheCommonParametersInOrder()
    {
        XmlElement root = Root(new WebActivation());

        // DefaultEmail is missing from the expected order because UserPrincipal.Current throws
        // here, so that parameter is left out.
        Assert.Equal("LicenseActivation", root.Name);
        // ComputerName is left out on a machine whose own name does not resolve.
        Assert.Equal(new[] { "Version", "Build", "TimeZone", "GeographicLocation", "Locale", "Username", "StoredEmailAddress", "StoredCustomerName", "StoredContactName", "MacAddress", "HDSerialNo" },
            root.ChildNodes.Cast<XmlNode>().Select(n => n.Name).Where(n => n != "ComputerName"));
        // Version and Build are the major and build numbers of the library's assembly version, and
        // TimeZone is the current UTC offset in whole minutes.
        Assert.Equal("1", root["Version"].InnerText);
        Assert.Equal("0", root["Build"].InnerText);
        Assert.Equal(((int)System.TimeZoneInfo.Local.GetUtcOffset(System.DateTime.Now).TotalMinutes).ToString(), root["TimeZone"].InnerText);
        Assert.Equal("owner@customer.example", root["StoredEmailAddress"].InnerText);
        Assert.Equal("Pat Owner", root["StoredContactName"].InnerText);
        Assert.Equal("AB12CD34", root["HDSerialNo"].InnerText);
    }

    [Fact]
    public void ParametersAreFormattedAsTheServerExpects()
    {
        WebActivation request = new WebActivation();
        request.AddServerCodeParam("aaaa-BBBBCCCCDDDDEEEEFFFF:AB-CD");
        request.AddLicenseCodeParam("L1");
        request.AddLockCodeTypeParam(255);
        request.AddLicenseCodeParam("L2");
        request.AddLockSelectorParam(255);
        request.AddDongleCodeParam(18446744073709551615);
        XmlElement root = Root(request);

        // The server code is split at ':' into one Servercode each. The 24-character part is
        // regrouped into dashed blocks of four with its case kept, and the short part loses its
        // dashes.
        Assert.Equal(new[] { "aaaa-BBBB-CCCC-DDDD-EEEE-FFFF", "ABCD" }, root.SelectNodes("Servercode").Cast<XmlNode>().Select(n => n.InnerText));
        Assert.Equal(new[] { "L1", "L2" }, root.SelectNodes("LicenceCodes/Codes").Cast<XmlNode>().Select(n => n.InnerText));
        // Both licence codes share one LicenceCodes element even though another parameter was
        // added between them.
        Assert.Single(root.SelectNodes("LicenceCodes"));
        Assert.Equal("FF", root["LockcodeType"].InnerText);
        // 255 is written as bare hex FF for the lock code type but as 0xFF for the lock selector;
        // the largest ulong is written in full decimal.
        Assert.Equal("0xFF", root["LockSelector"].InnerText);
        Assert.Equal("18446744073709551615", root["DongleCode"].InnerText);
    }

    [Fact]
    public void RequestSavedToFileReadsBackTheSame()
    {
        string path = Path.GetTempFileName();
        WebQuery query = new WebQuery();
        query.AddExpiryParam(new System.DateTime(2009, 12, 25, 13, 30, 0));
        query.AddLicenseCodeParam("L1");
        query.SaveRequest(path);

        WebQuery read = new WebQuery();
        read.ReadRequest(path);

        Assert.Equal(query.GetRequestString(), read.GetRequestString());
        // Only the expiry's date is kept, as yyyyMMdd. A request read from file can still be
        // extended: L2 joins the LicenceCodes element that came from the file.
        Assert.Equal("20091225", Root(read)["Expiry"].InnerText);
        read.AddLicenseCodeParam("L2");
        read.AddDongleCodeParam(7);
        Assert.Equal(new[] { "L1", "L2" }, Root(read).SelectNodes("LicenceCodes/Codes").Cast<XmlNode>().Select(n => n.InnerText));
        Assert.Equal("7", Root(read)["DongleCode"].InnerText);
        File.Delete(path);
    }

    [Fact]
    public void ResultReasonAndSuccessAreReadFromTheReply()
    {
        WebActivation activation = new WebActivation();
        Assert.Null(activation.GetResponse());

        activation.SetResponseString("<Licensing><Result Reason=\"Dongle unknown\">5</Result></Licensing>");
        // Only a Result of 2 counts as success. A reply with no Result gives -1 and an empty
        // reason, and GetResponse returns the reply text as it was set.
        Assert.Equal(5, activation.GetResult());
        Assert.Equal("Dongle unknown", activation.GetResultReason());
        Assert.False(activation.IsSuccess());

        activation.SetResponseString("<Licensing><Result>2</Result></Licensing>");
        Assert.True(activation.IsSuccess());
        Assert.Equal("", activation.GetResultReason());

        activation.SetResponseString("<Licensing />");
        Assert.Equal(-1, activation.GetResult());
        Assert.Equal("", activation.GetResultReason());
        Assert.Equal("<Licensing />", activation.GetResponse());
    }

    [Fact]
    public void PermissionTicketIsReadFromTheInitiateReply()
    {
        WebRevokeInitiate initiate = new WebRevokeInitiate();
        initiate.SetResponseString("<RevokationInitiateResult><Result>2</Result><PermissionTicket>PT-77</PermissionTicket></RevokationInitiateResult>");
        Assert.Equal("PT-77", initiate.GetPermissionTicket());

        initiate.SetResponseString("<RevokationInitiateResult><Result>4</Result></RevokationInitiateResult>");
        // With no PermissionTicket element the ticket is empty, not null.
        Assert.Equal("", initiate.GetPermissionTicket());
    }

    [Fact]
    public void BadFilesAndBadXmlSurfaceAsTheWrapperExceptions()
    {
        WebActivation activation = new WebActivation();
        // The library's own FileNotFoundException is named in full because the imported System.IO
        // has one of the same name, and Assert.Throws needs the exact type.
        Assert.Throws<GalroFen.Web.FileNotFoundException>(() => activation.ReadResults(Path.Combine(Path.GetTempPath(), "no-such-reply.xml")));
        Assert.Throws<ParseXmlException>(() => activation.SetResponseString("<Licensing><Result>"));
        Assert.Throws<WebRequestException>(() => activation.SaveResults(Path.Combine(Path.GetTempPath(), "no-such-folder", "reply.xml")));
    }
}
