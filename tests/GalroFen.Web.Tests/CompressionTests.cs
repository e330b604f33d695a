/*
 * Pins Compression's text format to fixed examples, checks that DeCompress undoes Compress, and
 * checks which inputs are refused.
 */
using System;
using GalroFen.Web;
using Xunit;

public class CompressionTests
{
    [Fact]
    public void CompressesAsTheWorkedExamplesShow()
    {
        Assert.Equal("5;12+U", Compression.Compress("5,6,8,100"));
        Assert.Equal("0;+c&84", Compression.Compress("0,100,600"));
        // Entries that are not numbers are skipped, and empty input gives empty output.
        Assert.Equal("7;", Compression.Compress("x,7,y"));
        Assert.Equal("", Compression.Compress(""));
    }

    [Fact]
    public void DecompressReversesCompress()
    {
        // 5000 needs two '&' pairs, the first capped at 61*62.
        string codes = "1,2,64,251,5000,5001";
        Assert.Equal("1;1+0&31&z&Fb1", Compression.Compress(codes));
        Assert.Equal(codes, Compression.DeCompress(Compression.Compress(codes)));
        Assert.Equal("0,500", Compression.DeCompress("0;&amp;84"));
        Assert.Equal("", Compression.DeCompress(""));
    }

    [Fact]
    public void BadInputThrows()
    {
        // Assert.Throws matches the exact type, so each of these must raise a plain Exception.
        // Codes that do not strictly increase, text with no ';', a non-numeric start and a
        // dangling '&' are all refused.
        Assert.Throws<Exception>(() => Compression.Compress("5,4"));
        Assert.Throws<Exception>(() => Compression.Compress("5,5"));
        Assert.Throws<Exception>(() => Compression.DeCompress("512"));
        Assert.Throws<Exception>(() => Compression.DeCompress("x;12"));
        Assert.Throws<Exception>(() => Compression.DeCompress("5;1&"));
    }
}
