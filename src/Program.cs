/*
 * Runs a command-line PDF generation job. It first copies path and coordinate settings from the
 * application configuration into static fields of VDO3_PDF_Generator_CLS, which must happen before
 * GDLCallCenterPDF runs. It then removes intermediate PDFs whose names contain _zpng, _zjpg or
 * _ztif, along with the previous output file. Next it calls the generator, and it clears the
 * intermediates again afterwards. args[0] and args[1] name nested folders under DocumentsPath,
 * args[2] is the output file name, and args[3] is optional.
 */
using System;
using System.Linq;
using System.Configuration;
using VDO3_GDL_Generator;

namespace CallCenterConsole
{
    class Program
    {
        static void Main(string[] args)
        {
            // read map inforamtion and file path 
            System.Configuration.AppSettingsReader configurationAppSettings = new System.Configuration.AppSettingsReader();
            // Each setting is read as a string. A missing key makes GetValue throw before any file
            // is touched.
            VDO3_GDL_Generator.VDO3_PDF_Generator_CLS.DocumentsPath = configurationAppSettings.GetValue("DocumentsPath", typeof(string)).ToString();
            VDO3_GDL_Generator.VDO3_PDF_Generator_CLS.OriginalPath = configurationAppSettings.GetValue("OriginalPath", typeof(string)).ToString();
            VDO3_GDL_Generator.VDO3_PDF_Generator_CLS.oXCoordinate = configurationAppSettings.GetValue("oXCoordinate", typeof(string)).ToString();
            VDO3_GDL_Generator.VDO3_PDF_Generator_CLS.oYCoordFromBottom = configurationAppSettings.GetValue("oYCoordFromBottom", typeof(string)).ToString();
            VDO3_GDL_Generator.VDO3_PDF_Generator_CLS.oWidthPicMinus = configurationAppSettings.GetValue("oWidthPicMinus", typeof(string)).ToString();
            VDO3_GDL_Generator.VDO3_PDF_Generator_CLS.oHeightPicMinus = configurationAppSettings.GetValue("oHeightPicMinus", typeof(string)).ToString();

            // delete file from prev processing
            string DocumentsPath = configurationAppSettings.GetValue("DocumentsPath", typeof(string)).ToString();
            string status = ""; // error message from deleting the previous result
            // One try block covers all three patterns, so a missing folder skips the remaining two
            // deletions.
            try
            {
                // delete all file in result folder
                DeleteFiles(DocumentsPath + args[0].ToString() + @"\" + args[1].ToString() + @"\*_zpng*.pdf");
                DeleteFiles(DocumentsPath + args[0].ToString() + @"\" + args[1].ToString() + @"\*_zjpg*.pdf");
                DeleteFiles(DocumentsPath + args[0].ToString() + @"\" + args[1].ToString() + @"\*_ztif*.pdf");
            }
            catch
            {
            }
            try
            {
                // The separator swap lets the backslash-built path work on platforms that use '/'.
                System.IO.File.Delete((DocumentsPath + args[0].ToString() + @"\" + args[1].ToString() + @"\" + args[2].ToString() + ".pdf").Replace('\\', System.IO.Path.DirectorySeparatorChar));
            }
            catch (System.Exception er)
            {
                // The message is kept in status and not shown, so a failed delete does not stop
                // generation.
                status = er.Message.ToString();
            }
            // delete in preview
            DocumentsPath = configurationAppSettings.GetValue("DocumentsPath", typeof(string)).ToString();
            try
            {
                // Without a backslash after args[1], this pattern searches the args[0] folder for
                // names that start with args[1]. For example, args "A" and "B" match DocumentsPath
                // + "A" with the name pattern "B*_zpng*.pdf".
                DeleteFiles(DocumentsPath + args[0].ToString() + @"\" + args[1].ToString() + @"*_zpng*.pdf");
            }
            catch
            {
            }
            try
            {
                DeleteFiles(DocumentsPath + args[0].ToString() + @"\" + args[1].ToString() + @"*_zjpg*.pdf");
            }
            catch
            {
            }
            try
            {
                DeleteFiles(DocumentsPath + args[0].ToString() + @"\" + args[1].ToString() + @"*_ztif*.pdf");
            }
            catch
            {
            }
            // "*" is the default when args[3] is absent. The resulting index error is swallowed,
            // so an args[3] of "7" gives "*_7" and no args[3] gives "*".
            string printJobNo = "*";
            try
            {
                printJobNo = "*_" + args[3].ToString();
            }
            catch
            {
            }

            // Start Generate after delete
            VDO3_GDL_Generator.VDO3_PDF_Generator_CLS.GDLCallCenterPDF(args[0].ToString(), args[1].ToString(), args[2].ToString(),printJobNo);
            // after finish processing then delete all converted file 
            try
            {
                // These clean-up deletions repeat the ones made before generation and use the same
                // subfolder form.
                DeleteFiles(DocumentsPath + args[0].ToString() + @"\" + args[1].ToString() + @"\*_zpng*.pdf");
            }
            catch
            {
            }
            try
            {
                DeleteFiles(DocumentsPath + args[0].ToString() + @"\" + args[1].ToString() + @"\*_zjpg*.pdf");
            }
            catch
            {
            }
            try
            {
                DeleteFiles(DocumentsPath + args[0].ToString() + @"\" + args[1].ToString() + @"\*_ztif*.pdf");
            }
            catch
            {
            }
        }

        // delete every file that matches the wildcard pattern in the file name part
        static void DeleteFiles(string pathPattern)
        {
            // Backslashes written by callers are converted to the platform separator before the
            // path is split.
            pathPattern = pathPattern.Replace('\\', System.IO.Path.DirectorySeparatorChar);
            string folder = System.IO.Path.GetDirectoryName(pathPattern);
            // The file name part is passed as the search pattern, so * wildcards work only in the
            // name. A missing folder throws, which each caller catches.
            foreach (string file in System.IO.Directory.GetFiles(folder, System.IO.Path.GetFileName(pathPattern)))
            {
                System.IO.File.Delete(file);
            }
        }
    }
}
