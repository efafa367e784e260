using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using JS.Common.Core.Csv;
using Xunit;

namespace Common.Tests
{
    public class CsvTests : IDisposable
    {
        private const string Content =
            "Name,Note,Count\n" +
            "apple,\"red, round\",3\n" +
            "\n" +
            "pear,\"say \"\"hi\"\"\",4\n" +
            "plum,\"two\nlines\",5\n";

        private readonly string _path = Path.GetTempFileName();

        public CsvTests()
        {
            File.WriteAllText(_path, Content);
        }

        public void Dispose()
        {
            File.Delete(_path);
        }

        private static void AssertRecords(string[][] records)
        {
            Assert.Equal(3, records.Length);
            Assert.Equal(new[] { "apple", "red, round", "3" }, records[0]);
            Assert.Equal(new[] { "pear", "say \"hi\"", "4" }, records[1]);
            Assert.Equal(new[] { "plum", "two" + Environment.NewLine + "lines", "5" }, records[2]);
        }

        [Fact]
        public void ReadsHeaderAndRecordsFromAFile()
        {
            Assert.Equal(new[] { "Name", "Note", "Count" }, AsyncCsvImporter.ReadHeader(_path, ","));
            AssertRecords(AsyncCsvImporter.ReadRecords(_path, ",").Select(r => r.ToArray()).ToArray());

            // Reading to the end closes the file.
            using (File.Open(_path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
            }
        }

        [Fact]
        public void ReadsFromAStream()
        {
            var bytes = Encoding.UTF8.GetBytes(Content);

            Assert.Equal(new[] { "Name", "Note", "Count" }, AsyncCsvImporter.ReadHeader(new MemoryStream(bytes), ","));
            AssertRecords(AsyncCsvImporter.ReadRecords(new MemoryStream(bytes), ",").Select(r => r.ToArray()).ToArray());
        }

        [Fact]
        public async Task ReadsAsynchronously()
        {
            Assert.Equal(new[] { "Name", "Note", "Count" }, await AsyncCsvImporter.ReadHeaderAsync(_path, ","));

            var records = await Task.WhenAll(AsyncCsvImporter.ReadRecordsAsync(_path, ","));
            AssertRecords(records.Select(r => r.ToArray()).ToArray());
        }

        [Fact]
        public void ReadsAnyDelimiter()
        {
            File.WriteAllText(_path, "a;b\n1;\"2;3\"\n");

            Assert.Equal(new[] { "a", "b" }, AsyncCsvImporter.ReadHeader(_path, ";"));
            Assert.Equal(new[] { "1", "2;3" }, AsyncCsvImporter.ReadRecords(_path, ";").Single());
        }

        [Fact]
        public void KeepsAnEmptyLastValueAndReadsNothingFromAnEmptyStream()
        {
            var bytes = Encoding.UTF8.GetBytes("a,b,c\n1,2,\n3,4, \n");

            Assert.Equal(new[] { new[] { "1", "2", "" }, new[] { "3", "4", "" } },
                         AsyncCsvImporter.ReadRecords(new MemoryStream(bytes), ",").Select(r => r.ToArray()).ToArray());
            Assert.Empty(AsyncCsvImporter.ReadHeader(new MemoryStream(), ","));
            Assert.Empty(AsyncCsvImporter.ReadRecords(new MemoryStream(), ","));
        }
    }
}
