/*
 * Checks CleaningFile in both directions. Features added to a request are grouped into one
 * Configuration element per server code. A reply saved to a file and read back gives the server
 * name and one FeatureData per Feature element, each carrying its Configuration's server code.
 */
using System.IO;
using System.Linq;
using System.Xml;
using GalroFen.Web;
using Xunit;

public class CleaningFileTests
{
    [Fact]
    public void FeaturesOfOneServerShareOneConfiguration()
    {
        CleaningFile cleaning = new CleaningFile();
        // This code and the dashed one given for Print name the same server, so both features end
        // up in the first Configuration, which carries the dashed form; the code with a different
        // grouping makes the second Configuration.
        cleaning.AddFeature(new CleaningFile.FeatureData("AAAABBBBCCCCDDDDEEEEFFFF", "Draw", "2.1"));
        cleaning.AddFeature(new CleaningFile.FeatureData("1111222233334444-5555-6666", "Draw", "2.1"));
        cleaning.AddFeature(new CleaningFile.FeatureData("AAAA-BBBB-CCCC-DDDD-EEEE-FFFF", "Print", "1.0"));
        XmlElement root = RequestTests.Root(cleaning);

        XmlNodeList configurations = root.SelectNodes("Configuration");
        Assert.Equal(2, configurations.Count);
        Assert.Equal("AAAA-BBBB-CCCC-DDDD-EEEE-FFFF", ((XmlElement)configurations[0]).GetAttribute("Servercode"));
        Assert.Equal(new[] { "Draw", "Print" }, configurations[0].ChildNodes.Cast<XmlElement>().Select(e => e.GetAttribute("Name")));
    }

    [Fact]
    public void ReplySavedToFileGivesServerNameAndFeatures()
    {
        string path = Path.GetTempFileName();
        CleaningFile written = new CleaningFile();
        written.SetResponseString("<CleanRequest><ServerName>LICSRV</ServerName>"
            + "<Configuration Servercode=\"AAAABBBBCCCCDDDDEEEEFFFF\"><Feature Name=\"Draw\" Version=\"2.1\" /><Feature Name=\"Print\" Version=\"1.0\" /></Configuration>"
            + "<Configuration Servercode=\"1111\"><Feature Name=\"Scan\" Version=\"3\" /></Configuration></CleanRequest>");
        written.SaveResults(path);

        CleaningFile read = new CleaningFile();
        read.ReadResults(path);
        CleaningFile.FeatureData[] features = read.Features().Cast<CleaningFile.FeatureData>().ToArray();

        Assert.Equal("LICSRV", read.GetServerName());
        // The reply's undashed server code comes back regrouped with dashes, while the short code
        // 1111 is kept as it is.
        Assert.Equal(new[] { "AAAA-BBBB-CCCC-DDDD-EEEE-FFFF:Draw:2.1", "AAAA-BBBB-CCCC-DDDD-EEEE-FFFF:Print:1.0", "1111:Scan:3" },
            features.Select(f => f.Servercode + ":" + f.Name + ":" + f.Version));
        File.Delete(path);
    }
}
