using System.IO;
using GrassTrack.Serial_Classes;
using Xunit;

namespace GrassTrack.Tests
{
    [Collection("GrassTrack")]
    public class FarmWalkTests
    {
        [Fact]
        public void CsvCellsWithCommasQuotesAndLineBreaksSurviveARoundTrip()
        {
            string file = Path.GetTempFileName();
            CSVRow written = new CSVRow { "plain", "a, b", "say \"hi\"", "line\r", "" };
            using (CSVFileWriter writer = new CSVFileWriter(file))
            {
                writer.WriteRow(written);
                writer.WriteRow(new CSVRow { "next" });
            }

            CSVRow read = new CSVRow();
            using (CSVFileReader reader = new CSVFileReader(file))
            {
                Assert.True(reader.ReadRow(read));
                Assert.Equal(written, read);
                Assert.True(reader.ReadRow(read));
                Assert.Equal(new[] { "next" }, read);
                Assert.False(reader.ReadRow(read));
            }
            File.Delete(file);
        }
    }
}
