/*
 * Xunit tests that drive CSCImportCtrl through the GARVANEXImport type, writing CSV text to
 * temporary files and checking the imported cells, the split-off header row, failure on a missing
 * file and the about text.
 */
using System;
using System.IO;
using Xunit;

namespace SylaTo.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// Returns the path of a new temporary file that holds exactly the given text.
        /// </summary>
        private static string WriteCsv(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ImportsFileAndReadsCells()
        {
            GARVANEXImport control = new CSCImportCtrl();
            // Quoted fields keep their embedded comma, and doubled quotes become one quote; the
            // second row has only two fields, so its third cell is expected as "".
            string path = WriteCsv("a,\"b, c\",\"say \"\"hi\"\"\"\n1,2\n");
            object data = null;
            // ImportFile takes the path by reference, hence the local variable.
            Assert.True(control.ImportFile(ref path));
            Assert.Equal(0, control.GetImportedData(ref data));
            Assert.Equal(new object[,] { { "a", "b, c", "say \"hi\"" }, { "1", "2", "" } }, (object[,])data);
        }

        [Fact]
        public void HeadersOnSetsTheFirstRowApart()
        {
            GARVANEXImport control = new CSCImportCtrl();
            bool useHeaders = true;
            control.UseHeaders(ref useHeaders);
            Assert.True(control.ImportFile2(WriteCsv("h1,h2\nx,y\n")));
            Assert.Equal(new object[] { "h1", "h2" }, (object[])control.GetHeaderRow());
            // With headers on, the first row comes back only from GetHeaderRow, leaving a single
            // data row.
            Assert.Equal(new object[,] { { "x", "y" } }, (object[,])control.GetImportedData2());
        }

        [Fact]
        public void MissingFileFailsWithNoData()
        {
            GARVANEXImport control = new CSCImportCtrl();
            object data = null;
            // A fresh GUID file name gives a path that is not expected to exist, so the import
            // fails; GetImportedData must then return a nonzero code and set data to null.
            Assert.False(control.ImportFile2(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".csv")));
            Assert.NotEqual(0, control.GetImportedData(ref data));
            Assert.Null(data);
        }

        [Fact]
        public void AboutBoxNamesTheControl()
        {
            GARVANEXImport control = new CSCImportCtrl();
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            // Console output goes to a StringWriter while AboutBox runs and is then restored, so
            // the text can be checked without changing later output.
            Console.SetOut(output);
            control.AboutBox();
            Console.SetOut(console);
            Assert.Contains("CSCImport", output.ToString());
        }
    }
}
