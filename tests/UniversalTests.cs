using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;
using Zenmevel.Universal;

public class UniversalTests
{
    [Fact]
    public void FIntArithmeticAndTruncationTowardZero()
    {
        FInt seven = 7;
        FInt two = 2;
        Assert.Equal(3, (seven / two).IntValue);
        Assert.Equal(3.5, (seven / two).ToDoubleNonSim());
        Assert.Equal(-3, ((FInt)(-7) / two).IntValue);
        Assert.Equal(14, (seven * two).IntValue);
        Assert.Equal(150, ((FInt)3 / (FInt)2 * 100).IntValue);
        Assert.True(two <= seven && seven >= two && two <= (FInt)2);
        Assert.False(seven <= two);
    }

    [Theory]
    [InlineData(0, 0, 1)]
    [InlineData(90, 1, 0)]
    [InlineData(180, 0, -1)]
    [InlineData(270, -1, 0)]
    public void SinAndCosAtRightAngles(int Degrees, int Sin, int Cos)
    {
        FInt radians = Mat.DegreesToRadiansF(Degrees);
        Assert.Equal((FInt)Sin, Mat.Sin(radians));
        Assert.Equal((FInt)Cos, Mat.Cos(radians));
        Assert.Equal(60000 * Sin, (60000 * Mat.Sin(radians)).IntValue);
    }

    [Fact]
    public void SerializationBuffersRoundTrip()
    {
        ZenmevelSerializationBuffer output = new ZenmevelSerializationBuffer();
        output.Add(-5);
        output.AddDelimiterAnd(0);
        output.AddDelimiterAnd(123456);
        ZenmevelDeserializationBuffer input = new ZenmevelDeserializationBuffer(output.ToString());
        Assert.Equal(-5, input.ReadInt32());
        Assert.Equal(0, input.ReadInt32());
        Assert.Equal(123456, input.ReadInt32());
    }

    [Fact]
    public void CompressorReadsGzipBase64()
    {
        string text = "Planet|0|Home|0|1\nÄ journal line\n";
        MemoryStream buffer = new MemoryStream();
        using (GZipStream gzip = new GZipStream(buffer, CompressionLevel.Optimal))
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            gzip.Write(bytes, 0, bytes.Length);
        }
        Assert.Equal(text, Compressor.DecompressStringGZip(Convert.ToBase64String(buffer.ToArray()), false));
    }
}
