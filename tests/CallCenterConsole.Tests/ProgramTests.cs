/*
 * Runs the built console program under mono in a fresh temporary folder and checks the page count
 * of the merged PDF. Each Run copies the fixtures into Original/F/D and seeds stale outputs first.
 * The asserts then expect no image PDF to be left in the result folder or beside it.
 */
using System;
using System.Diagnostics;
using System.IO;
using iTextSharp.text.pdf;
using Xunit;

public class ProgramTests
{
    // runs CallCenterConsole.exe as a user would, from a new folder holding Original/F/D and stale results
    static string Run(string arguments)
    {
        string work = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        string original = Directory.CreateDirectory(Path.Combine(work, "Original", "F", "D")).FullName;
        foreach (string fixture in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fixtures")))
        {
            File.Copy(fixture, Path.Combine(original, Path.GetFileName(fixture)));
        }
        Directory.CreateDirectory(Path.Combine(work, "Documents", "F", "D"));
        // One stale file is named like an image PDF inside D and another sits beside D. The
        // asserts after the run expect both to be gone.
        foreach (string stale in new[] { "F/D/Out.pdf", "F/D/D_zpng9.pdf", "F/D_zjpg1.pdf" })
        {
            File.WriteAllText(Path.Combine(work, "Documents", stale), "");
        }
        // The arguments are folder F, docFolder D, PDF name Out, and then the print job. An empty
        // job leaves only a trailing space, so the program sees three arguments.
        var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CallCenterConsole.exe") + "\" F D Out " + arguments)
        {
            WorkingDirectory = work,
            UseShellExecute = false,
        };
        using (Process program = Process.Start(start))
        {
            program.WaitForExit();
            Assert.Equal(0, program.ExitCode);
        }
        Assert.Empty(Directory.GetFiles(Path.Combine(work, "Documents", "F", "D"), "*_z*.pdf"));
        Assert.False(File.Exists(Path.Combine(work, "Documents", "F", "D_zjpg1.pdf")));
        return Path.Combine(work, "Documents", "F", "D", "Out.pdf");
    }

    [Theory]
    [InlineData("7", 4)]
    [InlineData("", 5)]
    public void MergesTheDocumentsOfAPrintJob(string printJob, int pages)
    {
        var merged = new PdfReader(Run(printJob));
        Assert.Equal(pages, merged.NumberOfPages);
    }

    [Fact]
    public void PrintJobWithoutDocumentsWritesNoPdf()
    {
        // Run seeds an empty Out.pdf, so this test expects the run to leave no Out.pdf at all.
        Assert.False(File.Exists(Run("9")));
    }
}
