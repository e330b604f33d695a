/*
 * Each request class is driven through SendRequest against a local licensing server that the
 * static constructor starts once on port 8731, and the outcome is read back through IsSuccess,
 * GetResultReason and related getters. Several tests expect a refusal whose reason echoes the
 * request kind and the dongle or lock code that was sent. Others check the parsed notices, the
 * asynchronous Activate event, the exceptions raised for bad service URLs, and routing through a
 * proxy. The proxy and URL tests override settings inside AppSetting using-scopes.
 */
using System;
using System.Linq;
using System.Threading;
using GalroFen.StandIn;
using GalroFen.Utilities;
using GalroFen.Web;
using Xunit;

/// <summary>
/// Sends through the library to the stand-in server in stubs/, on the port that App.config names.
/// </summary>
public class ServiceTests
{
    /// <summary>
    /// Runs once, before any test first uses the class, so every test finds the server already
    /// listening.
    /// </summary>
    static ServiceTests()
    {
        LicensingServer.Start(8731);
    }

    [Fact]
    public void ActivationIsSentAndRefused()
    {
        WebActivation activation = new WebActivation();
        activation.AddDongleCodeParam(4242);
        activation.AddDongleCodeTypeParam(1);

        // SendRequest returns true even though the server refuses, so the bool reports the
        // exchange while IsSuccess reports the outcome.
        Assert.True(activation.SendRequest());

        Assert.False(activation.IsSuccess());
        // A refusal still carries a result code other than -1.
        Assert.NotEqual(-1, activation.GetResult());
        Assert.Contains("LicenseActivation", activation.GetResultReason());
        Assert.Contains("DongleCode 4242", activation.GetResultReason());
        Assert.StartsWith("<Licensing>", activation.GetResponse());
    }

    [Fact]
    public void KeyfileQueryIsSentAndRefused()
    {
        WebQuery query = new WebQuery();
        query.AddDongleCodeParam(77);
        query.AddExpiryParam(new DateTime(2027, 6, 30));

        query.SendRequest();

        Assert.False(query.IsSuccess());
        Assert.Contains("KeyfileUpdate", query.GetResultReason());
        Assert.Contains("DongleCode 77", query.GetResultReason());
    }

    [Fact]
    public void RevokeInitiateIsSentAndRefusedWithoutATicket()
    {
        WebRevokeInitiate initiate = new WebRevokeInitiate();
        initiate.AddLockCodeParam("9A-7F");

        initiate.SendRequest();

        Assert.False(initiate.IsSuccess());
        Assert.Contains("RevokationInitiate", initiate.GetResultReason());
        Assert.Contains("Lockcode 9A-7F", initiate.GetResultReason());
        // A refused initiate yields an empty permission ticket, not null.
        Assert.Equal("", initiate.GetPermissionTicket());
    }

    [Fact]
    public void RevokeVerifyIsSentWithItsTicketsAndRefused()
    {
        WebRevokeVerify verify = new WebRevokeVerify();
        verify.AddRevocationTicketParam("RT-1");
        verify.AddPermissionTicketParam("PT-1");
        verify.AddLockCodeParam("9A-7F");

        verify.SendRequest();

        Assert.False(verify.IsSuccess());
        Assert.Contains("RevokationVerify", verify.GetResultReason());
        Assert.Contains("Lockcode 9A-7F", verify.GetResultReason());
    }

    [Fact]
    public void NotificationsReturnTheNoticesOfTheLanguage()
    {
        Notifications notifications = new Notifications();
        notifications.AddLanguageParam("DE-de");
        notifications.AddProductDetails("Draw", new Version(2, 1, 300, 4), "20250101", "12", null, null, null, "3,4,5,70");
        // Optional product details may be null.
        notifications.AddProductDetails("Print", new Version(1, 0), null, null, null, null, null, null);

        notifications.SendRequest();

        Assert.True(notifications.IsSuccess());
        Notice[] notices = notifications.Notices().Cast<Notice>().ToArray();
        Assert.Equal(new[] { "Geplante Wartung", "Release 2.0" }, notices.Select(n => n.Title));
        Assert.StartsWith("Der Lizenzdienst", notices[0].Message);
        // The asserted string is how the request renders the comma-separated list passed as the
        // last argument for Draw.
        Assert.Contains("AC=\"3;11+3\"", notifications.GetRequestString());
    }

    [Fact]
    public void AsynchronousActivateRaisesItsCompletedEvent()
    {
        GalroFen.Web.CLSLicensing.CLSLicensing service = new GalroFen.Web.CLSLicensing.CLSLicensing();
        service.Url = ClsConfig.LicenseServiceURL;
        GalroFen.Web.CLSLicensing.ActivateCompletedEventArgs completed = null;
        ManualResetEvent done = new ManualResetEvent(false);
        // The handler stores the event args before signalling, so once WaitOne returns true,
        // completed is set.
        service.ActivateCompleted += (sender, e) => { completed = e; done.Set(); };

        // The request is encoded as ASCII and the reply decoded as UTF-8, then parsed by a fresh
        // WebActivation through SetResponseString.
        service.ActivateAsync(System.Text.Encoding.ASCII.GetBytes(new WebActivation().GetRequestString()));

        // The timeout keeps a missing event from hanging the run.
        Assert.True(done.WaitOne(TimeSpan.FromSeconds(30)));
        WebActivation reply = new WebActivation();
        reply.SetResponseString(System.Text.Encoding.UTF8.GetString(completed.Result));
        Assert.False(reply.IsSuccess());
        Assert.Contains("LicenseActivation", reply.GetResultReason());
    }

    [Fact]
    public void BadServiceUrlsSurfaceAsTheirExceptions()
    {
        // Each AppSetting overrides the setting only for its using-scope, so the second case
        // starts with only its own override in place.
        using (new AppSetting("LicenseServiceURL", "not a url"))
        {
            Assert.Throws<InvalidUrlException>(() => new WebActivation().SendRequest());
        }
        // A well-formed URL to a port with nothing listening raises LoadPageException, whereas a
        // malformed one raises InvalidUrlException.
        using (new AppSetting("LicenseServiceURL", "http://127.0.0.1:1/Public/Licensing/CLSLicensing.asmx"))
        {
            Assert.Throws<LoadPageException>(() => new WebActivation().SendRequest());
        }
    }

    [Fact]
    public void RequestsGoThroughTheConfiguredProxy()
    {
        // The proxy settings point at the local server, so the service host itself is never
        // contacted and a reason comes back only if the request goes through the proxy.
        using (new AppSetting("LicenseServiceURL", "http://licensing.vendor.example/Public/Licensing/CLSLicensing.asmx"))
        using (new AppSetting("ProxyServerName", "localhost"))
        using (new AppSetting("ProxyPortNumber", "8731"))
        {
            WebActivation activation = new WebActivation();
            activation.SendRequest();
            Assert.Contains("LicenseActivation", activation.GetResultReason());
        }
    }
}
