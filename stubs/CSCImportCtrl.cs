// A stand-in for the CSCImport ActiveX control: it imports the file itself in managed code.
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic.FileIO;

namespace SylaTo
{
    public class CSCImportCtrl : GARVANEXImport
    {
        private List<string[]> m_Rows;
        private bool m_bUseHeaders;

        public bool ImportFile(ref string Filename)
        {
            return ImportFile2(Filename);
        }

        public bool ImportFile2(string Filename)
        {
            m_Rows = null;
            try
            {
                using (TextFieldParser parser = new TextFieldParser(Filename))
                {
                    parser.SetDelimiters(",");
                    List<string[]> rows = new List<string[]>();
                    while (!parser.EndOfData)
                    {
                        rows.Add(parser.ReadFields());
                    }
                    m_Rows = rows;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public bool UseHeaders(ref bool bUseHeaders)
        {
            m_bUseHeaders = bUseHeaders;
            return true;
        }

        public object GetHeaderRow()
        {
            return m_bUseHeaders && m_Rows != null && m_Rows.Count > 0 ? m_Rows[0] : null;
        }

        public object GetImportedData2()
        {
            if (m_Rows == null)
            {
                return null;
            }
            int first = m_bUseHeaders ? Math.Min(1, m_Rows.Count) : 0;
            int columns = 0;
            for (int row = first; row < m_Rows.Count; row++)
            {
                columns = Math.Max(columns, m_Rows[row].Length);
            }
            object[,] data = new object[m_Rows.Count - first, columns];
            for (int row = first; row < m_Rows.Count; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    data[row - first, column] = column < m_Rows[row].Length ? m_Rows[row][column] : "";
                }
            }
            return data;
        }

        public int GetImportedData(ref object Data)
        {
            Data = GetImportedData2();
            return Data != null ? 0 : unchecked((int)0x80004005);
        }

        public void AboutBox()
        {
            Console.WriteLine("CSCImport control (managed stand-in)");
        }
    }
}
