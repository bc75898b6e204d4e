/*
 * A test window that starts a file restore from two text boxes. btnRestore_Click checks that the
 * source text ends in a fixed-width timestamp and splits it into a source path and a time point.
 * MakeXML wraps the destination, time point and source into an XML task description. CreateXMLFile
 * writes that to Restore.XML in the user's Documents folder, and the file's path is passed to
 * Utils.CreateNotifyEXE.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace BOT
{
    public partial class PgTest : Window
    {
        public PgTest()
        {
            InitializeComponent();
        }

        private void btnRestore_Click(object sender, RoutedEventArgs e)
        {
            string destPath = txtDst.Text.Trim();		//Long-folder Name(s)
            string sourcePath = txtSrc.Text.Trim();		//index information

            // The source must be at least 29 characters and end in a 17-character timestamp of the
            // form "YYYY-MM-DD HHMMSS", preceded by a space. The check tests the space before the
            // timestamp, both dashes and the inner space by their offsets from the end; any
            // mismatch stops here with a message.
            if (sourcePath.Length < 29 || ((sourcePath.Substring(sourcePath.Length - 7, 1) != " ") || (sourcePath.Substring(sourcePath.Length - 18, 1) != " ") || (sourcePath.Substring(sourcePath.Length - 13, 1) != "-") || (sourcePath.Substring(sourcePath.Length - 10, 1) != "-")))
            {
                MessageBox.Show("source path format error");
                return;
            }

            //Destination Setting
            string sPath = sourcePath.Substring(0, sourcePath.Length - 29);	//"D:\w5001 Calculator";
            string sTime = sourcePath.Substring(sourcePath.Length - 17);  //"20071102-151637";
            // Inserts colons into the time of day: "YYYY-MM-DD HHMMSS" becomes "YYYY-MM-DD
            // HH:MM:SS".
            string strScheTime = sTime.Substring(0, 13) + ":" + sTime.Substring(13, 2) + ":" + sTime.Substring(15, 2);

            //File Restore
            string strXML = MakeXML(sPath, destPath, strScheTime);
            // The XML is written to disk first, and only its file path is handed on.
            Utils.CreateNotifyEXE(false, CreateXMLFile(strXML));
        }

        //################################################
        //input : src, dst, timestamp
        //################################################
        private string MakeXML(string p_strSrc, string p_strDst, string p_strTimeStamp)
        {
            string strXML = "";
            strXML = "<index><dict><key>TaskType</key><string>1</string><key>Destination</key><string>";
            // Each value is escaped, so characters such as & or < in a path cannot break the XML.
            strXML += System.Security.SecurityElement.Escape(p_strDst);
            strXML += "</string><key>TimePoints</key><array><string>";
            strXML += System.Security.SecurityElement.Escape(p_strTimeStamp);
            strXML += "</string></array><key>RestoreSourcePath</key><string>";
            strXML += System.Security.SecurityElement.Escape(p_strSrc);
            strXML += "</string></dict></index>";
            return strXML;
        }

        //################################################
        //input : xmlstring
        //################################################
        private string CreateXMLFile(string p_strXML)
        {
            // The file name is fixed, so each restore overwrites the previous Restore.XML;
            // FileMode.Create truncates an existing file.
            string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\Restore.XML";
            System.IO.FileStream fs = new System.IO.FileStream(path, System.IO.FileMode.Create);
            // GetBytes adds no byte-order mark, so the file holds plain UTF-8 bytes.
            byte[] bytes = new System.Text.UTF8Encoding().GetBytes(p_strXML);
            fs.Write(bytes, 0, bytes.Length);
            fs.Flush();
            fs.Close();
            return path;
        }

    }
}
