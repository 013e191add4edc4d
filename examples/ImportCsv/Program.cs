// An example caller: imports a CSV file through the CSCImport control and prints its rows.
using System;
using SylaTo;

namespace ImportCsv
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The file is the first argument that does not start with "--", so flags may come
            // before or after it; Array.Find gives null when every argument is a flag or none are
            // given.
            string file = Array.Find(args, arg => !arg.StartsWith("--"));
            if (file == null)
            {
                Console.Error.WriteLine("usage: ImportCsv FILE [--headers] [--about]");
                // The exit codes are 2 for a usage error, 1 when the import fails and 0 on
                // success.
                return 2;
            }
            // Windows gets a GARVANEXImport; other systems get CSCImportCtrl, which derives from
            // GARVANEXImport, so the rest of Main uses one type on both.
            GARVANEXImport control = OperatingSystem.IsWindows() ? new GARVANEXImport() : new CSCImportCtrl();
            if (Array.IndexOf(args, "--about") >= 0)
            {
                control.AboutBox();
            }
            if (Array.IndexOf(args, "--headers") >= 0)
            {
                bool useHeaders = true;
                // UseHeaders takes its flag by reference, so it needs a local variable rather than
                // a literal.
                control.UseHeaders(ref useHeaders);
            }
            if (!control.ImportFile2(file))
            {
                Console.Error.WriteLine("Could not import " + file);
                return 1;
            }
            // With CSCImportCtrl, the header is null when headers are off or no rows were read,
            // and then no header line is printed.
            object[] header = (object[])control.GetHeaderRow();
            if (header != null)
            {
                Console.WriteLine(string.Join(" | ", header));
            }
            // The data is a rows-by-columns array; each row is copied into a flat array so
            // string.Join can put " | " between its cells.
            object[,] data = (object[,])control.GetImportedData2();
            for (int row = 0; row < data.GetLength(0); row++)
            {
                object[] fields = new object[data.GetLength(1)];
                for (int column = 0; column < fields.Length; column++)
                {
                    fields[column] = data[row, column];
                }
                Console.WriteLine(string.Join(" | ", fields));
            }
            return 0;
        }
    }
}
